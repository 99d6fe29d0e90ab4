/*
 * Holds an ahead object and a text object, and lets callers show or hide the ahead object.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Network;
using Rebirth1.Common;

public class mbResultPanel0 : MonoBehaviour
{
	public GameObject m_ahead;
	public GameObject m_text;
	public void setAheadVisible(bool v)
	{
		m_ahead.SetActive(v);
	}
}
