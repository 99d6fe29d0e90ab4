// Stands in for UnityEngine.Object: base of engine objects, with Unity's "destroyed == null" semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        int m_id;
        internal bool m_dead;
        string m_name;

        public Object() { m_id = s_nextId++; }

        public virtual string name { get { return m_name ?? ""; } set { m_name = value; } }
        public int GetInstanceID() { if (m_id == 0) m_id = s_nextId++; return m_id; }

        public override bool Equals(object o) { if (o != null && !(o is Object)) return false; return Compare(this, o as Object); }
        public override int GetHashCode() { return GetInstanceID(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Compare(Object a, Object b)
        {
            bool an = (object)a == null || a.m_dead, bn = (object)b == null || b.m_dead;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) { return Compare(a, b); }
        public static bool operator !=(Object a, Object b) { return !Compare(a, b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_dead; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if ((object)obj != null) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed either way; Unity refuses to
        /// destroy an asset unless it is true, and logs an error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if ((object)obj != null) Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            // Unity also logs a warning when the target is not a root; this stub stays silent.
            if (go && go.transform.parent == null) go.m_keep = true; // a root only: a child's call has no effect, it goes with its scene's root
        }

        internal virtual void OnDestroyObject() { m_dead = true; }
        internal Object CloneShallow() { Object o = (Object)MemberwiseClone(); o.m_id = s_nextId++; return o; }

        public static Object Instantiate(Object original) { return Serial.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Serial.Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Serial.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Serial.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Serial.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Serial.Clone(original, null, null, parent); }

        public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { Object[] a = FindObjectsOfType(typeof(T)); T[] r = new T[a.Length]; Array.Copy(a, r, a.Length); return r; }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            Object[] a = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), r.Count); // an array of the type asked for, as the engine's (callers cast it)
            r.CopyTo(a);
            return a;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
