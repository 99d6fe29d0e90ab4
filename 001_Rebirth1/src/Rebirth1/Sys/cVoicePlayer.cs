/*
 * Wraps one AudioSource for voice playback and remembers the spec of its last clip. The volume
 * sent to the source is this player's own level times cVoice.volume. A pause flag is kept because
 * the source reports not playing while paused.
 */
using UnityEngine;

namespace Rebirth1.Sys
{
    public class cVoicePlayer : iAudioPlayer
    {
        AudioSource         m_audio;
        AudioClip           m_clip;
        cVoiceSpec          m_spec;
        float               m_volume;
        /// <summary>
        /// Set only by pause() when the source was playing, and cleared by both play methods and by
        /// stop.
        /// </summary>
        bool                m_pause;

        public cVoicePlayer(AudioSource audio)
        {
            m_audio = audio;
            m_clip = null;
            m_spec = null;
            m_volume = 1f;
            m_pause = false;
        }

        public void play(AudioClip clip, cVoiceSpec spec)
        {
            m_audio.clip = clip;
            m_spec = spec;
            // The volume is applied before Play so the clip starts at the current level.
            changeVolume();
            m_audio.Play();
            m_pause = false;
        }

        public void stop()
        {
            m_audio.Stop();
            m_pause = false;
        }

        public void changeVolume()
        {
            m_audio.volume = getRealVolume();
        }

        /// <summary>
        /// Example: an own volume of 0.5 with cVoice.volume at 0.8 gives 0.4.
        /// </summary>
        float getRealVolume()
        {
            return m_volume * cVoice.volume;
        }

        /// <summary>
        /// Reports -1 once the source is neither playing nor paused, so cVoice stops matching
        /// finished channels to a character.
        /// </summary>
        public int chara
        {
            get
            {
                if ((!isAvail) || m_spec == null)
                {
                    return -1;
                }

                return m_spec.chara;
            }
        }

        public string name
        {
            // Empty when the player is idle or has no spec.
            get { return (isAvail && m_spec != null ? m_spec.name : string.Empty); }
        }

        public void pause()
        {
            if (isPlaying)
            {
                m_audio.Pause();
                m_pause = true;
            }
        }

        public void play()
        {
            m_audio.Play();
            m_pause = false;
        }

        public bool isPause
        {
            get { return m_pause; }
        }

        public bool isAvail
        {
            get { return (isPause || isPlaying); }
        }

        public void Stop()
        {
            stop();
        }

        public bool isPlaying
        {
            get { return m_audio.isPlaying; }
        }

        public float pitch
        {
            get { return m_audio.pitch; }
            set { m_audio.pitch = value; }
        }

        public float pan
        {
            get { return m_audio.pan; }
            set { m_audio.pan = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set
            {
                // The value is clamped to 0..1 and applied at once.
                m_volume = Mathf.Clamp01(value);
                changeVolume();
            }
        }
    }
}
