/*
 * Plays "CoolActionOpen" on a panel positioned by cLayout and passes m_materialColor by ref to a
 * cAnimMaterialColor helper every LateUpdate. Update destroys the panel as soon as its Animation
 * is missing or has stopped playing. Because the class is marked ExecuteInEditMode, it also runs
 * in the editor.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

[ExecuteInEditMode]
public class mbCoolActionPanel : MonoBehaviour
{
    cAnimMaterialColor	m_animMaterialColor;

    public Animation m_anim;
    public Color m_materialColor = Color.white;
    GameObject m_target = null;

    void Awake()
    {
        m_animMaterialColor = new cAnimMaterialColor();
        m_target = null;
    }

    // Use this for initialization
    void Start()
    {
        m_animMaterialColor.Start( this );

        if (m_anim != null)
        {
            m_anim.Play("CoolActionOpen");
        }

        cLayout.SetPosition(transform, eLayout.CENTER, 226.0f, 426.0f, -100.0f );
    }

    // Update is called once per frame
    void Update()
    {
        if (m_anim == null || !m_anim.isPlaying)
        {
            Object.Destroy(gameObject);
            return;
        }
    }

    void LateUpdate()
    {
        m_animMaterialColor.Update( ref m_materialColor );
    }

    /// <summary>
    /// Releases the helper that Start registered with this component.
    /// </summary>
    void OnDestroy()
    {
        m_animMaterialColor.OnDestroy( this );
        m_animMaterialColor = null;
    }

    public GameObject target
    {
        set { m_target = value; }
    }
}
