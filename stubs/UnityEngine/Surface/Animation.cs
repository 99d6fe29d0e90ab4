// Stands in for the engine's animation classes: Animator (parameters stored) and legacy Animation/AnimationState/AnimationClip timed by the clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events.Clear(); if (value != null) m_events.AddRange(value); } }
        /// <summary>
        /// Unity poses the object's animated properties at the given time; this body is empty, so
        /// the object stays as it is.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class AnimationState
    {
        float m_time, m_stamp;
        float m_speed = 1f;
        bool m_enabled;

        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool enabled
        {
            get { return m_enabled; }
            set { if (value != m_enabled) { m_time = time; m_stamp = Time.time; m_enabled = value; } }
        }
        public float speed { get { return m_speed; } set { m_time = time; m_stamp = Time.time; m_speed = value; } }
        public float time
        {
            get { return m_enabled ? m_time + (Time.time - m_stamp) * m_speed : m_time; }
            set { m_time = value; m_stamp = Time.time; }
        }

        internal bool Running
        {
            get
            {
                if (!m_enabled) return false;
                if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return true;
                float t = time;
                return m_speed >= 0f ? t < length : t > 0f;
            }
        }
        internal void Start() { m_time = m_speed < 0f ? length : 0f; m_stamp = Time.time; m_enabled = true; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_states) if (s.name == name) return s;
            return null;
        }

        // A clip the scene files do not give stays playable: it is made blank on first use.
        AnimationState Get(string name)
        {
            if (name == null) return null;
            AnimationState s = Find(name);
            if (s == null)
            {
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip();
                c.name = name;
                s = new AnimationState(name, c);
                s.wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
                m_states.Add(s);
            }
            return s;
        }

        /// <summary>
        /// Unity's indexer gives null for a name with no state; here Get makes a blank state
        /// instead, so the result is null only for a null name.
        /// </summary>
        public AnimationState this[string name] { get { return Get(name); } }

        public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.Running) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.Running; }

        public bool Play() { return clip != null ? Play(clip.name) : (m_states.Count > 0 && Play(m_states[0].name)); }
        public bool Play(string animation)
        {
            AnimationState s = Get(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_states) if (o != s && o.layer == s.layer) o.enabled = false;
            s.Start();
            return true;
        }
        /// <summary>
        /// Unity queues the clip to start when the current ones finish; here it plays at once only
        /// when nothing runs, and is otherwise never started.
        /// </summary>
        public AnimationState PlayQueued(string animation) { if (!isPlaying) Play(animation); return Get(animation); }
        public void Blend(string animation) { Get(animation).enabled = true; }
        public void Blend(string animation, float targetWeight) { Get(animation).weight = targetWeight; Get(animation).enabled = true; }
        /// <summary>
        /// fadeLength is ignored: Unity moves the weight toward targetWeight over that time, while
        /// this stub sets it at once.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength) { Blend(animation, targetWeight); }

        public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }

        public void AddClip(AnimationClip c, string newName)
        {
            RemoveClip(newName);
            AnimationState s = new AnimationState(newName, c);
            s.wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
            m_states.Add(s);
        }
        /// <summary>
        /// firstFrame and lastFrame are ignored, so the state plays the whole clip, unlike Unity,
        /// which cuts that frame range into a new clip.
        /// </summary>
        public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame) { AddClip(c, newName); }
        public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(c, newName); }
        public void RemoveClip(string name) { m_states.RemoveAll(s => s.name == name); }
        public void RemoveClip(AnimationClip c) { m_states.RemoveAll(s => s.clip == c); }
        public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name) { return m_name != null && (name == m_name || name.EndsWith("." + m_name)); }
        /// <summary>
        /// Fixed at one second, unlike Unity, which gives the current state's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    // With no controller file read, parameters are only stored and a state is only what Play named; each state's clip lasts one second.
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
        readonly Dictionary<int, string> m_state = new Dictionary<int, string>();
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        public static int StringToHash(string name)
        {
            uint h = 2166136261u;
            foreach (char c in name) { h ^= c; h *= 16777619u; }
            int id = (int)h;
            lock (s_names) s_names[id] = name;
            return id;
        }
        static string NameOf(int hash) { lock (s_names) { string n; return s_names.TryGetValue(hash, out n) ? n : hash.ToString(); } }

        T Get<T>(int id) { object v; return m_params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_params[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_params[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        /// <summary>
        /// A trigger stays true until set again; Unity clears it when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_params[id] = true; }

        public string GetLayerName(int layer) { return layer == 0 ? "Base Layer" : "Layer " + layer; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// normalizedTime is ignored here, while Unity starts the state at that point of its
        /// length.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_state[layer < 0 ? 0 : layer] = stateName; }
        public void Play(int stateNameHash) { Play(NameOf(stateNameHash), -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(NameOf(stateNameHash), layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(NameOf(stateNameHash), layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            AnimatorStateInfo i = new AnimatorStateInfo();
            string n;
            if (m_state.TryGetValue(layer, out n)) i.m_name = n;
            return i;
        }
        /// <summary>
        /// Always empty, unlike Unity, which lists the clips the layer's current state plays, with
        /// their weights.
        /// </summary>
        public AnimationInfo[] GetCurrentAnimationClipState(int layer) { return new AnimationInfo[0]; }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
    }
}
