// Stand-in for the Unity engine (a state of an Animator controller's layer, as a prefab description gives
// it; see Animator.cs): its name, its length in seconds and whether it loops.
namespace UnityEngine
{
    [System.Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
    }
}
