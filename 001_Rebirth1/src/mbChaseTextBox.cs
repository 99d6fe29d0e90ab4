using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Tutorial text box placed on the course: shows message m_TextId when the run reaches it and, with
/// m_Pause, stops the race until the button of m_PauseMode is tapped. In a forced tutorial only the
/// button of m_PauseMode can be used.
/// </summary>
public class mbChaseTextBox : MonoBehaviour
{
	public enum ePauseMode
	{
		PAUSE_MATERIA,
		PAUSE_LIMIT_BURST,
		PAUSE_OTHER,
	}

	public static ePauseMode m_PauseMode = ePauseMode.PAUSE_OTHER;
	static bool s_WaitTap;

	public float	m_LifeTime = 5.0f;
	public float	m_Distance;
	public float	m_CheckLength;
	public cMakeMap	m_MakeMap;
	public int		m_TextId;
	public bool		m_Pause;
	public bool		m_DispDone;

	float			m_LastDistance;

	void Start()
	{
		m_DispDone = false;
	}

	void Update ()
	{
		if(m_DispDone || m_MakeMap==null){	return;	}

		float useDistance = m_Distance - m_CheckLength;
		float checkDistance = m_MakeMap.TotalDistance;
		if(useDistance>m_LastDistance && useDistance<=checkDistance){
			m_MakeMap.raceView.launchMessage(m_TextId, m_LifeTime);
			if(m_Pause){
				s_WaitTap = true;
				Time.timeScale = 0.0f;
			}
			m_DispDone = true;
		}
		m_LastDistance =  checkDistance;
	}

	public static bool isButtonAvailable(ePauseMode mode)
	{
		if(s_WaitTap || Rebirth1.GM.cBattleParam.IsTutorialForce()){
			return m_PauseMode == mode;
		}
		return true;
	}

	public static void SetTap(ePauseMode mode)
	{
		if(s_WaitTap && m_PauseMode == mode){
			s_WaitTap = false;
			Time.timeScale = 1.0f;
		}
	}
}
