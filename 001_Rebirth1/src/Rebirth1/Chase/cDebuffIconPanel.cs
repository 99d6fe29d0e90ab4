using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
/// <summary>
/// Player debuff icon with its countdown fan and scrolling name (wraps mbDebuffIconPanel); one
/// prefab per debuff id.
/// </summary>
public class cDebuffIconPanel
{
	private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/DebuffIconPanel/DebuffIconPanel"; //→DebuffIconPanel+ID.

	private GameObject			m_obj;
	private mbDebuffIconPanel	m_script = null;

	public cDebuffIconPanel( int id, float timer, float maxTimer, GameObject camera )
	{
		// The id is zero-padded to two digits, e.g. id 8 loads DebuffIconPanel08.prefab.
		m_obj = cMisc.CreateObj( PREFAB_PATH + string.Format("{0:D2}", id) + ".prefab" );
		m_script = m_obj.GetComponent<mbDebuffIconPanel>();
		cDebug.Assert( m_script != null, "no script" );
		m_script.m_Timer	= timer;
		m_script.m_TimerMax	= maxTimer;
		m_script.m_camera	= camera;

		// 1個目の位置：以降は mbChaseIll が並べ直す
		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, 426, 486, -100 );
		cLayout.SetScale( m_obj.transform );
	}

	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		m_script = null;
	}

	public GameObject obj { get { return m_obj; } }

	public float timer
	{
		get { return ( m_script != null ) ? m_script.m_Timer : 0; }
		set { if ( m_script != null ) m_script.m_Timer = value; }
	}

	public float timerMax
	{
		get { return ( m_script != null ) ? m_script.m_TimerMax : 0; }
		set { if ( m_script != null ) m_script.m_TimerMax = value; }
	}

	/// <summary>
	/// Clips the scrolling name to the icon: the window runs from minX to maxX (viewport units)
	/// around the dialog's place on the GUI camera, with fade-wide soft edges.
	/// </summary>
	public static void SetShaderParam( Material mat, GameObject dialog, GameObject camera, float minX, float maxX, float fade )
	{
		if ( mat == null || dialog == null || camera == null ) return;
		Camera cam = camera.GetComponent<Camera>();
		if ( cam == null ) return;
		Vector3 vp = cam.WorldToViewportPoint( dialog.transform.position );
		mat.SetFloat( "_MinX", vp.x - minX );
		mat.SetFloat( "_MaxX", vp.x + maxX );
		mat.SetFloat( "_Fade", fade );
	}
}

}	///	namespace Rebirth1.Chase
