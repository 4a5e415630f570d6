// Stand-in for the Unity engine (prefab assets): builds a prefab from its plain description
// src/Resources/<path>.prefab.json:
//   {"name", "layer" (number or layer name), "tag", "active", "position": [x,y,z],
//    "components": [{"type": "<class name>", "fields": {...}}], "children": [ ...the same... ]}
// Fields (or settable properties) are set by reflection: numbers, strings, bools; enums by name or number;
// Vector2/Vector3 as [x,y(,z)], Quaternion as Euler angles [x,y,z], Color as [r,g,b(,a)]; arrays and lists
// as arrays; a class as an object of its fields; an engine object as {"prefab": "<Resources path>"} (another
// prefab, or the component of that type on it) or {"child": "<path below this prefab's root>"}.
// The prefab is not in the scene: Object.Instantiate copies it there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        public static GameObject Build(string path, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                List<Action> fields = new List<Action>();
                GameObject root = Node(doc.RootElement, Path.GetFileName(path), null, fields);
                foreach (Action set in fields)
                    set();
                return root;
            }
        }

        private static GameObject Node(JsonElement e, string defaultName, GameObject root, List<Action> fields)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
            root = root ?? go;
            if (e.TryGetProperty("layer", out v))
                go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            if (e.TryGetProperty("tag", out v))
                go.tag = v.GetString();
            if (e.TryGetProperty("active", out v))
                go.mActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("position", out v))
                go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), root);
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                        throw new InvalidDataException("Prefab " + root.name + ": no component type " + typeName);
                    Component comp = go.AddComponent(type);
                    JsonElement f;
                    if (c.TryGetProperty("fields", out f))
                    {
                        JsonElement values = f.Clone();
                        fields.Add(() => SetMembers(comp, values, root));
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray())
                    Node(c, "GameObject", root, fields).transform.SetParent(go.transform, false);
            return go;
        }

        private static Type FindType(string name)
        {
            Type found;
            if (sTypes.TryGetValue(name, out found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type c in types)
                    if (t == null && c != null && c.Name == name && typeof(Component).IsAssignableFrom(c))
                        t = c;
                if (t != null && typeof(Component).IsAssignableFrom(t))
                    found = t;
            }
            sTypes[name] = found;
            return found;
        }

        /// <summary>
        /// Sets any field found by its exact name, private or public, and any writable property.
        /// Unity's serializer fills only public or [SerializeField] fields and never properties, so
        /// data that loads here may not load in a real prefab.
        /// </summary>
        private static void SetMembers(object target, JsonElement values, GameObject root)
        {
            foreach (JsonProperty p in values.EnumerateObject())
            {
                MemberInfo m = null;
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    m = (MemberInfo)t.GetField(p.Name, flags) ?? t.GetProperty(p.Name, flags);
                }
                if (m is FieldInfo)
                    ((FieldInfo)m).SetValue(target, Value(p.Value, ((FieldInfo)m).FieldType, root));
                else if (m is PropertyInfo && ((PropertyInfo)m).CanWrite)
                    ((PropertyInfo)m).SetValue(target, Value(p.Value, ((PropertyInfo)m).PropertyType, root));
                else
                    throw new InvalidDataException("Prefab " + root.name + ": " + target.GetType().Name + " has no field " + p.Name);
            }
        }

        private static object Value(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return null;
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt64()) : Enum.Parse(type, v.GetString(), true);
            if (type == typeof(string))
                return v.GetString();
            if (type == typeof(bool))
                return v.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Quaternion) || type == typeof(Color))
            {
                float[] n = (float[])Value(v, typeof(float[]), root);
                float Get(int i, float d) => i < n.Length ? n[i] : d;
                if (type == typeof(Vector2))
                    return new Vector2(Get(0, 0f), Get(1, 0f));
                if (type == typeof(Color))
                    return new Color(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 1f));
                Vector3 v3 = new Vector3(Get(0, 0f), Get(1, 0f), Get(2, 0f));
                return type == typeof(Quaternion) ? (object)Quaternion.Euler(v3) : v3;
            }
            if (typeof(Object).IsAssignableFrom(type))
                return Reference(v, type, root);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(Value(item, et, root));
                if (!type.IsArray)
                    return list;
                Array a = Array.CreateInstance(et, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            // Any other class is built here and filled from the object's fields, even one that
            // Unity would not serialize because it lacks [Serializable].
            object obj = Activator.CreateInstance(type, true);
            SetMembers(obj, v, root);
            return obj;
        }

        /// <summary>{"prefab": path} or {"child": path below the root}, as the field's type.</summary>
        private static object Reference(JsonElement v, Type type, GameObject root)
        {
            JsonElement p;
            Object found;
            if (v.TryGetProperty("prefab", out p))
                found = Resources.Load(p.GetString(), typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
            else if (v.TryGetProperty("child", out p))
                found = root.transform.Find(p.GetString()) == null ? null : root.transform.Find(p.GetString()).gameObject;
            else
                throw new InvalidDataException("Prefab " + root.name + ": a reference is {\"prefab\": path} or {\"child\": path}");
            GameObject go = found as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return found;
        }
    }
}
