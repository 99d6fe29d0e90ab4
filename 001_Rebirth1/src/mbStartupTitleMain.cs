/*
 * Shows the startup title. Start stops all audio, removes the HP gauge and common screen, centres
 * and scales the title, and fades in. Update then waits for any touch, plays a sound and loads
 * HomeTop.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

public class mbStartupTitleMain : MonoBehaviour {
    public GameObject m_title;
    private cUserData m_userData = null;

	// Use this for initialization
	void Start () {
        cBgm.Stop();
        cSe.StopAll();
        Rebirth1.Chase.cHpGaugePanel.Remove();
        Rebirth1.Common.cCommonScreen.Remove();
        setup();
        cScreen.FadeIn();
        m_userData          = cUserData.instance;

	}
	
	// Update is called once per frame
	void Update () {
        // Touches are ignored while the screen is fading, so a tap during the fade does not change
        // the scene.
        if( cScreen.IsFade() ){
            return;
        }
        Vector3 touch_pos;
        if( cInput.GetTouchDown( out touch_pos ) ){
            cSe.PlayOneShot(eSeId.DECIDE);
            cSceneManager.ChangeScene("HomeTop",true,false);
        }
	}

    private void setup(){
        Transform title_tf     = m_title.transform;
        cLayout.SetPosition( title_tf, eLayout.CENTER,426f,320f,-100f  );
        cLayout.SetScale( title_tf );
    }

}
