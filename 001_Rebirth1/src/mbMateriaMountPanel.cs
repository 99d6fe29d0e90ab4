/*
 * Holds inspector-assigned parts for a mount panel and, on Awake, disables the mask's renderer
 * when a mask is assigned.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbMateriaMountPanel : MonoBehaviour
{
    public GameObject[] m_item;
    public GameObject m_joint;
    public GameObject[] m_hole;
    public GameObject[] m_charge;
    public GameObject m_mask;
    public GameObject[] m_backEff;
    public GameObject[] m_pushEff;
    public AudioClip m_seRecharge;
	public GameObject[] m_disableMark;

    void Awake()
    {
        if (m_mask != null)
        {
            cMisc.SetEnableRenderer(m_mask, false);
        }
    }
}
