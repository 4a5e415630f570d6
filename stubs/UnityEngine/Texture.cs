// Stand-in for the Unity engine (UnityEngine.Texture): an image, a placeholder named after its Resources path.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
