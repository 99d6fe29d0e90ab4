/*
 * Fires a one-time charge event when the map's travelled distance first crosses m_Distance minus
 * m_CheckLength. Id 0 fully charges the materia and id 1 adds energy. Both set a text box pause
 * mode and reset the player's no-op wait count. After firing, m_DispDone stops all further checks.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseChargeGauge: MonoBehaviour
{
	const float PAUSE_WAIT = 0.5f;

	public float	m_LifeTime = 5.0f;

	public float	m_Distance;
	public float	m_CheckLength;
	public cMakeMap	m_MakeMap;

	public int		m_ChargeId;
	public bool		m_DispDone;
	
	float			m_LastDistance;

	void Awake()
	{
	}

	void Start()
	{
		m_DispDone = false;
	}
	
	void Update ()
	{
		if(m_DispDone || m_MakeMap==null){	return;	}

		float useDistance = m_Distance - m_CheckLength;
		float checkDistance = m_MakeMap.TotalDistance;
		// This detects a crossing between frames. With m_Distance 500 and m_CheckLength 100 it
		// fires on the frame where TotalDistance moves from below 400 to at least 400. Because
		// m_LastDistance starts at 0, a threshold of 0 or less never fires.
		if(useDistance>m_LastDistance && useDistance<=checkDistance){
			switch(m_ChargeId){
			case 0:
				m_MakeMap.raceView.MateriaFullCharge();
				mbChaseTextBox.m_PauseMode = mbChaseTextBox.ePauseMode.PAUSE_MATERIA;
				m_MakeMap.ChasePlayer.NoOpWaitCount = 0;
				break;
			case 1:
				m_MakeMap.AddEnergy(10000000);
				mbChaseTextBox.m_PauseMode = mbChaseTextBox.ePauseMode.PAUSE_LIMIT_BURST;
				m_MakeMap.ChasePlayer.NoOpWaitCount = 0;
				break;
			}
			m_DispDone = true;
		}
		// Recorded after the check so the next frame compares against this frame's distance.
		m_LastDistance =  checkDistance;
	}
}
