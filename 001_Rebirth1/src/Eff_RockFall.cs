/*
 * Plays a staged rock fall. The animation on the object FindDeep returns for anim is frozen until
 * the effect starts, then runs slowed by m_playSpeed while listed particle objects are stopped.
 * After that delay the start particles play, and once m_lifeTime more seconds pass the particle
 * objects are deactivated. A shadow grows from m_shadowSizeA to m_shadowSizeB, and its tint fades
 * toward m_shadowColor and back to white at the end. The effect begins when m_EffAutoStartTime
 * elapses or when m_EffStart is set from outside.
 */
using UnityEngine;

public class Eff_RockFall : MonoBehaviour {

	public float		m_playSpeed	= 1;

	public bool			m_EffStart;
    public float        m_EffAutoStartTime;

    public GameObject[] m_particle_StopObj;
	public GameObject[] m_particle_StopEmissionObj;

	public GameObject[] m_particle_StartObj;

    public float m_shadowSizeA;
    public float m_shadowSizeB;
    public Color m_shadowColor;
    public float m_shadowFadeInColor = 0.5f;
    public float m_shadowFadeOutColor = 1f;

	public float		m_lifeTime = 5;

	private bool		m_End;
	private float 		time;
	 
    private float       m_AS_Time;

    private GameObject	m_AnimObj;
    private GameObject  m_shadObj;
    private Vector3     m_shadSSize;

    private Animation   anim;
    private bool        m_speedEnd;

    private float       m_sA_Time;
    private bool        m_sA;

    private float       m_sB_Time = 1;
    private bool        m_sB;

    private float       m_lossTime;

	void Start () {
		
		m_AnimObj = transform.FindDeep("anim").gameObject;
		
		anim = m_AnimObj.GetComponent<Animation>();
		
		// Speed 0 holds every clip at its current frame until the effect starts.
		foreach (AnimationState state in anim) {
			state.speed = 0;
		}
         
		m_shadObj = transform.FindDeep("shadow_00").gameObject;
		m_shadSSize = m_shadObj.transform.localScale;
	}

	
	void Update () {

		// A negative auto-start time keeps this timer stopped until m_lossTime becomes non-zero
		// after an outside start.
		if(m_EffAutoStartTime >= 0 || m_lossTime != 0)
        {
            m_AS_Time += Time.deltaTime;
            if(m_EffAutoStartTime <= m_AS_Time)
            {
            
                m_EffStart = true;
            }

        }
        
        // Fraction of the grow time elapsed, e.g. auto-start 2, play speed 1 and no lost time give
        // a 3-second denominator, so 0.5 at 1.5 seconds.
        float  _aFade = Mathf.Clamp(m_AS_Time / (m_EffAutoStartTime - m_lossTime + m_playSpeed), 0, 1);
        if(m_EffStart && m_lossTime == 0)
        {
           // Recorded once: the time left on the auto-start timer when the effect began, e.g. a
           // start at 0.5 with auto-start 2 gives 1.5.
           m_lossTime = m_EffAutoStartTime - m_AS_Time;

        }
        
        m_shadObj.transform.localScale = Vector3.one * m_shadowSizeA + Vector3.one * (m_shadowSizeB - m_shadowSizeA) * _aFade;
        
        if(!m_sA)
        {
            m_sA_Time += Time.deltaTime * 1f / (Mathf.Min(m_shadowFadeInColor, m_EffAutoStartTime + m_playSpeed));

            m_shadObj.renderer.material.SetColor("_Color", Color.white - (Color.white - m_shadowColor) * m_sA_Time);

            if(m_sA_Time > 1f)
            {
                m_sA = true;
            }
        }

        if(!m_sB && m_End)
        {
            m_sB_Time -= Time.deltaTime * 1 / m_shadowFadeOutColor ;

            m_shadObj.renderer.material.SetColor("_Color", Color.white - (Color.white - m_shadowColor) * m_sB_Time);

            if(m_sB_Time < 0)
            {
                m_sB = true;
            }

        }
        
		if(m_EffStart && !m_End)
		{ 
			foreach (AnimationState state in anim) {
				// A play speed of 2 gives animation speed 0.5, so the clips take twice as long.
				state.speed = 1 / Mathf.Clamp(m_playSpeed, 0.01f, 600.0f);
				m_speedEnd = true;
			}
			
			for (int i = 0; i<m_particle_StopObj.Length; i++) {
								
				if(m_particle_StopObj[i] != null)
				{
					m_particle_StopObj[i].gameObject.SetActiveRecursively(false);	
				}	
			}
			
			for (int i = 0; i<m_particle_StopEmissionObj.Length; i++) {
				
				if(m_particle_StopEmissionObj[i] != null)
				{
					m_particle_StopEmissionObj[i].particleSystem.enableEmission = false;	
				}	
			}
			
			// e.g. auto-start 2 and play speed 1 fire the start particles once the timer passes 3
			// seconds.
			if(m_AS_Time - Mathf.Max(m_EffAutoStartTime, 0) > Mathf.Clamp(m_playSpeed, 0.1f, 600.0f))
			{
				for (int i = 0; i<m_particle_StartObj.Length; i++) {

					if(m_particle_StartObj[i] != null)
					{
						m_particle_StartObj[i].particleSystem.Play();
						
						foreach (AnimationState state in anim) {
							state.speed = 1;
						}
						// m_End is set only when at least one start object exists, and it triggers
						// the shadow fade-out and the lifetime countdown.
						m_End = true;
					}
				
				}
			}

		}
		if(m_End && time < m_lifeTime )
		{
			time += Time.deltaTime;
			if(time > m_lifeTime)
			{
				for (int i = 0; i<m_particle_StartObj.Length; i++) {
					
					if(m_particle_StartObj[i] != null)
					{
						m_particle_StartObj[i].gameObject.SetActiveRecursively(false);	
					}
					
				}
				for (int i = 0; i<m_particle_StopEmissionObj.Length; i++) {
					
					if(m_particle_StopEmissionObj[i] != null)
					{
						m_particle_StopEmissionObj[i].gameObject.SetActiveRecursively(false);	
					}	
				}

			}
		}

	}

}
