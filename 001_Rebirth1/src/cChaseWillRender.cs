/*
 * Tracks whether the object was recently rendered by either of two named cameras. Each such render
 * resets m_Visible to 2, and Update counts it down once per frame.
 */
using UnityEngine;

public class cChaseWillRender : MonoBehaviour
{
	private const int VISIBLE_COUNT = 2;
	public int m_Visible;

    public bool m_xEnabled = true;

	void Start () {
		m_Visible = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_Visible > 0)
        {
            m_Visible--;
        }
	}

    private void OnWillRenderObject()
    {
        if (Camera.current.name == "Main Camera" ||
            Camera.current.name == "Restart Camera")
        {
            if (m_xEnabled)
            {
                m_Visible = VISIBLE_COUNT;
            }
        }
    }
}
