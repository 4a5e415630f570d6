// Stand-in for the Unity engine (UnityEngine.AnimatorOverrideController): a controller that swaps clips; a
// placeholder named after its Resources path.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }
}
