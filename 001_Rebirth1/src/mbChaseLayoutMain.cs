using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.Duel;
using Rebirth1.Layout;



public class mbChaseLayoutMain : MonoBehaviour {

    cChaseRaceView m_view;


	// Use this for initialization
	void Start () {
        // Only creates the view; nothing is driven each frame yet.
        m_view = new cChaseRaceView();
	}
	
	// Update is called once per frame
	void Update () {


	}
}
