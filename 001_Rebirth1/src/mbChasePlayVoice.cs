using UnityEngine;

/// <summary>
/// Voice player: when m_Play is set, plays one clip (picked at random) of the set m_PlaySet.
/// </summary>
public class mbChasePlayVoice : MonoBehaviour
{
	[System.Serializable]
	public class VoiceSet
	{
		public AudioClip[] m_Clips;
	}

	public VoiceSet[] m_VoiceSets;
	public int m_PlaySet;
	public bool m_Play;

	void Update()
	{
		if (!m_Play) {
			return;
		}
		m_Play = false;
		if (m_VoiceSets == null || m_PlaySet < 0 || m_PlaySet >= m_VoiceSets.Length) {
			return;
		}
		AudioClip[] clips = m_VoiceSets[m_PlaySet].m_Clips;
		if (clips == null || clips.Length == 0) {
			return;
		}
		cChaseSe.PlayOneShot(gameObject, clips[Random.Range(0, clips.Length)]);
	}
}
