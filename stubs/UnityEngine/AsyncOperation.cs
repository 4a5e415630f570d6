// Stand-in for the Unity engine (UnityEngine.AsyncOperation): work that ends on a later frame (a scene load);
// a coroutine that yields it goes on once it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
