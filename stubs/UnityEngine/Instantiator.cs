// Stand-in for the Unity engine (Object.Instantiate): copies an object's tree into the scene, with each
// component's serialized fields (public and [SerializeField] ones; every field of an engine or plug-in
// stand-in). References to objects inside the copied tree point to the copies, others stay; arrays, lists
// and [Serializable] classes are copied. Then the copies wake (Awake/OnEnable) if active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Instantiator
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Copy(Object original, Transform parent, bool world, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = GameObject.Of(original);
            if (source == null)
            {
                Object plain = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, plain, new Dictionary<Object, Object>());
                plain.name = original.name + "(Clone)";
                return plain;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            Transform t = copy.transform;
            if (parent != null)
                t.SetParent(parent, false);
            if (world)
                t.SetPositionAndRotation(position, rotation);
            if (copy.activeInHierarchy)
                GameObject.ActiveChanged(copy, true);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            go.layer = source.layer;
            go.tag = source.tag;
            go.mBlank = source.mBlank;
            go.mActiveSelf = source.mActiveSelf;
            Transform from = source.transform, to = go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour)
                    ((Behaviour)n).mEnabled = ((Behaviour)c).mEnabled;
                map[c] = n;
            }
            foreach (Transform child in from.mChildren)
            {
                if (child.mDestroyed)
                    continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.mParent = to;
                to.mChildren.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies the fields Unity would serialize, from the class down to (not into) the engine's base classes.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool isEngineType = GameObject.IsEngineType(from.GetType());
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
                    break;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!f.IsPublic && !isEngineType && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    object value;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out value))
                        f.SetValue(to, value);
                }
            }
        }

        /// <summary>A copy of a field's value as Unity's serializer would make it; false for what it does not keep.</summary>
        private static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            // A null field is copied as null, so a null array, List or [Serializable] class field
            // stays null on the copy; Unity's serializer keeps no null for these and gives the
            // copy an empty array or list or a new instance.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
                return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped))
                    result = mapped;
                return true;
            }
            if (value is Array)
            {
                Array a = (Array)value;
                Type et = type.GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (CopyValue(a.GetValue(i), et, map, out e))
                        n.SetValue(e, i);
                }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object e;
                    if (CopyValue(item, et, map, out e))
                        n.Add(e);
                }
                result = n;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.Namespace.StartsWithOrdinal("System"))
            {
                object n = Activator.CreateInstance(vt, true);
                CopyFields(value, n, map);
                result = n;
                return true;
            }
            return false;
        }

        private static bool StartsWithOrdinal(this string s, string prefix)
        {
            return s != null && s.StartsWith(prefix, StringComparison.Ordinal);
        }
    }
}
