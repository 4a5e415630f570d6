// Stand-in for the Unity engine (UnityEngine.TextAsset): a file loaded from Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
    }
}
