// Stand-in for the Unity engine (UnityEngine.Resources): loads files under src/Resources.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in new string[] { ".bytes", ".txt" })
            {
                if (File.Exists(file + ext))
                    return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
            }
            return null;
        }
    }
}
