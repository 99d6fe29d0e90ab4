// Stands in for the engine's native player loop: object registry, life cycle calls by reflection, coroutines, Invoke, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal interface IEngineWait { bool Done { get; } }

    internal static class Engine
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        class InvokeEntry { public MonoBehaviour mb; public string name; public float at, rate; }
        static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static void ResetAll()
        {
            foreach (GameObject go in s_objects) go.m_dead = true;
            foreach (MonoBehaviour mb in s_behaviours) mb.m_dead = true;
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
        }

        internal static GameObject CreateAssetObject(string name) { return new GameObject(name, true); }
        internal static void Register(GameObject go) { if (!go.m_asset) s_objects.Add(go); }
        internal static GameObject[] SceneObjects() { s_objects.RemoveAll(g => g.m_dead); return s_objects.ToArray(); }

        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                    if (x != null && (x.Name == name || x.FullName == name) && typeof(Object).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            return s_types[name] = t;
        }

        // ---- components and activation
        internal static Component AddComponent(GameObject go, Type type, int depth)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: can't add " + type); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && go.GetComponent(rt) == null) AddComponent(go, rt, depth);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.m_go = go;
            go.m_components.Add(c);
            if (depth >= 0) Serial.Fill(c, depth);
            if (c is MonoBehaviour mb && !go.m_asset)
            {
                mb.m_registered = true;
                s_behaviours.Add(mb);
                if (go.activeInHierarchy) Activate(mb);
            }
            return c;
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_registered || mb.m_dead) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_onEnabled && !mb.m_dead && mb.m_go.activeInHierarchy) { mb.m_onEnabled = true; Call(mb, "OnEnable"); }
        }
        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.m_asset || go.m_dead) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            Walk(go, now, true);
        }
        static void Walk(GameObject go, bool now, bool root = false)
        {
            if (!root && !go.m_activeSelf) return;	// a child inactive itself doesn't change; the object set inactive does
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (now) Activate(mb);
                    else { Deactivate(mb); StopCoroutines(mb, x => true); }
                }
            foreach (Transform t in go.m_transform.m_children.ToArray()) Walk(t.m_go, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_registered || b.m_go == null || !b.m_go.activeInHierarchy) return;
            if (b.enabled) Activate(mb); else Deactivate(mb);
        }

        // ---- destroy
        internal static void QueueDestroy(Object o, float t) { s_destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        /// <summary>
        /// A Transform passed here destroys its whole game object, unlike Unity, which refuses to
        /// destroy a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.m_dead) return;
            if (o is GameObject go)
            {
                foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb) EndBehaviour(mb);
                foreach (Transform t in go.m_transform.m_children.ToArray()) DestroyNow(t.m_go);
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                s_objects.Remove(go);
                foreach (Component c in go.m_components) c.m_dead = true;
                go.m_dead = true;
            }
            else if (o is Transform tr) DestroyNow(tr.m_go);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.m_go.m_components.Remove(c);
                c.m_dead = true;
            }
            else o.OnDestroyObject();
        }
        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.m_dead) return;
            Deactivate(mb);
            if (mb.m_awoken) Call(mb, "OnDestroy");
            s_behaviours.Remove(mb);
            mb.m_dead = true;
            StopCoroutines(mb, x => true);
        }

        // ---- reflection calls
        static MethodInfo[] Methods(Type type, string name)
        {
            var key = (type, name);
            if (s_methods.TryGetValue(key, out MethodInfo[] ms)) return ms;
            List<MethodInfo> r = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !r.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) r.Add(m);
            return s_methods[key] = r.ToArray();
        }

        static MethodInfo Pick(Type type, string name, object arg)
        {
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (one == null && (arg == null ? true : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            return arg != null ? (one ?? zero) : (zero ?? one);
        }

        internal static object CallMethod(object target, string name, object arg, bool logMissing)
        {
            MethodInfo m = Pick(target.GetType(), name, arg);
            if (m == null) { if (logMissing) Debug.LogError("method " + name + " not found on " + target.GetType().Name); return null; }
            return Invoke(target, m, arg);
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Call(MonoBehaviour mb, string name) { return Call(mb, name, null); }
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Pick(mb.GetType(), name, arg);
            if (m == null) return false;
            object r = Invoke(mb, m, arg);
            if (r is IEnumerator e && !mb.m_dead) StartCoroutine(mb, e, null);
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.m_dead || !go.activeInHierarchy && !go.m_asset) return false;
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_dead) any |= Call(mb, name, value);
            return any;
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_dead && mb.m_go.activeInHierarchy) Call(mb, name, arg);
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (mb.m_dead || !mb.m_go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = mb, m_routine = routine, m_method = method };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.m_frame = Time.frameCount;
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_done = true; break; }
                if (c.m_done) break;
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) c.m_done = true;
                    continue;
                }
                object w = top.Current;
                if (w is IEnumerator ie) { c.m_stack.Push(ie); continue; }
                c.m_wait = w;
                if (w is WaitForSeconds ws) c.m_resumeAt = Time.time + ws.m_seconds;
                return;
            }
            s_coroutines.Remove(c);
        }

        // phase: 0 update, 1 end of frame, 2 fixed update
        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_owner.m_dead) { c.m_done = true; s_coroutines.Remove(c); continue; }
                object w = c.m_wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == 1;
                else if (w is WaitForFixedUpdate) ready = phase == 2;
                else if (phase != 0 || c.m_frame == Time.frameCount) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.m_resumeAt;
                else if (w is Coroutine o) ready = o.m_done;
                else if (w is IEngineWait ew) ready = ew.Done;
                else ready = true;
                if (ready) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.m_owner == mb && match(c)) { c.m_done = true; s_coroutines.Remove(c); }
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { mb = mb, name = name, at = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) { s_invokes.RemoveAll(e => e.mb == mb && (name == null || e.name == name)); }
        internal static bool IsInvoking(MonoBehaviour mb, string name) { return s_invokes.Exists(e => e.mb == mb && (name == null || e.name == name)); }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.mb.m_dead) { s_invokes.Remove(e); continue; }
                if (e.at > Time.time || !e.mb.m_go.activeInHierarchy) continue;
                if (e.rate > 0f) e.at += e.rate; else s_invokes.Remove(e);
                CallMethod(e.mb, e.name, null, true);
            }
        }

        // ---- the frame
        static void Each(string name, bool started)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_dead && mb.m_onEnabled && (!started || mb.m_started)) Call(mb, name);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (!mb.m_started && mb.m_onEnabled && !mb.m_dead) { mb.m_started = true; any = true; Call(mb, "Start"); }
            }
        }

        internal static void Frame()
        {
            WWW.WaitPending();
            Application.RunPendingLoad();
            RunDestroys(); // what the loaded scene's Awake destroyed goes with the load, before any Start or Update
            RunStarts();
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f && Time.fixedDeltaTime > 0f)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate", true);
                Physics.Step();
                RunCoroutines(2);
            }
            Each("Update", true);
            RunCoroutines(0);
            RunInvokes();
            Each("LateUpdate", true);
            // OnGUI is called once a frame here; Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Each("OnGUI", true);
            RunCoroutines(1);
            RunDestroys();
            Time.Advance();
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
                if (d.Value <= Time.time) { s_destroys.Remove(d); DestroyNow(d.Key); }
        }

        internal static void EndSceneObjects()
        {
            foreach (GameObject go in SceneObjects())
                if (go.m_transform.m_parent == null && !go.m_keep) DestroyNow(go);
        }
    }
}
