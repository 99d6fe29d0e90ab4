/*
 * Plays and stops sound effects and voices for a chase scene, using either clips held in
 * m_AudioClip or named child objects under m_ReferAudioObj. Start caches the map root and sizes
 * m_AS with one source slot per clip, borrowing the clip list from the reference object when this
 * one has none. PlaySe works on indexed clips and keeps looping sources in m_AS so they can be
 * stopped later. PlayAudio, PlayAudioTarget and StopAudio find a child by name instead. When a map
 * root exists, playback goes through cChaseSe and cChaseVoice; otherwise the AudioSource is played
 * directly.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cChaseAudioClip : MonoBehaviour {

    /// <summary>
    /// Special name for StopAudio: it stops every looping source rather than one named child.
    /// </summary>
    private static string SE_LOOP_ALL = "se_loop_all";
	private const float SE_PITCH_RANGE_MIN = 0.9f;	//	鳴き声のピッチ変更
	private const float SE_PITCH_RANGE_MAX = 1.3f;	//	同上

    public bool m_PlayerSe;
    public GameObject m_ReferAudioObj;
    public AudioClip[] m_AudioClip;
    private AudioSource[] m_AS;
    private GameObject m_MakeRoot;
    private bool m_ForcePlay;

    private const string SE_CRY = "se_cry";
	private const string SE_SCREAM = "se_scream";
	/// <summary>
	/// Only these two names get a random pitch between 0.9 and 1.3 each time they play.
	/// </summary>
	private bool IsRandomPitch(string str)
	{
		return (str == SE_CRY || str == SE_SCREAM);
	}	
	
    public void PlaySe(int idx)
    {
        // idx packs a command into its hundreds digit: 0 plays once, 1 loops and 2 stops. For
        // example, 215 means stop clip 15, and 7 means play clip 7 once.
        int playType = idx / 100;
        int idxBuf = idx - playType * 100;
        if (m_AudioClip == null)
        {
            Logger.info("AUDIO CLIP NULL");
            return;
        }
        if (idxBuf >= m_AudioClip.Length)
        {
            Logger.info("INDEX OUT OF RANGE " + idxBuf.ToString() + "/" + m_AudioClip.Length.ToString());
            return;
        }

        // Needs m_AS to have been allocated by Start. Slot m_AS[i] holds the source last started
        // for clip i.
        if (m_MakeRoot == null)
        {
            //  通常再生
            if (m_AS[idxBuf] == null)
            {
                // An empty slot only starts playback for types 0 and 1; a stop request on an empty
                // slot does nothing.
                if (playType <= 1)
                {
                    m_AS[idxBuf] = this.gameObject.AddComponent<AudioSource>();
                    m_AS[idxBuf].clip = m_AudioClip[idxBuf];
                    m_AS[idxBuf].loop = (playType == 1) ? true : false;
                    m_AS[idxBuf].Play();
                }
            }
            else
            {
                // With a live slot, type 1 is ignored so a running loop is not restarted. Type 0
                // replays once on the same source, and type 2 stops the source and clears the
                // slot.
                if (playType == 2)
                {
                    m_AS[idxBuf].Stop();
                    m_AS[idxBuf] = null;
                }
                else if (playType == 0)
                {
                    m_AS[idxBuf].clip = m_AudioClip[idxBuf];
                    m_AS[idxBuf].loop = false;
                    m_AS[idxBuf].Play();
                }
            }
        }
        else
        {
            //  MapRootがあるばあいはMapRoot内で処理をしている
            cMakeMap makemap = m_MakeRoot.GetComponent<cMakeMap>();
            // m_PlayerSe plays the sound at the player object from cMakeMap instead of at this
            // object.
            GameObject playerObj = (m_PlayerSe) ? makemap.GetPlayer() : this.gameObject;
            switch (playType)
            {
                case 0:
                    // One-shots are not stored, so PlaySe cannot stop them later.
                    cChaseSe.PlayAtObj(playerObj, m_AudioClip[idxBuf], false, false);
                    break;
                case 1:
                    // A loop is stored once, so repeated type 1 calls do not stack sources.
                    if (m_AS[idxBuf] == null)
                    {
                        m_AS[idxBuf] = cChaseSe.PlayAtObj(playerObj, m_AudioClip[idxBuf], true, false);
                    }
                    break;
                case 2:
					if (m_AS[idxBuf] != null)
					{
						m_AS[idxBuf].Stop();
						m_AS[idxBuf] = null;
					}
                    break;
            }
        }
    }

    public void PlayAudio(string str)
    {
        if (m_ReferAudioObj == null)
        {
            return;
        }
        if (m_MakeRoot == null)
        {
            m_MakeRoot = cMakeMap.MapRoot;
        }

        // Names longer than three characters that start with "na_" are treated as voices. In the
        // map-root branch, voices go through cChaseVoice and do not get the random pitch.
        bool voice = (str.Length > 3 && str.Substring(0, 3) == "na_");
        
		float pitch = 1;
		if ( IsRandomPitch(str) ) {
			pitch = Random.Range( SE_PITCH_RANGE_MIN, SE_PITCH_RANGE_MAX );
		}
		
        // Only the first transform with a matching name is used, searching from m_ReferAudioObj
        // itself downward.
        Transform[] trans = m_ReferAudioObj.GetComponentsInChildren<Transform>();
        for(int cntc=0; cntc<trans.Length; cntc++)
        {
            if (trans[cntc].name == str)
            {
                AudioSource source = trans[cntc].GetComponent<AudioSource>();
                // A looping source that is already playing is left alone; any other source is
                // started again.
                if (!source.loop || !source.isPlaying)
                {
                    if (m_MakeRoot == null)
                    {
						source.pitch = pitch;
                        source.Play();
                    }
                    else
                    {
                        if (voice)
                        {
                            cChaseVoice.Play(source.clip, m_ForcePlay);
                        }
                        else
                        {
                            cChaseSe.PlayAudio(trans[cntc].gameObject, pitch, m_ForcePlay);
                        }
                    }
					// The pause component is added whenever the game is paused, in either playback
					// branch.
					if ( cPauseManager.isPause )
					{
						//	ポーズ中は音が流れないので、処理する
						mbChaseAudioPause pause = trans[cntc].gameObject.AddComponent< mbChaseAudioPause >();
					}
                }
                break;
            }
        }
    }

    public static void StopAudio(string str, GameObject targetObj)
    {
        if (targetObj == null)
        {
            return;
        }

        Transform[] trans = targetObj.GetComponentsInChildren<Transform>();
        // Same search as the instance overload, but over any target. With SE_LOOP_ALL every
        // looping source is stopped; otherwise only the first object with that name is stopped.
        if (str == SE_LOOP_ALL)
        {
            for (int cntc = 0; cntc < trans.Length; cntc++)
            {
                AudioSource source = trans[cntc].GetComponent<AudioSource>();
                if (source != null && source.loop)
                {
                    source.Stop();
                }
            }
        }
        else
        {
            for (int cntc = 0; cntc < trans.Length; cntc++)
            {
                if (trans[cntc].name == str)
                {
                    AudioSource source = trans[cntc].GetComponent<AudioSource>();
                    if (source != null)
                    {
                        source.Stop();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Instance form of the static StopAudio that searches m_ReferAudioObj.
    /// </summary>
    public void StopAudio(string str)
    {
        if (m_ReferAudioObj == null)
        {
            return;
        }

        Transform[] trans = m_ReferAudioObj.GetComponentsInChildren<Transform>();
        if (str == SE_LOOP_ALL)
        {
            for (int cntc = 0; cntc < trans.Length; cntc++)
            {
                AudioSource source = trans[cntc].GetComponent<AudioSource>();
                if (source != null && source.loop )
                {
                    source.Stop();
                }
            }
        }
        else
        {
            for (int cntc = 0; cntc < trans.Length; cntc++)
            {
                if (trans[cntc].name == str)
                {
                    AudioSource source = trans[cntc].GetComponent<AudioSource>();
                    if (source != null)
                    {
                        source.Stop();
                    }
                    break;
                }
            }
        }
    }

    public void PlayAudioTarget(string str, GameObject targetObj, bool forcePlay = false)
    {
        if (m_ReferAudioObj == null)
        {
            return;
        }
        // With no target, forcePlay is passed to PlayAudio through m_ForcePlay, and the previous
        // value is restored afterwards.
        if (targetObj == null)
        {
            bool prevForcePlay = m_ForcePlay;
            m_ForcePlay = forcePlay;
            PlayAudio(str);
            m_ForcePlay = prevForcePlay;
            return;
        }

        if (m_MakeRoot == null)
        {
            m_MakeRoot = cMakeMap.MapRoot;
        }

		bool voice = (str.Length > 3 && str.Substring(0, 3) == "na_");
		
		float pitch = 1;
		if ( IsRandomPitch(str) ) {
			pitch = Random.Range( SE_PITCH_RANGE_MIN, SE_PITCH_RANGE_MAX );
		}
		
        Transform[] trans = m_ReferAudioObj.GetComponentsInChildren<Transform>();
        for (int cntc = 0; cntc < trans.Length; cntc++)
        {
            if (trans[cntc].name == str)
            {
                // Each call clones the named template under the target at its origin, so the sound
                // plays from the target's position. Unlike PlayAudio, a loop that is already
                // running does not block a new copy.
                GameObject clone = Instantiate(trans[cntc].gameObject) as GameObject;
                clone.transform.parent = targetObj.transform;
                clone.transform.localPosition = Vector3.zero;
                AudioSource source = clone.GetComponent<AudioSource>();
                if (m_MakeRoot == null)
                {
					source.pitch = pitch;
                    source.Play();
                }
                else 
                {
                    if (voice)
                    {
                        cChaseVoice.Play(source.clip, forcePlay);
                    }
                    else
                    {
                        cChaseSe.PlayAudio(clone, pitch, forcePlay);
                    }
					// Here the pause component is added only in the map-root branch.
					if ( cPauseManager.isPause )
					{
						//	ポーズ中は音が流れないので、処理する
						mbChaseAudioPause pause = clone.AddComponent< mbChaseAudioPause >();
					}
                }
                break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        m_MakeRoot = cMakeMap.MapRoot;

        if (m_ReferAudioObj != null)
        {
            if (m_AudioClip == null ||
                m_AudioClip.Length <= 0)
            {
                // If this object has no clips, it uses the clip array of the reference object's
                // own cChaseAudioClip.
                cChaseAudioClip cac = m_ReferAudioObj.GetComponent<cChaseAudioClip>();
                if (cac != null)
                {
                    m_AudioClip = cac.m_AudioClip;
                }
            }
        }

        if (m_AudioClip != null && m_AudioClip.Length > 0)
        {
            // One empty slot per clip. When there are no clips, m_AS stays null and PlaySe returns
            // before touching it.
            m_AS = new AudioSource[m_AudioClip.Length];
            for (int cntc = 0; cntc < m_AudioClip.Length; cntc++)
            {
                m_AS[cntc] = null;
            }
        }
        else
        {
            m_AS = null;
        }
    }

    void Update()
    {
    }

    public void NewEvent()
    {
    }
}
