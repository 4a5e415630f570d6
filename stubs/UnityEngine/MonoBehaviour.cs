// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of the game's scripts. The frame loop
// (EngineLoop) calls their Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/OnDisable/OnDestroy by name;
// coroutines and InvokeRepeating run on that loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private class Invocation
        {
            public string method;
            public double time;
            public float rate;
        }

        private List<Invocation> mInvokes = new List<Invocation>();

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the IEnumerator method of that name, with the value as its argument if it takes one.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object routine = Messages.Invoke(this, methodName, value);
            if (routine is IEnumerator)
            {
                Coroutine c = StartCoroutine((IEnumerator)routine);
                if (c != null)
                    c.mMethodName = methodName;
                return c;
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (mGameObject == null || !mGameObject.Live || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.AddCoroutine(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        /// <summary>Stops the coroutines of this script started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            mInvokes.Add(new Invocation { method = methodName, time = Time.sTime + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            mInvokes.RemoveAll(i => i.method == methodName);
        }

        /// <summary>Runs the Invoke/InvokeRepeating calls that are due (called by the frame loop).</summary>
        internal void RunInvokes()
        {
            foreach (Invocation i in mInvokes.ToArray())
            {
                if (mDestroyed || !mInvokes.Contains(i) || Time.sTime + 1e-6 < i.time)
                    continue;
                if (i.rate > 0f)
                    i.time += i.rate;
                else
                    mInvokes.Remove(i);
                Messages.Call(this, i.method);
            }
        }

        internal override void Deactivated(bool objectOff)
        {
            base.Deactivated(objectOff);
            if (objectOff)
                StopAllCoroutines();
        }
    }
}
