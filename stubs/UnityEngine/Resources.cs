// Stand-in for the Unity engine (UnityEngine.Resources): loads what lies under src/Resources. A file
// <path>.bytes or .txt is a TextAsset; <path>.prefab.json is a prefab built from its description
// (PrefabLoader); a missing TextAsset is null; anything else is a blank placeholder named after the path:
// a GameObject that makes children and engine components on demand, or an empty object of the asked type
// (texture, sound ...).
// A path loads the same object each time, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (path == null)
                return null;
            Object found = LoadFile(path);
            if (found is TextAsset)
                return type.IsInstanceOfType(found) ? found : null;
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)found).GetComponent(type);
            if (type.IsInstanceOfType(found))
                return found;
            if (type.IsAbstract || type == typeof(TextAsset) || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            string key = type.FullName + ":" + path;
            Object placeholder;
            if (!sCache.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = Path.GetFileName(path);
                sCache[key] = placeholder;
            }
            return placeholder;
        }

        /// <summary>The TextAsset, the described prefab or the blank placeholder GameObject at a path.</summary>
        private static Object LoadFile(string path)
        {
            Object found;
            if (sCache.TryGetValue(path, out found))
                return found;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in new string[] { ".bytes", ".txt" })
                if (found == null && File.Exists(file + ext))
                    found = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
            if (found == null && File.Exists(file + ".prefab.json"))
                found = PrefabLoader.Build(path, File.ReadAllText(file + ".prefab.json"));
            if (found == null)
            {
                GameObject blank = new GameObject(Path.GetFileName(path), true);
                blank.mBlank = true;
                found = blank;
            }
            sCache[path] = found;
            return found;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        internal static void Reset()
        {
            sCache.Clear();
        }
    }
}
