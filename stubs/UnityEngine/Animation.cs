// Stand-in for the Unity engine (UnityEngine.Animation, the legacy player): Play starts its clip; nothing is
// drawn, so it does nothing more.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }
}
