/*
 * Only holds inspector references to two box-count objects and two icon arrays.
 */
using UnityEngine;

public class mbSupportTreasurePanel : MonoBehaviour
{
	public GameObject m_boxNum1;
	public GameObject m_boxNum2;
	
	public GameObject[] m_SupportIcons;
	public GameObject[] m_SpecialIcons;
}
