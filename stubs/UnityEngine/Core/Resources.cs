// Stands in for UnityEngine.Resources, TextAsset and ScriptableObject: loads <ProjectRoot>/Assets/Resources/<path>.<ext>.
// Text (.txt .bytes .json .csv .xml .html .yaml) loads as a TextAsset. A prefab is a text file <path>.prefab, one object a line:
//   Root/Child/Label: UILabel, UIButton, tag=MenuContents, layer=5, inactive
//   Root/Query: DatabaseSelectQuery, asyncSpeed=100
// (path from the root object; a JSON string where an object is due names the object under the holder, else the holder's ancestor of that name, made when missing (JSON values are set after every line has made its objects), or by a Resources path a prefab asset; after ':' component class names, resolved by name over all loaded assemblies, and the
// optional tag=, layer=, inactive, and field=value for the component named before it (a value in JSON, [..], {..} or "..", runs to the line's end); missing parents are made; '#' starts a comment line; a line whose items are only prefab=Path holds there a copy of that prefab, its root named as the line names it). A serialized reference left unset is
// filled by an object of the prefab named like the field (under the component's object), else by a blank placeholder; field=null leaves it None.
// A ScriptableObject loads from <path>.asset: its class name on the first line, then one field=value a line (scalars, strings, enums);
// fields left out are empty (strings "", arrays and lists empty), as the engine deserializes them.
// Anything missing loads as a blank object of the requested type (a GameObject named after the path when untyped), but for what the engine answers null:
// a data file named with its text extension, and a prefab (untyped or GameObject) missing from a folder that ships prefabs (such a folder holds all of its kind, blank ones for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public byte[] bytes { get { return m_bytes; } }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className) { return CreateInstance(Engine.FindType(className)); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract) return null;
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallMethod(o, "Awake", null, false);
            Engine.CallMethod(o, "OnEnable", null, false);
            return o;
        }
    }

    public sealed class Resources
    {
        internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static readonly string[] TextExt = { ".txt", ".bytes", ".json", ".csv", ".xml", ".html", ".htm", ".yaml" };

        static string Dir { get { return Path.Combine(EngineHost.Root(), "Assets", "Resources"); } }

        static string FindFile(string path, string ext)
        {
            string full = Path.Combine(Dir, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
            {
                string e = Path.GetExtension(f).ToLowerInvariant();
                if (e == ".meta" || !string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) && !string.Equals(Path.GetFileName(f), file, StringComparison.OrdinalIgnoreCase)) continue;	// an asset path (bundle key) names the file with its extension
                if (ext == null ? true : ext == "text" ? Array.IndexOf(TextExt, e) >= 0 : e == ext) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == null) type = typeof(Object);
            bool go = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = path + "|" + (go ? "GameObject" : type.FullName);
            if (!s_cache.TryGetValue(key, out Object o) || !o)
            {
                string f;
                if ((type == typeof(Object) || type == typeof(TextAsset)) && (f = FindFile(path, "text")) != null)
                    o = new TextAsset { m_bytes = File.ReadAllBytes(f), name = Path.GetFileNameWithoutExtension(f) };
                else if (typeof(ScriptableObject).IsAssignableFrom(type) && (f = FindFile(path, ".asset")) != null) o = LoadAsset(File.ReadAllLines(f), f);
                // a missing data file (named with a text extension) is no art: null, as the engine gives
                else if (Array.IndexOf(TextExt, Path.GetExtension(path).ToLowerInvariant()) >= 0) return null;
                // a missing image (or cubemap) asked for untyped is a blank texture, as the engine gives the asset's own type
                else if (type == typeof(Object) && Array.IndexOf(new[] { ".tga", ".png", ".jpg", ".psd" }, Path.GetExtension(path).ToLowerInvariant()) >= 0) o = Blank(typeof(Texture2D), Path.GetFileName(path));
                else if (type == typeof(Object) && Path.GetExtension(path).ToLowerInvariant() == ".cubemap") o = Blank(typeof(Cubemap), Path.GetFileName(path));
                // a sound shipped as a blank .wav (no audio) loads untyped as a clip
                else if (type == typeof(Object) && (f = FindFile(path, ".wav")) != null) o = Blank(typeof(AudioClip), Path.GetFileNameWithoutExtension(f));
                else if (go && (f = FindFile(path, ".prefab")) != null) o = LoadPrefab(File.ReadAllLines(f), f);
                // a prefab missing from a folder that ships prefabs is absent: null, as the engine gives (that folder holds all of its kind, with blank ones for art; the code's own fallback runs)
                else if ((type == typeof(Object) || type == typeof(GameObject)) && PrefabFolder(path)) return null;
                else if (go) o = Engine.CreateAssetObject(Path.GetFileName(path));
                else o = Blank(type, Path.GetFileName(path));
                s_cache[key] = o;
            }
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type))
                return g.GetComponent(type) ?? (type.IsAbstract ? null : Engine.AddComponent(g, type, 0));
            return o;
        }


        static bool PrefabFolder(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Dir, path.Replace('\\', '/')));
            return Directory.Exists(dir) && Directory.GetFiles(dir, "*.prefab").Length > 0;
        }

        public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return null; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_cache.Remove(kv.Key);
        }

        internal static Object Blank(Type type, string name)
        {
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException)
            {
                System.Reflection.ConstructorInfo ci = Array.Find(type.GetConstructors(), k => Array.TrueForAll(k.GetParameters(), p => p.ParameterType == typeof(int)));
                o = ci != null ? (Object)ci.Invoke(Array.ConvertAll(ci.GetParameters(), p => (object)2)) : (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            o.name = name;
            return o;
        }

        [ThreadStatic] static GameObject s_holder;

        internal static void SetField(object target, string s, string file)
        {
            s_holder = (target as Component)?.gameObject;
            string n = s.Substring(0, s.IndexOf('=')).Trim();
            var f = target.GetType().GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) ?? target.GetType().GetField("<" + n + ">k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);	// or a property's (SphereCollider.radius)
            string v = s.Substring(s.IndexOf('=') + 1).Trim();
            if (f == null) Debug.LogWarning(file + ": no field " + s);
            else if (v == "null") Serial.s_none.Add((target, f.Name));	// None, as the engine keeps a reference the prefab leaves empty: no placeholder fills it
            else if (v.StartsWith("[") || v.StartsWith("{") || v.StartsWith("\"")) f.SetValue(target, FromJson(System.Text.Json.JsonDocument.Parse(v).RootElement, f.FieldType));
            else f.SetValue(target, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, v) : Convert.ChangeType(v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
        }

        // as the engine's serializer: fields by name, no constructor needed
        static object FromJson(System.Text.Json.JsonElement e, Type t)
        {
            if (e.ValueKind == System.Text.Json.JsonValueKind.Array)
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (System.Text.Json.JsonElement x in e.EnumerateArray()) list.Add(FromJson(x, et));
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(et, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            if (e.ValueKind == System.Text.Json.JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
            {
                Transform up = s_holder == null || Serial.Named(s_holder.transform, e.GetString()) != null ? null : s_holder.transform.parent;	// none of that name under the holder: its ancestor of that name (a child wired to the prefab's root script)
                while (up != null && up.name != e.GetString()) up = up.parent;
                if (up != null) return t == typeof(GameObject) ? up.gameObject : up.GetComponent(t);
                if (!e.GetString().Contains("/")) return Serial.Blank(t, e.GetString(), s_holder, 1);
                GameObject holder = s_holder; Object asset = Load(e.GetString(), t); s_holder = holder;	// a path: the prefab asset the field holds (loading it may read other fields)
                return asset;
            }
            if (e.ValueKind != System.Text.Json.JsonValueKind.Object)
                return t.IsEnum ? Enum.Parse(t, e.ToString()) : Convert.ChangeType(e.ToString(), t, System.Globalization.CultureInfo.InvariantCulture);
            object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (System.Text.Json.JsonProperty p in e.EnumerateObject())
            {
                var f = t.GetField(p.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) ?? t.GetField("<" + p.Name + ">k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);	// or a property's (Mesh.vertices)
                if (f != null) f.SetValue(o, FromJson(p.Value, f.FieldType));
            }
            return o;
        }

        // a .asset file: the ScriptableObject's class name on the first line, then field=value lines; fields left out load as the engine's empty values
        internal static ScriptableObject LoadAsset(string[] lines, string file)
        {
            ScriptableObject o = lines.Length == 0 ? null : ScriptableObject.CreateInstance(lines[0].Trim());
            if (o == null) return null;
            for (int i = 1; i < lines.Length; i++)
                if (lines[i].Contains("=") && !lines[i].TrimStart().StartsWith("#")) SetField(o, lines[i], file);
            Serial.Fill(o);
            return o;
        }

        // a line "Path/Name: prefab=Other" holds there a copy of the prefab Other (its root named Name), as a scene holds a prefab's instance
        static IEnumerable<string> Nested(string[] lines)
        {
            foreach (string raw in lines)
            {
                int colon = raw.IndexOf(':');
                string at = colon < 0 ? null : raw.Substring(0, colon).Trim(), other = colon < 0 ? "" : raw.Substring(colon + 1).Trim();
                string f = other.StartsWith("prefab=") ? FindFile(other.Substring(7), ".prefab") : null;
                if (f == null) { yield return raw; continue; }
                foreach (string l in Nested(File.ReadAllLines(f)))
                    if (l.Trim().Length > 0 && !l.Trim().StartsWith("#")) yield return at + (l.Trim().IndexOfAny(new[] { '/', ':' }) is int i && i >= 0 ? l.Trim().Substring(i) : "");
            }
        }

        internal static GameObject LoadPrefab(string[] lines, string file)
        {
            GameObject root = null;
            List<Component> made = new List<Component>();
            List<KeyValuePair<Component, string>> refs = new List<KeyValuePair<Component, string>>();	// JSON values, set once every line has made its objects (a name in them may be a later line's object)
            foreach (string raw in Nested(lines))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string[] path = (colon < 0 ? line : line.Substring(0, colon)).Trim().Split('/');
                if (root == null) root = Engine.CreateAssetObject(path[0]);
                Transform t = root.transform;
                for (int i = 1; i < path.Length; i++)
                {
                    Transform c = t.Find(path[i]);
                    if (c == null) { c = Engine.CreateAssetObject(path[i]).transform; c.AttachRaw(t); }
                    t = c;
                }
                if (colon < 0) continue;
                string items = line.Substring(colon + 1);
                int json = items.IndexOfAny(new[] { '[', '{' });
                List<string> parts = new List<string>((json < 0 ? items : items.Substring(0, items.LastIndexOf(',', json) + 1)).Split(','));
                if (json >= 0) parts.Add(items.Substring(items.LastIndexOf(',', json) + 1));
                foreach (string item in parts)
                {
                    string s = item.Trim();
                    if (s.Length == 0) continue;
                    if (s == "inactive") t.gameObject.m_activeSelf = false;
                    else if (s.StartsWith("tag=")) t.gameObject.tag = s.Substring(4);
                    else if (s.StartsWith("layer=")) t.gameObject.layer = int.Parse(s.Substring(6));
                    else if (s.Contains("=") && made.Count > 0 && (s.Substring(s.IndexOf('=') + 1).TrimStart().StartsWith("[") || s.Substring(s.IndexOf('=') + 1).TrimStart().StartsWith("{"))) refs.Add(new KeyValuePair<Component, string>(made[made.Count - 1], s));
                    else if (s.Contains("=") && made.Count > 0) SetField(made[made.Count - 1], s, file);
                    else
                    {
                        Type ct = Engine.FindType(s);
                        if (ct == null || !typeof(Component).IsAssignableFrom(ct)) Debug.LogWarning("prefab " + file + ": no component class " + s);
                        else made.Add(Engine.AddComponent(t.gameObject, ct, -1));
                    }
                }
            }
            foreach (KeyValuePair<Component, string> r in refs) SetField(r.Key, r.Value, file);
            foreach (Component c in made) if (c != null) Serial.Fill(c, 0);
            return root ?? Engine.CreateAssetObject(Path.GetFileNameWithoutExtension(file));
        }
    }
}
