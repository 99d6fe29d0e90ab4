/*
 * Plays character voice clips on a fixed pool of two audio channels held in static state, so Init
 * must run before any other call. Play looks up the clip's spec by name to get its character
 * number, then picks a channel: one already holding that character, else an idle one, else one
 * that is playing. A global volume is multiplied into every channel's own volume, and a pause flag
 * stops repeated PauseAll calls from acting twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1_Debug;

namespace Rebirth1.Sys
{
    public class cVoice
    {
        /// <summary>
        /// At most two voices sound at once, and Init requests this many sources from cBgm.
        /// </summary>
        const int PLAYER_SIZE = 2;

        static cVoicePlayer[]           s_player;
        static float                    s_volume;
        /// <summary>
        /// Maps a clip name to its spec and is filled once by Init from the Param/VoiceSpecObject
        /// asset.
        /// </summary>
        static Dictionary<string, cVoiceSpec>  s_spec;
        /// <summary>
        /// True between pauseEnter and either pauseExit or StopAll; repeated calls in the same
        /// direction do nothing.
        /// </summary>
        static bool                     s_pauseFlag;

        public static void Init(GameObject obj)
        {
            var audioList = cBgm.AddAudioSource(obj, PLAYER_SIZE);

            s_player = new cVoicePlayer[PLAYER_SIZE];
            for (int i = 0; i < PLAYER_SIZE; i++)
            {
                s_player[i] = new cVoicePlayer(audioList[i]);
            }

            // This runs after the players exist, so the volume setter pushes the level to both of
            // them.
            setVolumePercent(GameSetting.VoiceVolume);

            cVoiceSpecObject so = Resources.Load<cVoiceSpecObject>("Param/VoiceSpecObject");
            cDebug.Assert(so != null, "no VoiceSpecObject");

            s_spec = new Dictionary<string, cVoiceSpec>();
            foreach (var spec in so.m_spec)
            {
                // Dictionary.Add throws if two specs share a name.
                s_spec.Add(spec.name, spec);
            }
        }

        public static cVoicePlayer Play(AudioClip clip)
        {
            // Clips without a spec are treated as character 0.
            cVoiceSpec spec = getSpec(clip.name);
            // With the two players Init creates, the choice is never null, because each player
            // that does not match the character is either idle or playing and fills one fallback.
            cVoicePlayer player = getPlayerForPlay(spec.chara);
            if (player != null)
            {
                player.play(clip, spec);
            }

            return player;
        }

        public static cVoicePlayer PlayRandom(AudioClip[] clip)
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1.
            int point = UnityEngine.Random.Range(0, clip.Length);
            return Play(clip[point]);
        }

        public static void Stop(AudioClip clip)
        {
            cVoiceSpec spec = getSpec(clip.name);
            cVoicePlayer player = getPlayer(spec.chara);
            // Stops only if that character's channel still holds this clip by name, so a later
            // clip of the same character keeps playing.
            if (player != null && player.name == clip.name)
            {
                player.stop();
            }
        }
        
        public static void Stop(int chara)
        {
            cVoicePlayer player = getPlayer(chara);
            if (player != null && player.chara == chara)
            {
                player.stop();
            }
        }

        public static void Stop(cVoicePlayer player)
        {
            if (player != null)
            {
                player.stop();
            }
        }

        /// <summary>
        /// True if any voice of the clip's character is sounding, not only this clip.
        /// </summary>
        public static bool IsPlaying(AudioClip clip)
        {
            cVoiceSpec spec = getSpec(clip.name);
            return IsPlaying(spec.chara);
        }

        public static bool IsPlaying(int chara)
        {
            cVoicePlayer player = getPlayer(chara);
            return IsPlaying(player);
        }

        public static bool IsPlaying(cVoicePlayer player)
        {
            if (player == null)
            {
                return false;
            }
            return player.isPlaying;
        }

        public static float volume
        {
            get { return s_volume; }
            set
            {
                // The value is clamped to 0..1, then each player recomputes its AudioSource
                // volume.
                s_volume = Mathf.Clamp01(value);
                if (s_player != null)
                {
                    foreach (cVoicePlayer player in s_player)
                    {
                        player.changeVolume();
                    }
                }
            }
        }

        public static void setVolumePercent(int vol)
        {
            // Example: 80 gives 0.8, and 150 gives 1.5, which is clamped to 1.
            volume = (vol / 100f);
        }

        public static void PauseAll(bool release = false)
        {
            if (!release)
            {
                pauseEnter();
            }
            else
            {
                pauseExit();
            }
        }

        public static void StopAll()
        {
            foreach (cVoicePlayer player in s_player)
            {
                player.stop();
            }

            // Clearing the flag makes a later PauseAll(true) do nothing, so stopped voices are not
            // resumed.
            s_pauseFlag = false;
        }

        static cVoiceSpec getSpec(string name)
        {
            // A missing name gets a new default spec on each call, and that spec is not stored.
            cVoiceSpec spec;
            if (!s_spec.TryGetValue(name, out spec))
            {
                spec = new cVoiceSpec();
                spec.name = name;
                spec.chara = 0;
                spec.ducking = false;
            }

            return spec;
        }

        static cVoicePlayer getPlayer(int chara)
        {
            foreach (cVoicePlayer player in s_player)
            {
                if (player.chara == chara)
                {
                    return player;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: if A plays character 1 and B is idle, playing character 2 takes B; if A and B
        /// play characters 1 and 3, character 2 takes A and cuts it off. A finished player reports
        /// chara -1, so the same-character match only hits a player that is still playing or
        /// paused. A paused player counts as idle here.
        /// </summary>
        static cVoicePlayer getPlayerForPlay(int chara)
        {
            cVoicePlayer player1 = null;
            cVoicePlayer player2 = null;

            foreach (cVoicePlayer player in s_player)
            {
                if (player.chara == chara)
                {
                    return player;
                }

                if (!player.isPlaying)
                {
                    if (player1 == null)
                    {
                        player1 = player;
                    }
                }
                else
                {
                    if (player2 == null)
                    {
                        player2 = player;
                    }
                }
            }

            // 未再生プレイヤー優先
            if (player1 != null)
            {
                return player1;
            }

            // なければ再生中のプレイヤー
            return player2;
        }

        static void pauseEnter()
        {
            // Only voices that are sounding now are paused, but the flag is set either way.
            if (!s_pauseFlag)
            {
                foreach (cVoicePlayer player in s_player)
                {
                    if (player.isPlaying)
                    {
                        player.pause();
                    }
                }

                s_pauseFlag = true;
            }
        }

        static void pauseExit()
        {
            if (s_pauseFlag)
            {
                foreach (cVoicePlayer player in s_player)
                {
                    // Only players whose pause flag is set are restarted.
                    if (player.isPause)
                    {
                        player.play();
                    }
                }

                s_pauseFlag = false;
            }
        }
    }
}
