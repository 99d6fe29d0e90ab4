/*
 * Scales the start size and start speed of particle systems by the largest axis of a reference
 * object's scale times m_ScaleControl. This happens once in Start when m_StartType is set, or
 * every frame in Update otherwise. The reference is this object, or, when m_ScaleSeekName is
 * non-empty, the object FindDeep finds for that name under the parent; this object can also follow
 * the reference's position and be re-parented under it. Start captures each system's authored size
 * and speed, so every rescale multiplies from those bases instead of compounding.
 */
using UnityEngine;

public class Eff_SeekParticleScale : MonoBehaviour
{
    public GameObject[]     m_ParticleSystem;

    public bool m_StartType;

    public string m_ScaleSeekName;
    private bool m_ScaleSeekOn; 

    public float m_ScaleControl = 1.0f;
    public bool m_ChaseObj_ScaleOn;
    public bool m_ChaseObj_WorldScaleOn = true;
    public bool m_ChaseObj_PosOn;
    public bool m_ChaseObj_RotOn;
	
	/// <summary>
	/// Shared loop counter used by Start's loops.
	/// </summary>
	int			i;

    private Vector3         scale = Vector3.one; 
    private float           m_scale = 1.0f;

	private bool		m_myFree;

	private GameObject 		obj;
    private GameObject      m_scaleObj;

	private ParticleSystem[] particles; 
	private float[]				    m_size;
	private float[]				    m_speed;

	private float				    m_mySize;
	private float				    m_mySpeed;

	void Start()
    {
        if(m_ScaleSeekName != string.Empty)
            m_ScaleSeekOn = true;



		// With no systems assigned, every ParticleSystem on this object and its children is
		// collected.
		if(m_ParticleSystem.Length <= 0)
		{
			ParticleSystem[] systems = this.GetComponentsInChildren<ParticleSystem>();
			if(systems != null)
			{
				m_ParticleSystem = new GameObject[systems.Length];
				for(i = 0; i < systems.Length; i++)
				{
					m_ParticleSystem[i] = systems[i].gameObject;
				
				}

			}
			else
			{
				// m_myFree selects scaling this object's own system from its own scale, without
				// m_ScaleControl.
				m_myFree = true;
			}
		}

		if(m_myFree)
		{
            if (m_ScaleSeekOn) { 
                obj = transform.parent.gameObject;
                m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;
            }

			ParticleSystem myNode = this.GetComponent<ParticleSystem>();
			m_mySize = myNode.startSize;
			m_mySpeed = myNode.startSpeed;
		
		}
		else
		{
			particles = new ParticleSystem[m_ParticleSystem.Length];
			
			m_size = new float[m_ParticleSystem.Length];
			m_speed = new float[m_ParticleSystem.Length];
			
             
			for(i = 0; i < m_ParticleSystem.Length; i++)
			{
				// Empty entries are skipped; their m_size and m_speed stay 0, and Update skips
				// them too.
				if(m_ParticleSystem[i] == null) continue;     
             
                particles[i] = m_ParticleSystem[i].GetComponent<ParticleSystem>(); 
                m_size[i] = particles[i].startSize;
                m_speed[i] = particles[i].startSpeed; 
                
                
				// The four branches cover scale seek on or off and scaling at start or per frame;
				// the per-frame branches only pick the reference object here.
				if(!m_ScaleSeekOn && m_StartType)
				{
                    m_scaleObj = this.gameObject; 

					if(m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
					{
                        // World scale is used only when the world flag is on and the local flag
                        // off; with both on, local scale wins.
                        scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;
						m_scale = Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
						
						if(m_ParticleSystem[i] != null){
							// e.g. base size 0.5, scale (2, 3, 1) and control 1 give 0.5 × 3 =
							// 1.5.
							m_ParticleSystem[i].particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;
							m_ParticleSystem[i].particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
						}
					}
					
				}else if(m_ScaleSeekOn && m_StartType)
				{
					obj = transform.parent.gameObject;
                    m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;

					if(m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn) {

                        scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;
                        m_scale = Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));

						if(m_ParticleSystem[i] != null){
							m_ParticleSystem[i].particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;
							m_ParticleSystem[i].particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
						}
					}
				}else if(!m_ScaleSeekOn && !m_StartType)
				{
                    m_scaleObj = this.gameObject; 
				}else if(m_ScaleSeekOn && !m_StartType && transform.parent != null)
				{
					obj = transform.parent.gameObject;
                    m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;
				}
			}
		}
	}
	
	void Update()
    {
		if(m_myFree)
		{
			if(m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
            {
                scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? this.transform.lossyScale : this.transform.localScale;
                m_scale = Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
                particleSystem.startSize = m_mySize * m_scale;
                particleSystem.startSpeed = m_mySpeed * m_scale;
            }
		}
		else if(!m_StartType)
		{
            if (m_ParticleSystem == null) { return; }
            // Without a reference object, as when seeking found no parent in Start, Update returns
            // here.
            if (m_scaleObj == null) { return; }

            if (m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
			{

                scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;
                m_scale = Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
				
				for(int i = 0 ; i < m_ParticleSystem.Length ; i++)
				{
					if(m_ParticleSystem[i] != null){
						m_ParticleSystem[i].particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;
						m_ParticleSystem[i].particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
					}
				}
			}
		}

        // Position following and re-parenting use the sought object, so they require a non-empty
        // seek name.
        if (m_ChaseObj_PosOn && m_ScaleSeekOn)
            transform.position = m_scaleObj.transform.position;


        // Re-parenting every frame keeps this object under the sought one, so it inherits that
        // object's rotation along with its other transforms.
        if (m_ChaseObj_RotOn && m_ScaleSeekOn)
            transform.parent = m_scaleObj.transform;
	}
}
