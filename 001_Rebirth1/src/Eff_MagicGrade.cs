/*
 * Times the fade-out and removal of an effect built around a child named "anim". Start takes that
 * child's Animator, treats the child's parent as the object to destroy, applies scale overrides,
 * and pushes the start times of sibling audio components back by m_FadeOutTime. Update sets the
 * Animator's "FadeOut" bool at m_FadeOutTime and destroys the parent m_FadeOutBack seconds later.
 */
using UnityEngine;

public class Eff_MagicGrade : MonoBehaviour
{
	[System.Serializable]
	public struct sScaleObj
	{
		public GameObject m_ScaleObj;
		public Vector3 m_Scale;
	}

	[System.Serializable]
	public struct sSEdata
	{
		public string m_SeName;
		public float m_startTime;
		public float m_stopTime;
	}

	public float m_FadeOutTime = 3;
	public float m_FadeOutBack = 2;

	public sScaleObj[] m_ScaleObjs;
	public sSEdata[] m_SE_PlayAudios;

	private GameObject m_AnimObj;
	private Animator m_get_Anim;
	private float time;
	private GameObject m_KillObj;

	void Start()
	{
		if(this.transform.FindDeep("anim", false))
		{
			m_AnimObj = this.transform.FindDeep("anim", false).gameObject;
		}
		if(m_AnimObj == null) return;

		m_get_Anim = m_AnimObj.GetComponent<Animator>();

		m_KillObj = m_AnimObj.transform.parent.gameObject;
		if(m_KillObj == null) return;

		if(m_KillObj)
		{
			if(0 < m_ScaleObjs.Length)
			{
				for(int i = 0; i < m_ScaleObjs.Length; i ++)
				{
					// An entry left at Vector3.one is skipped, so that object keeps its own scale.
					if(m_ScaleObjs[i].m_Scale != Vector3.one)
					{
						m_ScaleObjs[i].m_ScaleObj.transform.localScale = m_ScaleObjs[i].m_Scale;
					}
				}
			}

			mbChaseLoadAudio m_mbChaseLoadAudio = this.gameObject.GetComponent<mbChaseLoadAudio>();
			if(m_mbChaseLoadAudio != null && m_mbChaseLoadAudio.m_AppearSeLoop != "")
			{
				m_mbChaseLoadAudio.m_AppearSeLoopStop = m_FadeOutTime;
			}

			mbChasePlayAudio[] m_mbChasePlayAudio_s = this.gameObject.GetComponents<mbChasePlayAudio>();
			for(int i = 0; i < m_mbChasePlayAudio_s.Length; i ++)
			{
				if(m_mbChasePlayAudio_s[i] != null)
				{
					// With a single audio component it simply starts at the fade-out time. With
					// several, each one is matched by SE name and gets its configured start plus
					// m_FadeOutTime, along with its configured stop time.
					if(1 >= m_mbChasePlayAudio_s.Length)
					{
						m_mbChasePlayAudio_s[i].m_StartTime = m_FadeOutTime;
					}
					else
					{
						for(int p = 0; p < m_SE_PlayAudios.Length; p ++)
						{
							if(m_mbChasePlayAudio_s[i].m_SeName == m_SE_PlayAudios[p].m_SeName)
							{
								m_mbChasePlayAudio_s[i].m_StartTime = m_SE_PlayAudios[p].m_startTime + m_FadeOutTime;
								m_mbChasePlayAudio_s[i].m_StopTime = m_SE_PlayAudios[p].m_stopTime;
							}
						}
					}
				}
			}
		}
	}
	
	void Update()
	{
		if(m_AnimObj == null) return;

		time += Time.deltaTime;

		if(time >= m_FadeOutTime)
		{
			if(m_get_Anim != null)
			{
				m_get_Anim.SetBool("FadeOut", true);
			}
		}
		
		// With the defaults 3 and 2 the fade starts at 3 s and the object is destroyed at 5 s;
		// disabling the component stops Destroy from being called again.
		if(time >= m_FadeOutTime + m_FadeOutBack)
		{
			Destroy(m_KillObj);
			this.gameObject.GetComponent<Eff_MagicGrade>().enabled = false;
		}
	}
}
