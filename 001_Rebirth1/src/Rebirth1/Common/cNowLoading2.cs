/*
 * Shows a loading panel with a horizontal gauge and a done/all counter, kept as one static
 * instance. Open creates the panel and places it in the GUI root, SetProgress and SetProgressText
 * forward to it only while it is open, and Close destroys its objects. The gauge is stretched by
 * moving two mesh vertices and their UVs.
 */
namespace Rebirth1.Common {
public class cNowLoading2 {

	private const string PREFAB_PATH= "Common/NowLoading2/NowLoading2.prefab";

	public const string LINE		= "NowLoading_Line";
	public const string BIKE		= "NowLoading_Bike";
	public const string GAUGE0		= "NowLoading_gauge00";
	public const string GAUGE1		= "NowLoading_gauge01";

	public const int	GAUGE_W		= 247;

	UnityEngine.GameObject		m_obj;
	mbNowLoading2				m_script;

	UnityEngine.GameObject		m_dialog;
	Rebirth1.Sys.cTextObj		m_genText;
	Rebirth1.Sys.cAtlasInfo		m_gaugeInfo;

	public cNowLoading2() {
		m_genText	= getGenText();
		m_dialog	= null;
		// Atlas entry of the full gauge; setGauge scales its texture width and UV width by the
		// rate.
		m_gaugeInfo	= Common.cCommonAtlas.instance.GetInfo( GAUGE1 );

		m_obj	= Rebirth1.Sys.cMisc.CreateObj( PREFAB_PATH );
		m_script	= m_obj.GetComponent<mbNowLoading2>();

		const float		x = 426;
		const float		y = 320;
		const float		z = -100;

		Rebirth1.Sys.cLayout.SetPosition( m_obj.transform, Rebirth1.Sys.eLayout.CENTER,
											x, y, z );
		Rebirth1.Sys.cLayout.SetScale( m_obj.transform );
		Rebirth1.Sys.cGUIRoot.Add( m_obj );

		// The panel starts with a zero-width gauge and a blank counter.
		setGauge( 0.0f );
		setPercent( string.Empty );
	}

	static cNowLoading2 s_inst = null;

	public void Destroy() {
		Rebirth1.Sys.cMisc.DestroyObj( ref m_obj );
		Rebirth1.Sys.cMisc.DestroyObj( ref m_dialog );
	}

	public void setProgress( float done, float all ) {
		// The rate is clamped to 0..1; for example, done 3.2 and all 5 give rate 0.64 and the text
		// "4/ 5", since done rounds up, all is truncated and padded to two characters.
		float	rate	= UnityEngine.Mathf.Clamp01( done / all );
		setGauge( rate );

		int	d	= UnityEngine.Mathf.CeilToInt( done );
		int	a	= (int)(all);
		string	str	= string.Format( "{0}/{1,2}", d, a );
		setPercent( str );
	}

	public void setProgressText( string text ) {
		// Progress text is optional in the prefab; without it the call does nothing.
		if( m_script.m_progressText == null ) {
			return;
		}
		m_genText.ChangeText( m_script.m_progressText, text, Rebirth1.Sys.eOriginIs.CENTER );
	}

	private void setPercent(string str) {
		m_genText.ChangeText( m_script.m_percentText, str, Rebirth1.Sys.eOriginIs.RIGHT_MIDDLE );
	}
	
	private void setGauge( float rate ) {
		UnityEngine.Mesh	mesh	= Rebirth1.Sys.cMisc.GetMesh( m_script.m_gauge );
		if( mesh != null ) {
			// Only vertices 1 and 2 move, to vertex 0's x plus texWid·rate and vertex 0's u plus
			// width·rate, so rate 0 collapses the bar.
			float	w0	= m_gaugeInfo.texWid * rate;
			float	w1	= m_gaugeInfo.width * rate;

			Rebirth1.Sys.cMesh m	= new Rebirth1.Sys.cMesh( mesh );
			float	x	= m.vertices[0].x;
			float	nx	= x + w0;

			float	u	= m.uv[0].x;
			float	nu	= u + w1;

			m.vertices[1].x	= m.vertices[2].x	= nx;
			m.uv[1].x		= m.uv[2].x			= nu;

			m.Update();
		}
	}

	public static void Open() {
		if( s_inst == null ) {
			s_inst	= new cNowLoading2();
		}
	}

	public static void Close() {
		if( s_inst != null ) {
			s_inst.Destroy();
			s_inst	= null;
		}
	}

	public static void SetProgress( float done, float all ) {
		if( s_inst != null ) {
			s_inst.setProgress( done, all );
		}
	}

	public static void SetProgressText( string text ) {
		if( s_inst != null ) {
			s_inst.setProgressText( text );
		}
	}

	/// <summary>
	/// Builds a text generator with default parameters; each panel creates its own.
	/// </summary>
	public static Rebirth1.Sys.cTextObj getGenText() {
		Rebirth1.Sys.cTextObjParam param = new Rebirth1.Sys.cTextObjParam();
	
		Rebirth1.Sys.cTextObj genText = new Rebirth1.Sys.cTextObj(param);
		return genText;
	}
}
}
