// Stands in for UnityEngine.PlayerPrefs: key/value settings kept in a small file under the host's data folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        internal static Dictionary<string, object> s_prefs;

        static string FilePath { get { return Path.Combine(EngineHost.Data(), "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Prefs()
        {
            if (s_prefs != null) return s_prefs;
            s_prefs = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    s_prefs[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                }
            return s_prefs;
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Prefs())
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value is int n ? n.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }
        /// <summary>
        /// Every set, and every delete below, rewrites the whole file at once; Unity keeps changes
        /// in memory and writes them to disk only on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value) { Prefs()[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Prefs().TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs().TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs().Remove(key)) Save(); }
        public static void DeleteAll() { Prefs().Clear(); Save(); }
    }
}
