using UnityEngine;

/// <summary>
/// Sound of an effect prefab: starts its appear loop on Start, stops it m_AppearSeLoopStop seconds
/// after that is set, and plays the hit sound (the effective one when the element multiplier is
/// above 1) through the cChaseAudioClip beside it.
/// </summary>
public class mbChaseLoadAudio : MonoBehaviour
{
	public GameObject m_ReferObject;
	public string m_AppearSeLoop = "";
	public float m_AppearSeLoopStop;
	public string m_HitSe = "";
	public string m_HitSeEffective = "";

	cChaseAudioClip m_AudioClip;

	void Start()
	{
		m_AudioClip = GetComponent<cChaseAudioClip>();
		if (m_AudioClip != null && m_AppearSeLoop != "") {
			m_AudioClip.PlayAudio(m_AppearSeLoop);
		}
	}

	void Update()
	{
		if (m_AppearSeLoopStop <= 0.0f) {
			return;
		}
		m_AppearSeLoopStop -= Time.deltaTime;
		if (m_AppearSeLoopStop <= 0.0f && m_AudioClip != null && m_AppearSeLoop != "") {
			m_AudioClip.StopAudio(m_AppearSeLoop);
		}
	}

	public void PlayHit(float attributeEffect)
	{
		if (m_AudioClip == null) {
			m_AudioClip = GetComponent<cChaseAudioClip>();
		}
		if (m_AudioClip == null) {
			return;
		}
		string se = (attributeEffect > 1.0f && m_HitSeEffective != "") ? m_HitSeEffective : m_HitSe;
		if (se != "") {
			m_AudioClip.PlayAudioTarget(se, m_ReferObject);
		}
	}
}
