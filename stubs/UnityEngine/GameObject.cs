// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene (or of a prefab) with its
// components, layer, tag and active flag. A blank placeholder (missing art) adds an engine or plug-in
// component on GetComponent<T>() and makes children on demand in Transform.Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static List<GameObject> sScene = new List<GameObject>();

        internal List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeepOnLoad;
        internal bool mIsAsset;
        internal bool mBlank;
        private Transform mTransform;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mIsAsset = asset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!asset)
                sScene.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
        }

        /// <summary>In the scene, not destroyed, not a prefab.</summary>
        internal bool Live
        {
            get { return !mDestroyed && !mIsAsset; }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (Live && was != activeInHierarchy)
                ActiveChanged(this, !was);
        }

        /// <summary>Awake/OnEnable or OnDisable down the tree of an object whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.mDestroyed && go.Live)
                {
                    if (nowActive)
                        b.Activated();
                    else
                        b.Deactivated(true);
                }
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
                if (child.gameObject.mActiveSelf && !child.mDestroyed)
                    ActiveChanged(child.gameObject, nowActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Live && activeInHierarchy && c is Behaviour)
                ((Behaviour)c).Activated();
            return c;
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c) && !c.mDestroyed)
                    return c;
            // On a blank placeholder, a missing component of a non-abstract engine or plug-in type
            // is added and returned (and woken if the object is active), so the lookup gives no
            // null there; Unity's GetComponent never adds a component and gives null when none is
            // attached.
            if (mBlank && !mDestroyed && IsEngineType(type) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return AddComponent(type);
            return null;
        }

        /// <summary>A type of the engine or plug-in stand-ins (a blank placeholder may add those, never the game's own).</summary>
        internal static bool IsEngineType(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly == "UnityEngine" || assembly == "Plugins";
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in mComponents)
                if (c is T && !c.mDestroyed)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.mTransform.mChildren)
                if (!child.mDestroyed)
                    Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                T[] all = t.gameObject.GetComponents<T>();
                if (all.Length > 0)
                    return all[0];
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name (with the value, or without an argument) on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (Live && activeInHierarchy)
            {
                foreach (Component c in mComponents.ToArray())
                    if (c is MonoBehaviour && !c.mDestroyed)
                        received |= Messages.Send(c, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag is accepted here, and a tag that no object carries gives an empty array;
            // Unity throws a UnityException when the tag is not defined in the project.
            return sScene.FindAll(go => !go.mDestroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal static GameObject Of(Object o)
        {
            return o is Component ? ((Component)o).gameObject : o as GameObject;
        }

        /// <summary>A snapshot of the live scene objects, oldest first.</summary>
        internal static GameObject[] SceneObjects()
        {
            sScene.RemoveAll(go => go.mDestroyed);
            return sScene.ToArray();
        }

        internal static void Forget(GameObject go)
        {
            RemoveRef(sScene, go);
        }

        internal static void ClearScene()
        {
            sScene.Clear();
        }
    }
}
