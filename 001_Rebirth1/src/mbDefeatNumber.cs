/*
 * Hides the defeat number by setting its scale to zero while the game is paused, and restores
 * m_scale (always Vector3.one) when the pause ends. m_visible makes each change happen once per
 * transition.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbDefeatNumber : MonoBehaviour
{
	public AudioClip	m_Se;

	private bool 		m_visible 	= true;	//表示フラグ
	private Vector3		m_scale = Vector3.one;

	void Start() {
		m_visible = true;
	}

	void Update() {
		if(cPauseManager.isPause)
		{
			if(m_visible == true)
			{
				gameObject.transform.localScale = Vector3.zero;
				m_visible = false;
			}
		}
		else
		{
			if(m_visible == false)
			{
				gameObject.transform.localScale = m_scale;
				m_visible = true;
			}
		}
	}
}
