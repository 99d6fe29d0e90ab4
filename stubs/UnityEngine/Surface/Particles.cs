// Stands in for UnityEngine.ParticleSystem: emission settings and a play state; no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_playing, m_paused;
        float m_start;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public float rotation { get; set; }
            public Vector3 axisOfRotation { get; set; }
            public Color32 color { get; set; }
        }

        public bool isPlaying { get { return m_playing && !m_paused && (loop || Time.time - m_start < duration + startLifetime); } }
        public bool isStopped { get { return !isPlaying && !m_paused; } }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
        public int particleCount { get { return 0; } }
        public float time { get { return m_playing ? Time.time - m_start : 0f; } set { m_start = Time.time - value; } }

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public bool enableEmission { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;

        ParticleSystem[] Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this }; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { if (!p.m_paused) p.m_start = Time.time; p.m_playing = true; p.m_paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_playing = false; p.m_paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_playing) p.m_paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// Nothing is added, so particleCount and GetParticles stay at zero right after an Emit,
        /// unlike Unity, which creates the particles at once.
        /// </summary>
        public void Emit(int count) { }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { }
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
    }
}
