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

        public static void RegisterScene(string name, params Type[] startClasses)
        {
            s_scenes.RemoveAll(s => s.Key == name);
            s_scenes.Add(new KeyValuePair<string, Type[]>(name, startClasses));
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
            else foreach (Type t in s_scenes[index].Value) new GameObject(t.Name, false).AddComponent(t);
            Engine.Broadcast("OnLevelWasLoaded", index);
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
