// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): the player's settings, kept in the file
// PlayerPrefs.txt under Application.persistentDataPath (one "key<TAB>t:value" a line, t being i for an int and s for a string).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                sValues[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                return sValues;
            }
        }

        private static void Set(string key, string typed)
        {
            Values[key] = typed;
            // Every set, and every DeleteKey that removes a key, rewrites the whole file at once,
            // whereas Unity keeps changes in memory until PlayerPrefs.Save is called or the
            // application quits.
            Save();
        }

        private static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in sValues)
                text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, text.ToString());
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 't' ? '\t' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        private static string Get(string key, char type)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static string GetString(string key)
        {
            return Get(key, 's') ?? string.Empty;
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        /// <summary>Forgets what was read; the file is read again when next asked.</summary>
        internal static void Reset()
        {
            sValues = null;
        }
    }
}
