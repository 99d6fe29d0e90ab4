/*
 * Hides this object by collapsing its scale to zero when the game pauses, and restores the scale
 * and layout when the game resumes.
 */
using UnityEngine;

using Rebirth1.Sys;

public class mbActionGuidePanel : MonoBehaviour {

	public Animation m_anim;
	public string[] m_animNames;
	public GameObject[] m_objs;

	/// <summary>
	/// Tracks the visible state, so the scale is only rewritten on pause and resume transitions
	/// rather than every frame.
	/// </summary>
	bool m_show;

	void Awake()
	{
		m_show = true;
	}

	void Update()
	{
		if( m_show && cPauseManager.isPause )
		{
			transform.localScale = Vector3.zero;
			m_show = false;
		}
		else
		if( m_show==false && !cPauseManager.isPause )
		{
			transform.localScale = Vector3.one;
			cLayout.SetScale(transform);
			m_show = true;
		}
	}
}
