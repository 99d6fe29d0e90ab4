/*
 * Scales a set of particle systems by one factor, m_pLife. Start caches each system's start
 * lifetime and renderer length scale, and Update recomputes both from those cached values every
 * frame and feeds m_angle to the Animator.
 */
using UnityEngine;

public class Eff_MolotovCocktailControl : MonoBehaviour
{
	public float m_angle = 90;
	public float m_pLife = 1;
	public float m_Control = 0.25f;
	public ParticleSystem[] m_particle;
	public Animator m_animator;

	private float[] m_pl;
	private float[] m_ls;
	private ParticleSystemRenderer[] pr;
	
	void Start()
	{
		pr = new ParticleSystemRenderer[m_particle.Length];
		

		m_pl = new float[m_particle.Length];
		m_ls = new float[m_particle.Length];
		for(int i = 0;i < m_particle.Length; i ++)
		{
			if(m_particle[i])
			{
				pr[i] = m_particle[i].GetComponent<ParticleSystemRenderer>();
				m_pl[i] = m_particle[i].startLifetime;
				m_ls[i] = pr[i].lengthScale;
			}
		}
	}
	
	void Update()
	{
		if(m_animator)
		{
			m_animator.SetFloat("angle", m_angle);
		}

		for(int i = 0;i < m_particle.Length; i ++)
		{
			if(m_particle[i])
			{
				m_particle[i].startLifetime = m_pl[i] * m_pLife;
			}

			if(pr[i])
			{
				pr[i] = m_particle[i].GetComponent<ParticleSystemRenderer>();
				// The stretch is capped at the cached length: with m_Control 0.25, m_pLife 2 gives
				// 0.5 and m_pLife 4 or more gives the full length.
				pr[i].lengthScale = m_ls[i] * Mathf.Clamp(m_pLife * m_Control, 0, 1);
			}
		}
	}
}
