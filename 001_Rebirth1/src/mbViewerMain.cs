/*
 * Hosts a cPrefabViewer, creating it in Awake, updating it each frame and drawing it in OnGUI.
 * While the viewer's Disp is true, an Exit button bottom-left loads the 00Entry scene.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

public class mbViewerMain : MonoBehaviour
{
	private cPrefabViewer m_PrefabViewer;

	void Awake()
	{
		m_PrefabViewer = new cPrefabViewer();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    m_PrefabViewer.update();
	}

    void OnGUI()
    {
        cLayout.GUILayoutLeft();
        {//default
            if (m_PrefabViewer.Disp)
            {
                int w = 128;
                int h = 128;

                int x = 4;
                // 640 - 128 - 4 places the 128 px button 4 px above a 640 px bottom edge.
                int y = 640 - h - 4;

                GUIStyle normalButtonStyle = new GUIStyle(GUI.skin.button);
                if (GUI.Button(new Rect(x, y, w, h), "Exit", normalButtonStyle))
                {
                    Application.LoadLevel("00Entry");
                }
            }
        }

	    m_PrefabViewer.draw();
    }
}
