// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo): a layer's current state as the Animator reports it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string layerName, AnimatorState state, float normalizedTime)
        {
            fullPathHash = Animator.StringToHash(layerName + "." + state.name);
            shortNameHash = Animator.StringToHash(state.name);
            loop = state.loop;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; private set; }
        public int shortNameHash { get; private set; }
        public float normalizedTime { get; private set; }
        public bool loop { get; private set; }
    }
}
