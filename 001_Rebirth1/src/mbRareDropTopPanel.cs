/*
 * Draws an "x" count next to an item, for example "x05" for 5 and "x123" for 123. The text is
 * rebuilt when the value changes and also on each of the first 8 frames. SetValue flashes an
 * effect for one second when the value rises and an effect is requested.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbRareDropTopPanel : MonoBehaviour
{
	public GameObject	m_num;
	public GameObject	m_item;
	public GameObject	m_Effect;
	public cCommonString	m_CommonString = null;
	public int			m_Value = 0;
	/// <summary>
	/// -1 never equals a valid count, so the first Update always draws.
	/// </summary>
	public int			m_LastValue = -1;

	private const int		FORCE_UPDATE_COUNT = 8;			// 文字込みであったので数字変わった時しかもとめなかったのに効果表示のために必要になあ
	private int				m_ForceCount;

	// Use this for initialization
	void Start()
	{
		m_CommonString = new cCommonString(eFont.NRODIN1);
		m_ForceCount = FORCE_UPDATE_COUNT;
	}

	// Update is called once per frame
	void Update()
	{
		if (m_CommonString != null) {
			if (m_LastValue != m_Value || m_ForceCount > 0) {
				m_CommonString.changeObj(m_num, string.Format("x{0:00}", m_Value), eOriginIs.LEFT_MIDDLE);
				m_LastValue = m_Value;
				if( m_ForceCount > 0 ){
					m_ForceCount -= 1;
				}
			}
		}
	}

	IEnumerator EffectAction()
	{
		m_Effect.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		m_Effect.SetActive(false);
	}

	public void SetValue(int id, bool doEffect)
	{
		int lastValue = m_Value;
		m_Value = id;
		// Flashes only on an increase; equal or lower values update silently.
		if( doEffect && lastValue < m_Value && m_Effect != null ){
			StartCoroutine(EffectAction());
		}
	}
}
