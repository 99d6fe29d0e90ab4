/*
 * Sets m_DoneAll after one second or at the first touch, whichever comes first; once it is set,
 * Update returns at once.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Network;
using Rebirth1.Common;

public class mbResultTreasure : MonoBehaviour
{
	public mbPanel2Parts m_FirstTreasure;
	public mbPanel2Parts m_Gil;
	public mbPanel2Parts m_RareDrop;
	public bool m_DoneAll;
	private float m_Time;
	
	// Use this for initialization
	void Start()
	{
		m_DoneAll = false;
		m_Time = 1.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_DoneAll) {
			return;
		}
		
		// A touch ends the wait without finishing the countdown.
		if( cInput.GetTouchUp()) {
			m_DoneAll = true;
			return;
		}
		
		m_Time -= Time.deltaTime;
		if (m_Time <= 0) {
			m_DoneAll = true;
		}
	}
}
