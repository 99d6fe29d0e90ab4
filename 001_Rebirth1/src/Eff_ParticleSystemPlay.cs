/*
 * Plays this object's particle system once, on the first frame m_on is true; m_b then blocks any
 * replay.
 */
using UnityEngine;

public class Eff_ParticleSystemPlay : MonoBehaviour
{
	public bool m_on;
	private bool m_b = true;
	
	void Update()
	{
		if(m_on && m_b)
		{
			particleSystem.Play();
			m_b = false;
		}
	}
}
