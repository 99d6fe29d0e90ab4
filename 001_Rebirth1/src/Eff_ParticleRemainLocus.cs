/*
 * Keeps particles tied to a moving parent. Each Update adds the parent's movement since the last
 * frame to every live particle of this object's system and of m_particleSystems. It also sets
 * their velocity from a per-frame displacement that a coroutine measures, relative to the object
 * named m_refer_pos when that object exists.
 */
using UnityEngine;
using System.Collections;

public class Eff_ParticleRemainLocus : MonoBehaviour
{
	private Vector3 m_beforeParentPosition = Vector3.zero;
	public float m_control = 120;

	public string m_refer_pos;
	private Vector3 toOther;
	private Vector3 toOther_a;
	private Vector3 toOther_s;
	private GameObject obj;
	private Vector3 toOther_p;
	private Vector3 toOther_s_m;
	
	public GameObject m_parentObj;
	public ParticleSystem[] m_particleSystems;
	private ParticleSystem.Particle[] m_particles;
	
	void Start()
	{
		if (m_parentObj == null)
		{
			Transform parent = gameObject.transform.parent;
			
			if (parent != null)
				m_parentObj = parent.gameObject;
		}
		
		// This is the baseline for the first frame's delta; without a parent, Update returns early
		// and the particles are left alone.
		m_beforeParentPosition = m_parentObj==null?Vector3.zero:m_parentObj.transform.position;
		
		setArrayLength(50);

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
			// The previous position minus the current one points against the movement: a 0.1 step
			// along +X gives (-0.1, 0, 0), which with m_control 120 becomes a velocity of -12 on
			// X.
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
			// The same calculation on the offset from the reference object, so only motion
			// relative to that object counts.
			toOther_s = toOther_a - toOther_s_m;
			yield return 0;
			toOther_a = toOther_s_m;
		}
	}
	
	public void SetParentObject(GameObject obj)
	{
		m_parentObj = obj;
		m_beforeParentPosition = m_parentObj==null?Vector3.zero:m_parentObj.transform.position;
	}
	
	private void setArrayLength(int length)
	{
		// The buffer only grows, starting at 50, and later frames with fewer particles reuse it.
		if (m_particles==null || length>m_particles.Length)
		{
			m_particles = new ParticleSystem.Particle[length];

			Logger.info("Eff_ParticleWorld_FllowingObject : Array Length Extend");
		}
	}
	
	private void setParticleParams(ParticleSystem particleSystem, Vector3 delt)
	{
		if (particleSystem == null) return;

		var numParticlesAlive = particleSystem.particleCount;
		setArrayLength(numParticlesAlive);
		
		particleSystem.GetParticles(m_particles);

		for (int i = 0; i < numParticlesAlive; ++i)
		{
			m_particles[i].velocity = toOther_s * m_control;
			m_particles[i].position += delt;
		}
		
		// Only the live count is written back, so leftover entries past it are ignored.
		particleSystem.SetParticles(m_particles, numParticlesAlive);
		
		particleSystem.transform.eulerAngles = Vector3.zero;
	}

	void Update()
	{
		if (m_parentObj == null) return;
		
		Vector3 position = m_parentObj.transform.position;
		Vector3 delt = position - m_beforeParentPosition;
		
		setParticleParams(this.gameObject.particleSystem, delt);
		
		if (m_particleSystems != null)
		{
			foreach (ParticleSystem particleSystem in m_particleSystems)
			{
				// This object's own system is skipped if it is listed too, so its particles are
				// not shifted twice.
				if (particleSystem != this.gameObject.particleSystem)
					setParticleParams(particleSystem, delt);
			}
		}
		
		m_beforeParentPosition = position;
	}
}
