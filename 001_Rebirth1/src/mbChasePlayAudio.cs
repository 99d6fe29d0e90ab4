using UnityEngine;

/// <summary>
/// Plays the sound m_SeName of the cChaseAudioClip beside it m_StartTime seconds after Start and
/// stops it at m_StopTime (0: left playing).
/// </summary>
public class mbChasePlayAudio : MonoBehaviour
{
	public string m_SeName = "";
	public float m_StartTime;
	public float m_StopTime;

	float m_Time;
	bool m_Played;
	bool m_Stopped;

	void Update()
	{
		cChaseAudioClip audioClip = GetComponent<cChaseAudioClip>();
		if (audioClip == null || m_Stopped) {
			return;
		}
		m_Time += Time.deltaTime;
		if (!m_Played && m_Time >= m_StartTime) {
			audioClip.PlayAudio(m_SeName);
			m_Played = true;
		}
		if (m_Played && m_StopTime > 0.0f && m_Time >= m_StopTime) {
			audioClip.StopAudio(m_SeName);
			m_Stopped = true;
		}
	}
}
