/*
 * Holds one persistent model object built from a prefab, whose character and background parts are
 * switched through its mbCommonModel component behind static methods. Setup creates the instance
 * lazily, and Open, Close and Show also create it. Hide, ShowChara, HideChara, IsOpen and IsShow
 * act only when the instance already exists. Open also removes the character and background layers
 * from the main camera's culling mask.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Common{
public class cCommonModel
{
	private const string RES_PATH = "Assets/ABResources/Old/CommonModel/CommonModel.prefab";

	private GameObject			m_obj;
	private bool				m_visibleBG;
	private bool				m_visibleCH;
	private mbCommonModel		m_commonModel;

	/* ---------- -------- */
	public cCommonModel()
	{
		m_obj			= cMisc.CreateObj( RES_PATH );
		// Kept across scene loads, so the object lives until Remove calls destroy.
		GameObject.DontDestroyOnLoad( m_obj );
		m_commonModel	= m_obj.GetComponent<mbCommonModel>();

		setVisible( false );
	}
	
	/* ---------- -------- */
	public bool visibleBG{ get{ return m_visibleBG; } set{ setVisibleBG( value ); } }
	public bool visibleCH{ get{ return m_visibleCH; } set{ setVisibleCH( value ); } }

	/// <summary>
	/// Layer indices of the character and background parts, taken from the mdl_player and mdl_enemy
	/// layers as they stand.
	/// </summary>
	public static int chLayer { get{ return eLayer.mdl_player; } }
	public static int bgLayer { get{ return eLayer.mdl_enemy;  } }

	/* ---------- -------- */
	public void destroy(){
		if( m_obj != null ){
			GameObject.Destroy( m_obj );
			m_obj = null;
		}
	}

	/* ---------- -------- */
	private void open()
	{
		setVisible(true);

		if( Camera.main != null ){
			// One bit per layer: for layers a and b the mask is (1<<a)+(1<<b), and &= ~mask clears
			// just those bits, so the main camera stops drawing both model layers.
			int bitMask = (1 << chLayer) + (1 << bgLayer);
			Camera.main.cullingMask &= ~(bitMask);
		}
	}

	/* ---------- -------- */
	private void close()
	{
		setVisible(false);
	}

	/* ---------- -------- */
	private void setVisible( bool f )
	{
		// Keeps both flags and both parts of the component in step.
		setVisibleBG( f );
		setVisibleCH( f );
	}

	/* ---------- -------- */
	private void setVisibleCH( bool f )
	{
		m_visibleCH = f;
		if( m_commonModel != null ){
			m_commonModel.visibleCH = f;
		}
	}
	
	/* ---------- -------- */
	private void setVisibleBG( bool f )
	{
		m_visibleBG = f;
		if( m_commonModel != null ){
			m_commonModel.visibleBG = f;
		}
	}

	/**
	 * singleton
	 */
	/* ---------- -------- */
	private static cCommonModel s_inst = null;

	public static void Setup()
	{
		if( s_inst == null ){
			s_inst = new cCommonModel();
		}
	}

	/* ---------- -------- */
	public static void Remove()
	{
		if( s_inst!=null ){
			s_inst.destroy();
			s_inst = null;
		}
	}

	/* ---------- -------- */
	public static void Open()
	{
		Setup();
		s_inst.open();
	}

	/* ---------- -------- */
	public static void Close()
	{
		Setup();
		s_inst.close();
	}

	public static void Show(){
        Setup()
        ;
		s_inst.setVisible( true );
	}

	public static void Hide()
	{
		if( s_inst!=null ){
			s_inst.setVisible( false );
		}
	}

	/* ---------- -------- */
	public static void ShowChara()
	{
		if( s_inst!=null ){
			s_inst.visibleCH = true;
		}
	}

	public static void HideChara()
	{
		if( s_inst!=null ){
			s_inst.visibleCH = false;
		}
	}

	/* ---------- -------- */
	public static bool IsOpen()
	{
		// Both queries report the background flag only, so ShowChara and HideChara do not change
		// their result.
		return s_inst==null ? false : s_inst.visibleBG;
	}

	public static bool IsShow()
	{
		return s_inst==null ? false : s_inst.visibleBG;
	}
}

}
