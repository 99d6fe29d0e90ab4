/*
 * Holds part objects assigned in the inspector; it has no behaviour.
 */
using UnityEngine;

using Rebirth1.Sys;

public class mbCommonWindow2 : MonoBehaviour
{
	public GameObject[] m_parts = null;
}
