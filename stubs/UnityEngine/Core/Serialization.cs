// Stands in for the engine's serializer: Instantiate's deep copy of objects and their fields, and blank placeholders for unset references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serial
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // fields the engine would serialize (all fields for the stand-in's own types)
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> r = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsEngine(t)) { if (!f.IsInitOnly) r.Add(f); continue; }
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    r.Add(f);
                }
            return s_fields[type] = r.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // A List of Lists, or an array of Lists, passes this recursion, so such nested
            // containers are counted and copied here; Unity's serializer does not serialize nested
            // containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (IsEngine(t) && t.IsValueType) return true;
            return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsPlainClass(Type t) { return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericType && Serializable(t); }

        // ---- Instantiate
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // A ScriptableObject or other object outside a scene is copied memberwise only, so its
            // arrays, lists and other reference fields stay shared with the original; Unity's
            // Instantiate copies their serialized contents.
            if (src == null) { Object o = original.CloneShallow(); o.name = original.name + "(Clone)"; return o; }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance as IEqualityComparer<Object>);
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(src, null, map, made);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            Transform rt = root.transform;
            if (parent != null) rt.SetParent(parent, false);
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            foreach (GameObject go in made)
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb) { mb.m_registered = true; Engine.s_behaviours.Add(mb); }
            if (root.activeInHierarchy) ActivateTree(root);
            return map[original];
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.m_activeSelf || go.m_dead) return;
            foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb) Engine.Activate(mb);
            foreach (Transform t in go.transform.m_children.ToArray()) ActivateTree(t.m_go);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(src.name, false);
            made.Add(go);
            go.tag = src.tag; go.layer = src.layer; go.m_activeSelf = src.m_activeSelf;
            map[src] = go; map[src.transform] = go.transform;
            Transform t = go.transform, s = src.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            t.AttachRaw(parent);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_dead) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_go = go;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                go.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.m_children) CloneTree(child.m_go, t, map, made);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (depth > 8) return v;
            Type t = v.GetType();
            if (v is Array a && !t.GetElementType().IsPrimitive)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is Array pa) return pa.Clone();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) r.Add(CopyValue(x, map, depth + 1));
                return r;
            }
            if (IsPlainClass(t))
            {
                object r = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in Fields(t)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        // ---- placeholders for references nothing filled
        internal static void Fill(Component c, int depth)
        {
            if (IsEngine(c.GetType()) || depth > 2) return;
            FillObject(c, c.gameObject, depth);
        }

        internal static HashSet<(object, string)> s_none = new HashSet<(object, string)>(); // references a prefab leaves None (field=null), each dropped once its load has filled the others

        internal static void Fill(ScriptableObject o) { FillObject(o, null, 1); }

        static void FillObject(object target, GameObject go, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (IsEngine(f.DeclaringType) || f.GetValue(target) != null || s_none.Remove((target, f.Name))) continue;
                object v = Blank(f.FieldType, f.Name, go, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        [ThreadStatic] internal static bool s_added; // GameObject.AddComponent is running

        internal static object Blank(Type t, string name, GameObject go, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return s_added && depth == 0 ? null : Array.CreateInstance(t.GetElementType(), 0); // a component the game adds at run time is not deserialized: its arrays stay null
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) : null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (go == null) return null;
                Transform found = Named(go.transform, name);
                if (found != null)
                {
                    if (t == typeof(GameObject)) return found.gameObject;
                    Component fc = found.GetComponent(t);
                    if (fc != null) return fc;
                }
                if (depth >= 2 || t.IsAbstract) return null;
                // Where nothing was assigned and no child matched, this builds a child GameObject,
                // and for a component type adds that component to it, to fill the field; Unity
                // never creates objects for unset references and leaves them null.
                GameObject child = new GameObject(name, go.m_asset);
                child.transform.AttachRaw(go.transform);
                if (t == typeof(GameObject)) return child;
                // a game script's placeholder waits inactive: it holds the field's values but runs no Awake, Start or Update of its own
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(MonoBehaviour).Assembly && t.Assembly.GetName().Name != "NGUI") child.m_activeSelf = false;
                return Engine.AddComponent(child, t, depth + 1);
            }
            if (typeof(Object).IsAssignableFrom(t)) return t.IsAbstract ? null : Resources.Blank(t, name);
            if (IsPlainClass(t) && depth < 2 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object r = Activator.CreateInstance(t, true);
                FillObject(r, go, depth + 1);
                return r;
            }
            return null;
        }

        internal static Transform Named(Transform t, string name)
        {
            foreach (Transform c in t.m_children)
            {
                if (string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase)) return c;
                Transform d = Named(c, name);
                if (d != null) return d;
            }
            return null;
        }
    }
}
