/*
 * Each LateUpdate, particles of this object's system that are still near their 1.5 s start
 * lifetime get a random roll about X combined with a fixed turn about Y. The result is written
 * into each particle as a rotation angle and axis.
 */
using UnityEngine;

class Eff_ParticleSystem_Thunder : MonoBehaviour
{
	private float m_beforeParentDegreeY;

	public GameObject m_parentObj;
	private ParticleSystem.Particle[] m_particles;
	private float INIT_LIFE_TIME = 1.5f;

	void Start()
	{
		if (m_parentObj == null)
		{
			Transform parent = gameObject.transform.parent;
			
			if (parent != null)
				m_parentObj = parent.gameObject;
		}
		
		m_beforeParentDegreeY = m_parentObj == null?0:m_parentObj.transform.eulerAngles.y;
		
		setArrayLength(50);
	}
	
	public void SetParentObject(GameObject obj)
	{
		m_parentObj = obj;
	}
	
	private void setArrayLength(int length)
	{
		if (m_particles == null || length > m_particles.Length)
		{
			m_particles = new ParticleSystem.Particle[length];

			Logger.info("Eff_ParticleSystem_Thunder : Array Length Extend");
		}
	}
	
	private void setParticleParam(ParticleSystem particleSystem)
	{
		if (particleSystem == null) return;
		
		int count = particleSystem.particleCount;
		setArrayLength(count);
		
		particleSystem.GetParticles(m_particles);
		
		setParticleInitParam(count);
		
		particleSystem.SetParticles(m_particles, count);
	}
	
	private void setParticleInitParam(int count)
	{
		// eulerAngles.y lies in [0, 360), so the integer division gives 0 and radianTurn is a half
		// angle of -45 degrees, which is a -90 degree turn about Y.
		float parentDegreeY = -((int)m_beforeParentDegreeY / 360) * 360;
		
		for (int i = 0; i < count; ++i)
		{
			// A particle counts as new while its remaining lifetime is within 1.5 frames of
			// INIT_LIFE_TIME; at 60 fps the cut-off is 1.5 - 0.025 = 1.475.
			if (m_particles[i].lifetime > INIT_LIFE_TIME - Time.deltaTime * 1.5f)
			{
				float radian = Random.Range(0f,360f) * Mathf.Deg2Rad;
				// This is half-angle form, so a random angle r rotates the particle by 2r about X.
				Quaternion q1 = new Quaternion(Mathf.Sin(radian), 0, 0, Mathf.Cos(radian));

				float radianTurn = (parentDegreeY * 0.5f - 90) * Mathf.Deg2Rad * 0.5f;
				Quaternion q2 = new Quaternion(0, Mathf.Sin(radianTurn), 0, Mathf.Cos(radianTurn));

				q1 = q2 * q1;

				Vector3 axis;
				float angle;
				q1.ToAngleAxis(out angle, out axis);
				
				m_particles[i].rotation = angle;
				m_particles[i].axisOfRotation = axis;
			}
		}
	}
	
	private void updateParticleSystems()
	{
		if (m_parentObj == null) return;
		
		float newParentDegreeY = m_parentObj.transform.eulerAngles.y;
		
		setParticleParam(this.gameObject.particleSystem);
		
		m_beforeParentDegreeY = newParentDegreeY;
	}
	
	void LateUpdate()
	{
		updateParticleSystems();
	}
}
