// Stand-in for the Unity engine (UnityEngine.Animation, the legacy player): Play starts its clip; nothing is
// drawn, so it only tells whether it is playing.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }
}
