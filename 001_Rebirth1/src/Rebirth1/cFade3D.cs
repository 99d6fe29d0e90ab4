/*
 * Draws the fade colour on a screen-sized textured quad in the scene instead of through OnGUI. The
 * quad is created only when a fade first needs it, or when obj is read. Update runs the base alpha
 * step only while a fade is active, then shows or hides the quad by the resulting state. The pause
 * variant times fades with real time.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cFade3D : cFadeBase
{
	const string OBJ_NAME = "Fade3D";

	GameObject	m_obj;
	float		m_z;
	
	public cFade3D()
	 : this( 0 )
	{}

	public cFade3D( float z )
	{
		m_obj = null;
		m_z   = z;
	}

	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
	}

	public void DontDestroyOnLoad()
	{
		if( m_obj != null )
		{
			GameObject.DontDestroyOnLoad( m_obj );
		}
	}
	
	public void SetChildOf( GameObject parent )
	{
		if( (m_obj != null) && (parent != null) )
		{
			m_obj.transform.parent = parent.transform;
		}
	}
	
	public void Update()
	{
		if( m_stat != eStat.NONE )
		{
			base.Update();
			if( m_obj == null )
			{
				makeObj();
			}
			if( m_stat != eStat.NONE )
			{
				// Reading renderer.material gives the object its own material instance, so the
				// colour change stays on this quad.
				m_obj.renderer.enabled = true;
				m_obj.renderer.material.color = m_color;
			}
			else
			{
				m_obj.renderer.enabled = false;
			}
		}
		else if( (m_obj != null) && m_obj.renderer.enabled )
		{
			m_obj.renderer.enabled = false;
		}
	}

	public void makeObj()
	{
		float width  = Screen.width;
		float height = Screen.height;

		// Sized to the screen in pixels and centred on the origin, to match a camera with one unit
		// per pixel.
		m_obj = cTexObj.Generate( m_tex, width, height, Color.white, eOriginIs.CENTER );
		m_obj.name = OBJ_NAME;
		m_obj.transform.position = new Vector3( 0,0,m_z );
	}

	/// <summary>
	/// Creates the quad hidden so callers can parent or position it before any fade.
	/// </summary>
	public GameObject obj
	{
		get
		{
			if( m_obj == null )
			{
				makeObj();
				m_obj.renderer.enabled = false;
			}
			return m_obj;
		}
	}
}


public class cFade3DForPause : cFade3D
{
	public	cFade3DForPause( float z )
	: base( z )
	{}

	/// <summary>
	/// Time.realtimeSinceStartup keeps advancing when Time.timeScale is 0, so this fade still
	/// progresses during a pause.
	/// </summary>
	protected override float GetTime()
	{
        return Time.realtimeSinceStartup;
	}
}

}	// namespace Sys
}	// namespace Rebirth1
