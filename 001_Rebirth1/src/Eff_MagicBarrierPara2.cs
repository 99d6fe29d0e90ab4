/*
 * Drives a timed barrier effect whose life is tracked both by a countdown (m_barrierLifeTime) and
 * by hit points held in m_barrierLifePoint. Each frame Update runs the countdown and replays the
 * fade-in particles if the countdown was raised while HP is still at its start value. It plays the
 * hit particles when HP drops or m_hitTrigger is set, tints particles by remaining HP, and
 * flickers and shrinks them near expiry. Once either value reaches zero it plays the fade
 * particles and hides the rest. All instances share one rotation clock, s_time_Brot, which
 * advances once per frame through the static s_UpdateFlag handshake between Update and LateUpdate.
 */
using UnityEngine;

public class Eff_MagicBarrierPara2 : MonoBehaviour
{
	[System.Serializable]
	public struct sBarrierPara2Obj
	{
		public GameObject m_particleObj;
		public bool m_collorNotApply;
	}

	[System.Serializable]
	public struct sBarrierPara2HitObj
	{
		public GameObject m_particleObj;
		public bool m_collorNotApply;
	}

	[System.Serializable]
	public struct sBarrierPara2FadeObj
	{
		public GameObject m_particleObj;
		public bool m_collorNotApply;
	}

	public float  m_barrierLifePoint = 100;
	public float m_barrierLifeTime = 10;
	
	public bool m_hitTrigger;
	public bool m_fadeIn;
	public GameObject[] m_fadeInObj;
	
	public bool m_LifeColorOn;
	
	public Color m_barrier1DownCollor = Color.yellow;
	public Color m_barrier2DownCollor = Color.red;
	/// <summary>
	/// These are fractions of the starting HP that pick the tint. With 100 start HP, HP 40 is below
	/// 50 but not below 30 and gets m_barrier1DownCollor, HP 20 gets m_barrier2DownCollor, and any
	/// HP of 50 or more leaves the colour untouched.
	/// </summary>
	public float m_1DCinCollor = 0.5f;
	public float m_2DCinCollor = 0.3f;

	public bool m_EndInSize_On;
	public float m_particle_EndInSizeTime = 3;
	public float m_particle_EndSize = 0.5f;

	public bool m_flickerOn;
	/// <summary>
	/// These are the remaining-life thresholds that start each flicker stage; stage 2 is tested
	/// first, so it wins below m_2DCinIntime. The *Cintime fields are cycle lengths and the
	/// *CinDead fields are the hidden fraction of each cycle.
	/// </summary>
	public float m_1DCinIntime = 2;
	public float m_2DCinIntime;
	public float m_1DCintime = 1;
	public float m_1DCinDead = 0.5f;
	public float m_2DCintime = 0.5f;
	public float m_2DCinDead = 0.5f;

	public GameObject m_rotationObj;
	public float m_rotaSpeedo = 90;
	public static float s_time_Brot;

	public sBarrierPara2Obj[] m_barrierParticleObjs;
	public sBarrierPara2HitObj[] m_barrierParticleHitObjs;
	public sBarrierPara2FadeObj[] m_barrierParticleFadeObjs;

	private float m_startHP;
	private float m_startTime;
	private float m_sizeTime;
	private float m_st;
	private bool m_EndS_Start;
	/// <summary>
	/// Base start sizes, indexed in step with the particle arrays; null entries stay 0.
	/// </summary>
	private float[] m_ps;
	private float[] m_hps;

	private float m_1Dtime;
	private float m_2Dtime;
	private float m_endTime;
	
	private float m_hitHP;
	
	/// <summary>
	/// Last frame's countdown value, used to detect the countdown being raised.
	/// </summary>
	private float m_UpLifeTime;

	private GameObject obj_MapRoot;

	public static bool s_UpdateFlag = true;

	void Start()
	{
		// Shrink progress per second: with the default 3 s it is 1/3, so m_sizeTime reaches 1
		// three seconds after shrinking starts.
		m_st = 1 / m_particle_EndInSizeTime;
		
		m_startHP = m_barrierLifePoint;
		m_hitHP = m_barrierLifePoint;
		
		m_startTime = m_barrierLifeTime;

		m_ps = new float[m_barrierParticleObjs.Length];
		for(int i = 0; i < m_barrierParticleObjs.Length; i ++)
		{
			if(m_barrierParticleObjs[i].m_particleObj == null) continue;
			// Cached so the end-of-life shrink scales from the inspector size instead of
			// compounding on an already shrunk value.
			m_ps[i] = m_barrierParticleObjs[i].m_particleObj.particleSystem.startSize;
		}

		m_hps = new float[m_barrierParticleHitObjs.Length];
		for(int i = 0; i < m_barrierParticleHitObjs.Length; i ++)
		{
			if(m_barrierParticleHitObjs[i].m_particleObj == null) continue;
			m_hps[i] = m_barrierParticleHitObjs[i].m_particleObj.particleSystem.startSize;
		}

		m_fadeIn = true;
	}

