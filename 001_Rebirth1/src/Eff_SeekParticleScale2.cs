/*
 * Scales the start size and start speed of particle systems by one axis of a reference object's
 * scale times m_ScaleControl, with per-entry switches in Property that leave size or speed
 * untouched. Scaling happens once in Start when m_StartType is set, or every frame in Update
 * otherwise. The reference is this object or, with a non-empty m_ScaleSeekName, the object
 * FindDeep finds for that name under the parent; this object can also follow its position and be
 * re-parented under it. Start stores each system's authored size and speed in m_size and m_speed,
 * indexed like Property, and ParticleScale reduces the scale vector to one factor for both Start
 * and Update.
 */
using UnityEngine;

public class Eff_SeekParticleScale2 : MonoBehaviour
{
    /// <summary>
    /// Serializable so each entry appears in the inspector as a system with its two opt-out
    /// switches.
    /// </summary>
    [System.Serializable]
    public struct sSeekParticleScaleProperty
    {
        public GameObject m_ParticleSystem;
        public bool m_ParticleSizeOff;
        public bool m_ParticleSpeedOff;
    }

    public sSeekParticleScaleProperty[] Property;

    public bool m_StartType;

    public string m_ScaleSeekName;
    private bool m_ScaleSeekOn;

    public float m_ScaleControl = 1.0f;
    public bool m_ChaseObj_ScaleOn;
    public bool m_ChaseObj_WorldScaleOn = true;
    public bool m_ChaseObj_PosOn;
    public bool m_ChaseObj_RotOn;
    /// <summary>
    /// Uses the smallest scale axis instead of the largest.
    /// </summary>
    public bool m_XYZminScale;

    int i;

    private Vector3 scale = Vector3.one;
    private float m_scale = 1.0f;

    private bool m_myFree;

    private GameObject obj;
    private GameObject m_scaleObj;

    private ParticleSystem[] particles;
    private float[] m_size;
    private float[] m_speed;

    private float m_mySize;
    private float m_mySpeed;

