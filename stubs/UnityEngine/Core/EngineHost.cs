// Host hooks of the engine stand-in (not engine API): where the project and data live, the scene table, the frame step.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string ProjectRoot;
        public static string DataPath;
        // like a device's hosts file: when set (e.g. "http://127.0.0.1:18080"), WWW sends every non-loopback http(s) request to this base, same path and query
        public static string HostOverride;
        public static Action<string> SceneChanged;
        public static bool QuitRequested;
        internal static List<KeyValuePair<string, Type[]>> s_scenes = new List<KeyValuePair<string, Type[]>>();

        internal static Dictionary<string, string[]> s_values = new Dictionary<string, string[]>();

        public static void RegisterScene(string name, params Type[] startClasses)
        {
            s_scenes.RemoveAll(s => s.Key == name);
            s_scenes.Add(new KeyValuePair<string, Type[]>(name, startClasses));
            s_values.Remove(name);
        }

        // values[i]: "field=value" (the prefab format's) that the scene held for start class i, set before it wakes; or null
        public static void RegisterScene(string name, Type[] startClasses, string[] values)
        {
            RegisterScene(name, startClasses);
            s_values[name] = values;
        }

        public static void LoadScene(string name)
        {
            Engine.EndSceneObjects();
            int index = s_scenes.FindIndex(s => s.Key == name);
            Application.s_levelName = name;
            Application.s_level = index;
            Time.s_levelStart = Time.time;
            SceneChanged?.Invoke(name);
            if (index < 0 || s_scenes[index].Value.Length == 0) Debug.Log("scene " + name + ": no start classes, empty");
            else for (int i = 0; i < s_scenes[index].Value.Length; i++)
            {
                Type t = s_scenes[index].Value[i];
                string v = s_values.TryGetValue(name, out string[] vs) ? vs[i] : null;
                GameObject go = new GameObject(t.Name, false);
                go.m_activeSelf = v == null;
                Component c = go.AddComponent(t);
                if (v == null) continue;
                Resources.SetField(c, v, name);
                go.SetActive(true);
            }
        }

        public static void Step() { Engine.Frame(); }

        // the scene's root objects, active or not (for the host's object lookups and dumps)
        public static GameObject[] Roots() { return Array.FindAll(Engine.SceneObjects(), g => g.transform.parent == null); }

        public static void Reset()
        {
            WWW.WaitPending();
            Engine.ResetAll();
            Time.ResetAll();
            PlayerPrefs.s_prefs = null;
            Resources.s_cache.Clear();
            Application.ResetAll();
            QuitRequested = false;
        }

        internal static string Root()
        {
            if (ProjectRoot != null) return ProjectRoot;
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return ProjectRoot = d.FullName;
            return ProjectRoot = Directory.GetCurrentDirectory();
        }

        internal static string Data()
        {
            if (DataPath == null) DataPath = Path.Combine(Path.GetTempPath(), "Rebirth1Player");
            Directory.CreateDirectory(DataPath);
            return DataPath;
        }
    }
}
