// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo): a layer's current state as the Animator reports it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private string mFullName;

        internal AnimatorStateInfo(string layerName, AnimatorState state, float normalizedTime)
        {
            mFullName = layerName + "." + state.name;
            fullPathHash = Animator.StringToHash(mFullName);
            shortNameHash = Animator.StringToHash(state.name);
            loop = state.loop;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; private set; }
        public int shortNameHash { get; private set; }
        public float normalizedTime { get; private set; }
        public bool loop { get; private set; }

        /// <summary>Whether this is the state of that name (or "layer.state" path).</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return mFullName != null && (hash == shortNameHash || hash == fullPathHash);
        }
    }
}