    void Start()
    {
        // Any non-empty name turns on seeking a reference object under the parent.
        if (m_ScaleSeekName != string.Empty)
            m_ScaleSeekOn = true;

        if (Property.Length <= 0)
        {
            ParticleSystem[] systems = this.GetComponentsInChildren<ParticleSystem>();
            if (systems != null)
            {
                // With no entries assigned, one entry is built per ParticleSystem on this object
                // and its children, with both switches off.
                Property = new sSeekParticleScaleProperty[systems.Length];
                for (i = 0; i < systems.Length; i++)
                {
                    Property[i].m_ParticleSystem = systems[i].gameObject;

                }

            }
            else
            {
                m_myFree = true;
            }
        }

        if (m_myFree)
        {
            if (m_ScaleSeekOn)
            {
                obj = transform.parent.gameObject;
                m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;
            }

            ParticleSystem myNode = this.GetComponent<ParticleSystem>();
            m_mySize = myNode.startSize;
            m_mySpeed = myNode.startSpeed;

        }
        else
        {
            // particles, m_size and m_speed share Property's indexing, so Update can pair each
            // entry with its base values.
            particles = new ParticleSystem[Property.Length];

            m_size = new float[Property.Length];
            m_speed = new float[Property.Length];


            for (i = 0; i < Property.Length; i++)
            {
                // Entries without a system keep base size and speed 0.
                if (Property[i].m_ParticleSystem == null) continue;

                particles[i] = Property[i].m_ParticleSystem.GetComponent<ParticleSystem>();
                m_size[i] = particles[i].startSize;
                m_speed[i] = particles[i].startSpeed;


                // The per-frame modes only choose the reference object here; the start modes also
                // apply the scale once.
                if (!m_ScaleSeekOn && m_StartType)
                {
                    m_scaleObj = this.gameObject;

                    if (m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
                    {
                        // World scale is read only with the world flag on and the local flag off;
                        // if both are on, local scale is used.
                        scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;

                        m_scale = this.ParticleScale(scale, m_XYZminScale);

                        if (Property[i].m_ParticleSystem != null) {
                            // Size and speed scale independently, so an entry can grow its
                            // particles while keeping their authored speed, e.g. base size 0.5,
                            // scale (2, 3, 1) and control 1 give 1.5 with the largest axis and 0.5
                            // with the smallest.
                            if(!Property[i].m_ParticleSizeOff)
                                Property[i].m_ParticleSystem.particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;

                            if(!Property[i].m_ParticleSpeedOff)
                                Property[i].m_ParticleSystem.particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
                        }
                    }

                }
                else if (m_ScaleSeekOn && m_StartType)
                {
                    obj = transform.parent.gameObject;
                    m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;

                    if (m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
                    {

                        scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;

                        m_scale = this.ParticleScale(scale, m_XYZminScale);


                        if (Property[i].m_ParticleSystem != null)
                        {
                            if (!Property[i].m_ParticleSizeOff)
                                Property[i].m_ParticleSystem.particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;

                            if (!Property[i].m_ParticleSpeedOff)
                                Property[i].m_ParticleSystem.particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
                        }
                    }
                }
                else if (!m_ScaleSeekOn && !m_StartType)
                {
                    m_scaleObj = this.gameObject;
                }
                else if (m_ScaleSeekOn && !m_StartType && transform.parent != null)
                {
                    obj = transform.parent.gameObject;
                    m_scaleObj = obj.transform.FindDeep(m_ScaleSeekName, false).gameObject;
                }
            }
        }
    }

    void Update()
    {
        if (m_myFree)
        {
            if (m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
            {
                // This path scales this object's own system from its own scale and does not apply
                // m_ScaleControl.
                scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? this.transform.lossyScale : this.transform.localScale;
                m_scale = this.ParticleScale(scale, m_XYZminScale);
                particleSystem.startSize = m_mySize * m_scale;
                particleSystem.startSpeed = m_mySpeed * m_scale;
            }
        }
        else if (!m_StartType)
        {
            // Every entry must have a system: one empty entry makes Update return here, which
            // skips the scaling and also the following below.
            foreach (sSeekParticleScaleProperty prop in Property) { 
                if (prop.m_ParticleSystem == null) { return; }
            }
             // m_scaleObj is unset when seeking was requested but the parent was missing at Start.
             if (m_scaleObj == null) { return; }

            if (m_ChaseObj_ScaleOn || m_ChaseObj_WorldScaleOn)
            {

                scale = m_ChaseObj_WorldScaleOn && !m_ChaseObj_ScaleOn ? m_scaleObj.transform.lossyScale : m_scaleObj.transform.localScale;
                m_scale = this.ParticleScale(scale, m_XYZminScale);

                for (int i = 0; i < Property.Length; i++)
                {
                    if (Property[i].m_ParticleSystem != null)
                    {
                        if (!Property[i].m_ParticleSizeOff)
                            Property[i].m_ParticleSystem.particleSystem.startSize = m_size[i] * m_scale * m_ScaleControl;

                        if (!Property[i].m_ParticleSpeedOff)
                            Property[i].m_ParticleSystem.particleSystem.startSpeed = m_speed[i] * m_scale * m_ScaleControl;
                    }
                }
            }
        }

        // Both following options act on the sought object and so depend on a non-empty seek name.
        if (m_ChaseObj_PosOn && m_ScaleSeekOn)
            transform.position = m_scaleObj.transform.position;


        // Assigning the parent each frame keeps this object attached under the sought object, so
        // it inherits that object's rotation.
        if (m_ChaseObj_RotOn && m_ScaleSeekOn)
            transform.parent = m_scaleObj.transform;
    }

    /// <summary>
    /// Reduces a scale vector to one factor, e.g. (2, 3, 1) gives 3, or 1 when min is true.
    /// </summary>
    private float ParticleScale(Vector3 s, bool min)
    {
        float scale = min ? Mathf.Min(s.x, Mathf.Min(s.y, s.z)) : Mathf.Max(s.x, Mathf.Max(s.y, s.z));
        return scale;
    } 
}
