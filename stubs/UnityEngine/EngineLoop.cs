// Stand-in for the Unity engine (the player's frame loop): the example and the tests drive it frame by frame.
// One frame: Time advances by Time.fixedDeltaTime; a scene load asked for finishes; Start (pending);
// FixedUpdate, then physics (Rigidbody velocity, trigger messages); Update; InvokeRepeating calls;
// coroutines; Animators; LateUpdate; end-of-frame coroutines; then the objects destroyed in the frame end.
// After Application.Quit the scripts get OnApplicationQuit once, and frames do nothing more.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static List<Coroutine> sCoroutines = new List<Coroutine>();
        private static List<Object> sDestroy = new List<Object>();
        internal static List<AsyncOperation> sLoads = new List<AsyncOperation>();
        internal static bool sAtEndOfFrame;
        private static bool sQuitDone;

        public static bool QuitRequested { get; internal set; }

        public static void Frame()
        {
            if (QuitRequested)
            {
                SendQuit();
                return;
            }
            Time.Step();
            Input.Step();
            while (sLoads.Count > 0)
            {
                AsyncOperation load = sLoads[0];
                sLoads.RemoveAt(0);
                foreach (GameObject go in GameObject.SceneObjects())
                    if (go.transform.mParent == null && !go.mKeepOnLoad)
                        DestroyNow(go);
                load.isDone = true;
            }

            foreach (MonoBehaviour b in Scripts())
            {
                if (!b.mStarted && b.Running)
                {
                    b.mStarted = true;
                    object routine = Messages.Invoke(b, "Start", null);
                    if (routine is IEnumerator && b.Running)
                        b.StartCoroutine((IEnumerator)routine);
                }
            }
            foreach (MonoBehaviour b in Scripts())
                if (b.mStarted && b.Running)
                    Messages.Call(b, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Scripts())
                if (b.mStarted && b.Running)
                    Messages.Call(b, "Update");
            foreach (MonoBehaviour b in Scripts())
                b.RunInvokes();
            RunCoroutines(false);
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Animator a in go.GetComponents<Animator>())
                        if (a.enabled)
                            a.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Scripts())
                if (b.mStarted && b.Running)
                    Messages.Call(b, "LateUpdate");
            sAtEndOfFrame = true;
            RunCoroutines(true);
            sAtEndOfFrame = false;

            foreach (Object obj in sDestroy.ToArray())
            {
                sDestroy.Remove(obj);
                DestroyNow(obj);
            }
            if (QuitRequested)
                SendQuit();
        }

        /// <summary>OnApplicationQuit to every script, once after Application.Quit.</summary>
        private static void SendQuit()
        {
            if (sQuitDone)
                return;
            sQuitDone = true;
            foreach (MonoBehaviour b in Scripts())
                Messages.Call(b, "OnApplicationQuit");
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
                if (QuitRequested)
                    break;
            }
        }

        /// <summary>Frames until done() (sleeping 1 ms a frame, so socket replies can arrive); false on timeout.</summary>
        public static bool RunUntil(System.Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                    return true;
                Frame();
                if (QuitRequested)
                    return done();
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        /// <summary>Ends every object (scene and kept ones) and clears Time, Input, PlayerPrefs cache and the quit flag.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.transform.mParent == null)
                    DestroyNow(go);
            GameObject.ClearScene();
            sCoroutines.Clear();
            sDestroy.Clear();
            sLoads.Clear();
            sAtEndOfFrame = false;
            QuitRequested = false;
            sQuitDone = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics.Reset();
        }

        /// <summary>The scripts of the live scene objects, oldest object first.</summary>
        private static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.SceneObjects())
                foreach (Component c in go.mComponents)
                    if (c is MonoBehaviour && !c.mDestroyed)
                        list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void AddCoroutine(Coroutine c)
        {
            sCoroutines.Add(c);
        }

        /// <summary>The owner's coroutines, or with a method name only those started by it.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in sCoroutines)
                if (c.mOwner == (object)owner && (methodName == null || c.mMethodName == methodName))
                    c.Stop();
        }

        private static void RunCoroutines(bool atEnd)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
                if (c.Ready(atEnd))
                    c.Advance();
            sCoroutines.RemoveAll(c => c.mDone);
        }

        internal static void QueueDestroy(Object obj)
        {
            sDestroy.Add(obj);
        }

        /// <summary>Ends an object now: OnDisable and OnDestroy on its scripts, down its tree; it then equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform)
                go = comp.gameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.mChildren.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.mComponents.ToArray())
                    EndComponent(c);
                if (go.transform.mParent != null)
                    Object.RemoveRef(go.transform.mParent.mChildren, go.transform);
                go.mDestroyed = true;
                GameObject.Forget(go);
            }
            else if (comp != null)
            {
                EndComponent(comp);
                Object.RemoveRef(comp.gameObject.mComponents, comp);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        private static void EndComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.mDestroyed)
            {
                b.Deactivated(true);
                if (b.mAwoken)
                    Messages.Call(b, "OnDestroy");
            }
            c.mDestroyed = true;
        }
    }
}
