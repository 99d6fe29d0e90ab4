/*
 * Gate for voice clips: Play forwards to cVoice.Play unless voices are suppressed, in which case
 * it returns null.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cChaseVoice
{
	public static cMakeMap m_MakeMap = null;
    /**
     * ボイス再生してはいけないか？
     */
    private static bool IsVoiceNG() {
        // With no map assigned, voices count as suppressed until m_MakeMap is set.
        if (m_MakeMap == null) return true;
        return m_MakeMap.IsRaceStatClosing();
    }
    /**
     * ボイスを再生する
     * @param forcePlay   原則強制再生
     * @return
     */
    public static cVoicePlayer Play(AudioClip clip, bool forcePlay = false) {
        // ボイスを鳴らしてもよいか？
        if (!forcePlay) {
            if (IsVoiceNG()) {
                return null;
            }
        }
        return cVoice.Play(clip);
    }
}
