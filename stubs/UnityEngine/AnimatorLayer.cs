// Stand-in for the Unity engine (an Animator controller's layer, as a prefab description gives it; see Animator.cs).
namespace UnityEngine
{
    [System.Serializable]
    public class AnimatorLayer
    {
        public string name = "Base Layer";
        public string start;
        public AnimatorState[] states;
    }
}
