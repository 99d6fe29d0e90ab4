/*
 * Hides its object by shrinking it to zero scale while the game is paused and restores unit scale
 * on resume, touching the scale only when the pause state flips.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Sys;

//============================================================
// class
//------------------------------------------------------------
public class mbQteInfomation : MonoBehaviour {
	//========================================================
	// members
	//--------------------------------------------------------
	public Color FontColor;
	
	bool 		m_show;

	void Start () {
		m_show = true;
	}
	
	void Update () {
		if (m_show == true && cPauseManager.isPause == true) {
			transform.localScale = Vector3.zero;
			m_show = false;
		} else if (m_show == false && cPauseManager.isPause == false) {
			transform.localScale = Vector3.one;
			m_show = true;
		}
	}
}