	void LateUpdate()
	{
		s_UpdateFlag = true;
	}

	void Update()
	{
		// Only the first instance to update in a frame advances the shared clock, because
		// LateUpdate sets the flag again.
		if(s_UpdateFlag)
		{
			s_time_Brot += Time.deltaTime;
			s_UpdateFlag = false;
		}

		// The countdown stops decreasing once it is zero or below, so it may end slightly
		// negative.
		if(0 < m_barrierLifeTime)
		{
			m_barrierLifeTime -= Time.deltaTime;
		}

		if(m_EndS_Start)
		{
			// Progress starts on the frame after the size branch below sets m_EndS_Start.
			m_sizeTime += m_st * Time.deltaTime;
		}

		if(m_flickerOn)
		{
			// Only one stage timer runs per frame: stage 2 below m_2DCinIntime, otherwise stage 1
			// below m_1DCinIntime.
			if(m_2DCinIntime > m_barrierLifeTime)
			{
				m_2Dtime += Time.deltaTime;
			}
			else
				if(m_1DCinIntime > m_barrierLifeTime)
			{
				m_1Dtime += Time.deltaTime;
			}
		}

		if(m_rotationObj)
		{
			// The angle comes from the shared clock, so barriers with the same speed stay in step:
			// at 90 degrees per second and s_time_Brot 2, Y is 180.
			m_rotationObj.transform.localEulerAngles = Vector3.up * m_rotaSpeedo * s_time_Brot;
		}

		// On the first frame m_UpLifeTime is 0, so this test also passes then.
		if(m_startHP == m_barrierLifePoint && m_UpLifeTime < m_barrierLifeTime)
		{
			m_fadeIn = true;
		}

		if(m_fadeIn)
		{
			fadein();
		}

		m_UpLifeTime = m_barrierLifeTime;

 		for(int i = 0; i < m_barrierParticleHitObjs.Length; i ++)
		{
			if(m_barrierParticleHitObjs[i].m_particleObj == null) continue;
			// HP lower than last frame, or an external hit request, plays the hit particles;
			// otherwise they stop.
			if(m_hitHP > m_barrierLifePoint || m_hitTrigger)
			{
				m_barrierParticleHitObjs[i].m_particleObj.particleSystem.Play();
			}
			else
			{
				m_barrierParticleHitObjs[i].m_particleObj.particleSystem.Stop();
			}
		}

		// Reset so the next frame detects only new damage, and clear the trigger so it acts as a
		// one-frame pulse.
		m_hitHP = m_barrierLifePoint;
		if(m_hitTrigger) m_hitTrigger = false;

		if(0 >= m_barrierLifeTime || 0 >= m_barrierLifePoint)
		{
			for(int i = 0; i < m_barrierParticleFadeObjs.Length; i ++)
			{
				if(m_barrierParticleFadeObjs[i].m_particleObj == null) continue;
				if(!m_barrierParticleFadeObjs[i].m_collorNotApply && m_LifeColorOn)
				{
					if(m_startHP * m_2DCinCollor > m_barrierLifePoint)
					{
						m_barrierParticleFadeObjs[i].m_particleObj.particleSystem.startColor = m_barrier2DownCollor;
					}
					else
						if(m_startHP * m_1DCinCollor > m_barrierLifePoint)
					{
						m_barrierParticleFadeObjs[i].m_particleObj.particleSystem.startColor = m_barrier1DownCollor;
					}
				}
				m_barrierParticleFadeObjs[i].m_particleObj.particleSystem.Play();
				// The disable sits inside the loop, so it happens only when at least one non-null
				// fade object exists.
				this.gameObject.GetComponent<Eff_MagicBarrierPara2>().enabled = false;
			}
		}
		
		for(int i = 0; i < m_barrierParticleObjs.Length; i ++)
		{
			if(m_barrierParticleObjs[i].m_particleObj == null) continue;
			if(m_flickerOn)
			{
				if(m_2DCinIntime > m_barrierLifeTime)
				{
					
					// The barrier is visible only late in each cycle: with cycle 0.5 and dead 0.5
					// it is hidden for the first 0.25 s and shown from 0.25 to 0.5 s.
					if(m_2DCintime * m_2DCinDead <= m_2Dtime && m_2DCintime > m_2Dtime)
					{
						m_barrierParticleObjs[i].m_particleObj.renderer.enabled = true;
					}
					else
					{
						m_barrierParticleObjs[i].m_particleObj.renderer.enabled = false;
					}
					
				}
				else
					if(m_1DCinIntime > m_barrierLifeTime)
				{
					
					if(m_1DCintime * m_1DCinDead <= m_1Dtime && m_1DCintime > m_1Dtime)
					{
						m_barrierParticleObjs[i].m_particleObj.renderer.enabled = true;
					}
					else
					{
						m_barrierParticleObjs[i].m_particleObj.renderer.enabled = false;
					}
					
				}
			}
		}

		// The timers wrap after the visibility test, so each cycle reaches its full length before
		// restarting at zero.
		if(m_2DCintime <= m_2Dtime)
		{
			m_2Dtime = 0;
		}
		if(m_1DCintime <= m_1Dtime)
		{
			m_1Dtime = 0;
		}

		for(int i = 0; i < m_barrierParticleObjs.Length; i ++)
		{
			if(m_barrierParticleObjs[i].m_particleObj == null) continue;
			if(m_LifeColorOn && !m_barrierParticleObjs[i].m_collorNotApply)
			{
				if(m_startHP * m_2DCinCollor > m_barrierLifePoint)
				{
					m_barrierParticleObjs[i].m_particleObj.particleSystem.startColor = m_barrier2DownCollor;
				}
				else
					if(m_startHP * m_1DCinCollor > m_barrierLifePoint)
				{
					m_barrierParticleObjs[i].m_particleObj.particleSystem.startColor = m_barrier1DownCollor;
				}
			}
			
			// Shrinking happens only in the last m_particle_EndInSizeTime seconds of life. The
			// factor runs linearly from 1 to m_particle_EndSize as m_sizeTime goes from 0 to 1;
			// halfway with End 0.5 it gives 1 - 0.5 + 0.25 = 0.75.
			if(m_particle_EndInSizeTime > m_barrierLifeTime && 0 < m_barrierLifeTime && m_EndInSize_On)
			{
				m_EndS_Start = true;
				m_barrierParticleObjs[i].m_particleObj.particleSystem.startSize = m_ps[i] * (1 - m_sizeTime + m_sizeTime * m_particle_EndSize);
			}
			
			if(0 >= m_barrierLifeTime || 0  >= m_barrierLifePoint)
			{
				m_barrierParticleObjs[i].m_particleObj.gameObject.SetActiveRecursively(false);
			}
		}

		for(int i = 0; i < m_barrierParticleHitObjs.Length; i ++)
		{
			if(m_barrierParticleHitObjs[i].m_particleObj == null) continue;

			if(m_particle_EndInSizeTime > m_barrierLifeTime && 0 < m_barrierLifeTime && m_EndInSize_On)
			{
				// Each hit particle shrinks from its own cached start size.
				m_barrierParticleHitObjs[i].m_particleObj.particleSystem.startSize = m_hps[i] * (1 - m_sizeTime + m_sizeTime * m_particle_EndSize);
			}

			// A death by HP hides the hit particles after 0.1 s, so the final hit can still show.
			// m_endTime grows once per non-null hit object each frame, so with two objects the
			// delay is about 0.05 s.
			if(0 >= m_barrierLifePoint)
			{
				m_endTime += Time.deltaTime;

				if(m_endTime >= 0.1f)
				{
					m_barrierParticleHitObjs[i].m_particleObj.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				m_endTime = 0;
			}

			if(0 >= m_barrierLifeTime)
			{
				m_barrierParticleHitObjs[i].m_particleObj.gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// This is called only while m_fadeIn is true, so it plays each fade-in object and then clears
	/// the flag, turning each request into a single Play.
	/// </summary>
	void fadein()
	{
		for(int i = 0; i < m_fadeInObj.Length; i ++)
		{
			if(m_fadeInObj[i] == null) continue;
			
			if(m_fadeIn)
			{
				m_fadeInObj[i].particleSystem.Play();
			}
			else
			{
				m_fadeInObj[i].particleSystem.Stop();
			}
		}

		m_fadeIn = false;
	}
}
