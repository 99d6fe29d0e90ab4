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
        internal static Dictionary<string, string[]> s_objects = new Dictionary<string, string[]>();

        public static void RegisterScene(string name, params Type[] startClasses)
        {
            s_scenes.RemoveAll(s => s.Key == name);
            s_scenes.Add(new KeyValuePair<string, Type[]>(name, startClasses));
            s_values.Remove(name);
            s_objects.Remove(name);
        }

        // values[i]: "field=value" (the prefab format's) that the scene held for start class i, set before it wakes, or {"field":json,..} for several, or "tag=X" for its object, or "prefab=Path": the object (named as the entry names it, else after the class; "Parent/Child": a child of an object listed before) is that prefab's copy (its root holds the class); or null
        public static void RegisterScene(string name, Type[] startClasses, string[] values)
        {
            RegisterScene(name, startClasses);
            s_values[name] = values;
        }

        // objects[i]: the name of the scene object start class i sits on (null: the class's name); start classes naming one object share it; "Parent/Child" names a child of an object listed before
        public static void RegisterScene(string name, Type[] startClasses, string[] values, string[] objects)
        {
            RegisterScene(name, startClasses, values);
            s_objects[name] = objects;
        }

        public static void LoadScene(string name)
        {
            Engine.EndSceneObjects();
            int index = s_scenes.FindIndex(s => s.Key == name);
            // scene names match without regard to case ("00entry" in older screens is "00Entry")
            if (index < 0) index = s_scenes.FindIndex(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0) name = s_scenes[index].Key;
            Application.s_levelName = name;
            Application.s_level = index;
            Time.s_levelStart = Time.time;
            SceneChanged?.Invoke(name);
            var kept = new HashSet<GameObject>(Engine.SceneObjects());
            if (index < 0 || s_scenes[index].Value.Length == 0) Debug.Log("scene " + name + ": no start classes, empty");
            else for (int i = 0; i < s_scenes[index].Value.Length; i++)
            {
                Type t = s_scenes[index].Value[i];
                string v = s_values.TryGetValue(name, out string[] vs) ? vs[i] : null;
                string on = s_objects.TryGetValue(name, out string[] os) && os[i] != null ? os[i] : null;
                GameObject parent = on != null && on.Contains('/') ? GameObject.Find(on.Substring(0, on.LastIndexOf('/'))) : null; // "Parent/Child": a child of an object listed before
                if (parent != null) on = on.Substring(on.LastIndexOf('/') + 1);
                if (v != null && v.Trim().StartsWith("prefab=")) { Object.Instantiate(Resources.Load(v.Trim().Substring(7)), parent != null ? parent.transform : null).name = on ?? t.Name; continue; }
                GameObject go = parent != null ? parent.transform.Find(on)?.gameObject : on != null ? Array.Find(Engine.SceneObjects(), g => g.name == on && g.transform.parent == null && !kept.Contains(g)) : null; // this scene's object (one kept from the last scene is another)
                if (go == null) { go = new GameObject(on ?? t.Name, false); go.m_activeSelf = v == null; if (parent != null) go.transform.parent = parent.transform; }
                Component c = Engine.AddComponent(go, t, 0); // a scene's object, deserialized
                if (v == null) continue;
                if (v.Trim().StartsWith("tag=")) go.tag = v.Trim().Substring(4);
                else if (v.Trim().StartsWith("{")) foreach (System.Text.Json.JsonProperty p in System.Text.Json.JsonDocument.Parse(v).RootElement.EnumerateObject()) Resources.SetField(c, p.Name + "=" + p.Value.GetRawText(), name);
                else Resources.SetField(c, v, name);
                go.SetActive(true);
            }
        }

        public static void Step() { Engine.Frame(); }
        // a tap on the screen: the mouse button goes up during the next frame
        public static void Tap() { Input.s_tapFrame = Time.frameCount; }
        // a tap at a screen point (pixels from the bottom left): the button goes down there during the next frame and up the frame after
        public static void Tap(float x, float y) { Input.s_mouse = new Vector3(x, y, 0f); Input.s_downFrame = Time.frameCount; Input.s_tapFrame = Time.frameCount + 1; }
        // a key pressed and let go during the next frame
        public static void Key(KeyCode key) { Input.s_key = key; Input.s_keyFrame = Time.frameCount; }
        // a click on an OnGUI control during the next frame: the first button, toggle or selection-grid cell showing this text takes it
        public static void Click(string text) { GUI.s_click = text; GUI.s_clickFrame = Time.frameCount; }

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
            Input.s_keyFrame = Input.s_tapFrame = Input.s_downFrame = -1;	// a press or tap of an earlier run never comes due in this one
            Input.s_mouse = Vector3.zero;	// nor does a plain tap land where its last point was
            QuitRequested = false;
            GUI.s_click = null;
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
