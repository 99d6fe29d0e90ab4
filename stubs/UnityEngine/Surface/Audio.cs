// Stands in for the engine's audio classes: sources keep their settings and report playing for the clip's length; nothing sounds.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get; set; } = 44100;
        /// <summary>
        /// Returns true without touching data; Unity fills the array with the clip's samples from
        /// offsetSamples.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) { return true; }
        public bool SetData(float[] data, int offsetSamples) { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip(); c.name = name; c.frequency = frequency; c.length = (float)lengthSamples / frequency; return c;
        }
    }

    public class AudioSource : Behaviour
    {
        float m_start = -1f, m_pausedAt = -1f, m_offset;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float panLevel { get; set; } = 1f;
        public float pan { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }

        float Elapsed { get { return m_start < 0f ? 0f : (m_pausedAt >= 0f ? m_pausedAt : Time.time) - m_start; } }

        public bool isPlaying
        {
            get
            {
                if (m_start < 0f || m_pausedAt >= 0f || clip == null) return false;
                return loop || Elapsed * Mathf.Abs(pitch) + m_offset < clip.length;
            }
        }
        public float time
        {
            get { if (m_start < 0f || clip == null) return 0f; float t = Elapsed * Mathf.Abs(pitch) + m_offset; return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length); }
            set { m_offset = value; if (m_start >= 0f) { m_start = Time.time; if (m_pausedAt >= 0f) m_pausedAt = m_start; } }
        }

        public void Play() { m_start = Time.time; m_pausedAt = -1f; m_offset = 0f; }
        /// <summary>
        /// The delay is ignored and play starts now; Unity first waits that many samples at 44.1
        /// kHz.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); m_start += delay; }
        /// <summary>
        /// Unity plays the clip once over whatever this source plays; here nothing happens and
        /// neither isPlaying nor time changes.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_start = -1f; m_pausedAt = -1f; m_offset = 0f; }
        public void Pause() { if (m_start >= 0f && m_pausedAt < 0f) m_pausedAt = Time.time; }
    }

    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

    public sealed class AudioSettings
    {
        public static AudioSpeakerMode driverCaps { get { return AudioSpeakerMode.Stereo; } }
        public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
        public static int outputSampleRate { get; set; } = 44100;
        /// <summary>
        /// Follows Time.time, unlike Unity, whose dspTime runs on the audio system's own clock.
        /// </summary>
        public static double dspTime { get { return Time.time; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
