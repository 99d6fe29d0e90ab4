/*
 * Applies m_color to this renderer's material "_Color", or to the start colour of the listed
 * particle systems when m_ParticleSystem has entries. With m_FullTime off the colour is set once
 * in Start; with it on, Update reapplies it every frame so changes show live.
 */
using UnityEngine;

public class Eff_MaterialColor : MonoBehaviour
{
	public Color m_color = Color.white;
	public bool m_FullTime;
	public GameObject[] m_ParticleSystem;
	private bool m_ParticleFullTime;

	void Start()
	{
		// Any entry switches to tinting the particle start colours instead of this
		// renderer's material.
		if(m_ParticleSystem.Length > 0)
		{
			m_ParticleFullTime = true;
		}

		if(!m_FullTime && !m_ParticleFullTime)
		{
			this.renderer.material.SetColor("_Color", m_color);
		}
		else
		if(!m_FullTime && m_ParticleFullTime)
		{
			for(int i = 0; i < m_ParticleSystem.Length; i ++)
			{
				m_ParticleSystem[i].particleSystem.startColor = m_color;
			}
		}
	}

	void Update()
	{
		if(m_FullTime && !m_ParticleFullTime)
		{
			this.renderer.material.SetColor("_Color", m_color);
		}
		else
		if(m_FullTime && m_ParticleFullTime)
		{
			for(int i = 0; i < m_ParticleSystem.Length; i ++)
			{
				m_ParticleSystem[i].particleSystem.startColor = m_color;
			}
		}
	}
}
