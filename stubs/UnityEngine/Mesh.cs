// Stand-in for the Unity engine (UnityEngine.Mesh): a mesh without geometry (nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
    }
}
