// Stand-in for the Unity engine (UnityEngine.Coroutine): a running coroutine of a script. It steps its
// enumerator (and the enumerators it yields, nested) as the frame loop meets what it waits for: null (the
// next frame), WaitForSeconds, WaitForEndOfFrame, an AsyncOperation, another Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal string mMethodName;
        private Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private object mWait;
        private double mUntil;
        private int mFrame;
        private bool mAtEnd;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal void Stop()
        {
            mDone = true;
        }

        /// <summary>Whether it may go on now: atEnd is the end-of-frame step, otherwise the coroutine step after Update.</summary>
        internal bool Ready(bool atEnd)
        {
            if (mDone)
                return false;
            if (mWait is WaitForEndOfFrame)
                return atEnd && (mFrame < Time.frameCount || !mAtEnd);
            if (atEnd || mFrame >= Time.frameCount)
                return false;
            if (mWait is WaitForSeconds)
                return Time.sTime + 1e-6 >= mUntil;
            if (mWait is AsyncOperation)
                return ((AsyncOperation)mWait).isDone;
            if (mWait is Coroutine)
                return ((Coroutine)mWait).mDone;
            return true;
        }

        /// <summary>Runs the enumerator on to its next wait (or its end).</summary>
        internal void Advance()
        {
            while (!mDone && mStack.Count > 0)
            {
                IEnumerator e = mStack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                    mDone = true;
                    return;
                }
                if (mDone)
                    return;
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                if (e.Current is IEnumerator)
                {
                    mStack.Push((IEnumerator)e.Current);
                    continue;
                }
                mWait = e.Current;
                mFrame = Time.frameCount;
                mAtEnd = EngineLoop.sAtEndOfFrame;
                if (mWait is WaitForSeconds)
                    mUntil = Time.sTime + ((WaitForSeconds)mWait).mSeconds;
                return;
            }
            mDone = true;
        }
    }
}
