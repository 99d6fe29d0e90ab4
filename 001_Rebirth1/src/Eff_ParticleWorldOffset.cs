/*
 * Sets every live particle of this object's system to one shared velocity each frame: m_control
 * times the displacement a coroutine measures between frames. That displacement is relative to the
 * object named m_refer_pos when it exists. The system's world rotation is reset to zero in each
 * Update.
 */
using UnityEngine;
using System.Collections;

public class Eff_ParticleWorldOffset : MonoBehaviour
{
	public string m_refer_pos;
	private Vector3 toOther;
	private Vector3 toOther_a;
	private Vector3 toOther_s;
	private GameObject obj;
	private Vector3 toOther_p;
	private Vector3 toOther_s_m;
	
	public float m_control = 120;
	
	void Start()
	{
		obj = GameObject.Find(m_refer_pos);
		if(obj == null)
		{
			StartCoroutine("distance");
			toOther_a = transform.position;
		}
		else
		{
			StartCoroutine("distance_player_local");
			toOther_p = obj.transform.position;
			Vector3 a = transform.position;
			toOther_a = toOther_p - a;
		}
	}
	
	IEnumerator distance ()
	{
		while (true) {
			toOther = transform.position;
			toOther_s = toOther_a - toOther;
			yield return 0;
			toOther_a = toOther;
		}
	}
	IEnumerator distance_player_local ()
	{
		while (true) {
			toOther = transform.position;
			toOther_p = obj.transform.position;
			toOther_s_m = toOther - toOther_p;
			toOther_s = toOther_a - toOther_s_m;
			yield return 0;
			toOther_a = toOther_s_m;
		}
	}
	
	void Update()
	{
		// A new buffer is allocated each frame, one larger than the live count; only the count
		// that GetParticles returns is written back.
		ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[particleSystem.particleCount + 1];
		int numParticlesAlive = particleSystem.GetParticles(m_Particles);
		
		for(int i = 0; i < numParticlesAlive; i ++)
		{
			m_Particles[i].velocity = toOther_s * m_control;
		}
		
		particleSystem.SetParticles(m_Particles, numParticlesAlive);
		
		transform.eulerAngles = Vector3.zero;
	}
}
