// Stand-in for the Unity engine (UnityEngine.JsonUtility): reads JSON into an object's public (and
// [SerializeField]) fields as Unity does; fields the JSON leaves out keep their initial values.
using System;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Any JSON root and any type are read here; Unity's FromJson throws unless the root is
            // a JSON object and T is a plain class or struct not derived from UnityEngine.Object.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        private static object Read(JsonElement e, Type type)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                    return type.IsValueType ? Activator.CreateInstance(type) : null;
                case JsonValueKind.String:
                    return type.IsEnum ? Enum.Parse(type, e.GetString()) : e.GetString();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                case JsonValueKind.Number:
                    return type.IsEnum ? Enum.ToObject(type, e.GetInt64()) : Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(et));
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Read(item, et));
                    if (!type.IsArray)
                        return list;
                    Array a = Array.CreateInstance(et, list.Count);
                    list.CopyTo(a, 0);
                    return a;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                JsonElement v;
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && e.TryGetProperty(f.Name, out v))
                    f.SetValue(obj, Read(v, f.FieldType));
            }
            return obj;
        }
    }
}
