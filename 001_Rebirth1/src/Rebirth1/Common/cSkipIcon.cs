/*
 * Builds a tappable skip button from an atlas sprite, then places and scales it with the layout
 * helpers. The tap callback only sets a flag, so callers poll isClicked once per frame. isClicked
 * plays the icon's sound and clears the flag. Destroy unregisters the object from the button
 * receiver before destroying it.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
public class cSkipIcon {
    private const string MATERIAL_PATH = "ic_skip";
    public const int WID = 124;
    public const int HEI = 64;
    
    public GameObject	m_GameObject;
	private bool		m_Tapped = false;
	
	private mbSkipIcon	m_script;

	public cSkipIcon(eLayout layout, Vector3 pos2d) {
		
		m_GameObject = cChaseDuelAtlas.instance.GenerateObj(MATERIAL_PATH, eOriginIs.CENTER, WID, HEI, false);
		
		m_script = m_GameObject.AddComponent< mbSkipIcon >();
		
		cLayout.SetPosition(m_GameObject.transform, layout, pos2d.x, pos2d.y, pos2d.z);
		cLayout.SetScale(m_GameObject.transform);
		
		m_script.Setup();
		cButtonReceiver.Regist(m_GameObject, tapped);
    }

	private bool tapped(cButtonInfo info) {
		m_Tapped = true;
		return(true);
	}

	public bool isClicked() {
		if( !m_Tapped ) { return(false); }
		
        cSe.PlayOneShot(m_script.m_Se);
        // Clearing the flag here reports each tap only once, even if isClicked is called again
        // before the next tap.
        m_Tapped = false;
        
        return(true);
	}

    public void Destroy() {
        if (m_GameObject != null) {
            cButtonReceiver.Release(m_GameObject);
        }
        Rebirth1.Custom.Utility.destroy(ref m_GameObject);
    }
	
    public bool visible {
		get { if(m_GameObject!=null) { return(m_GameObject.activeSelf); } return(false); }
		set { if(m_GameObject!=null) { m_GameObject.SetActive(value); } }
    }
}
}
