// Stand-in for the Unity engine (UnityEngine.WaitForEndOfFrame): a coroutine goes on at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
