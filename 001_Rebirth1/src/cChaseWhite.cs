/*
 * Full-screen color overlay. Start builds a white texture and a screen-sized child object from it.
 * Each Update then shows that object tinted with the color set by fadeSet, or hides it while alpha
 * is zero.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cChaseWhite : MonoBehaviour
{
	private const string OBJ_NAME = "WhiteFade";
	private Texture2D m_tex;
	public Color m_FadeColor = new Color(1, 1, 1, 1);
	public int m_Size = 2;
    private Color m_color;
    public float m_Z;

    private GameObject m_obj;
		
	void Start () {
        // Sides are kept at least 2 pixels, and every pixel is white, so the material color alone
        // sets the tint.
        if (m_Size < 2) m_Size = 2;
        m_tex = new Texture2D(m_Size, m_Size);
        for (int y = 0; y < m_Size; y++)
        {
            for (int x = 0; x < m_Size; x++)
            {
                m_tex.SetPixel(x, y, Color.white);
            }
        }
        m_tex.Apply();

        m_color = Color.white;
        m_color.a = 0f;
        float w = Screen.width;
        float h = Screen.height;
        m_obj = cTexObj.Generate(m_tex, w, h, Color.white, eOriginIs.CENTER);
        m_obj.name = OBJ_NAME;
        m_obj.transform.position = new Vector3(0f, 0f, m_Z);
        m_obj.transform.parent = transform;
    }
	
	void Update () {
        // An alpha of zero or below disables the renderer rather than drawing a transparent
        // overlay.
        if (m_color.a > 0f)
        {
            m_obj.renderer.enabled = true;
            m_obj.renderer.material.color = m_color;
        }
        else
        {
            m_obj.renderer.enabled = false;
        }
	}

	public void fadeSet(Color color, float alpha){
		m_color = color;
		m_color.a = alpha;
	}
}
