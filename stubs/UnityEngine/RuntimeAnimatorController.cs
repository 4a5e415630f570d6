// Stand-in for the Unity engine (UnityEngine.RuntimeAnimatorController): an Animator's controller; only its name is kept.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
