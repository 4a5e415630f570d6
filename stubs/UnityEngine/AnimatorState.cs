// Stand-in for the Unity engine (a state of an Animator controller's layer, as a prefab description gives
// it; see Animator.cs): its name, its length in seconds, whether it loops and the trigger that plays it.
namespace UnityEngine
{
    [System.Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        /// <summary>The trigger that plays this state from its start (a transition from any state).</summary>
        public string trigger;
    }
}
