// Stand-in for the Unity engine (UnityEngine.Object): the base of engine objects, with Unity's null rules
// (a destroyed object equals null and is false), Destroy at the end of the frame, DontDestroyOnLoad,
// Instantiate (copies the tree and the components' fields) and FindObjectsOfType.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId;
        private string mName;
        internal bool mDestroyed;
        internal readonly int mId = ++sNextId;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        /// <summary>Removes this very item (List.Remove would take any destroyed one: they all equal null).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : Object
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
                list.RemoveAt(i);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        /// <summary>Ends the object at the end of the frame (a GameObject with its children, OnDestroy on its scripts).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                EngineLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity's DontDestroyOnLoad only works on a root object and only warns when given a
            // child, whereas this stub marks the root of the target's hierarchy, so a child's
            // whole tree is kept.
            GameObject go = GameObject.Of(target);
            if (go != null)
                go.transform.root.gameObject.mKeepOnLoad = true;
        }

        /// <summary>Live scene objects of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go is T && go.activeInHierarchy)
                    found.Add(go as T);
                else if (go.activeInHierarchy)
                    foreach (Component c in go.mComponents)
                        if (c is T && !IsNull(c))
                            found.Add(c as T);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Instantiator.Copy(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiator.Copy(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Instantiator.Copy(original, parent, true, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Instantiator.Copy(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }
    }
}
