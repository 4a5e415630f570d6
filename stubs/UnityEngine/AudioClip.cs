// Stand-in for the Unity engine (UnityEngine.AudioClip): a sound, a placeholder named after its Resources path.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
