/*
 * Shows the player status panel, with name, level, crystal, stamina, gil and a stamina gauge, all
 * read from cUserData. It extends cPanelBase with the ten rectangles in s_rectSpec and the status
 * texture size, and uses the base mesh helpers to shorten the gauge. The constructor builds the
 * text generators, instantiates the prefab, fills it through reflesh and hides it, and Reflesh
 * refills it later. close hides the panel only after its animation stops, and only if it was not
 * reopened meanwhile. Static methods wrap one instance: Setup, Open and Show create it, while
 * Close, Hide and Reflesh act only if it exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1_Debug;

namespace Rebirth1.Common{

public class cUserStatus : cPanelBase
{
	/**
	 * const value
	 */
	/* ---------- -------- */
	private const string RES_PATH = "Assets/ABResources/Old/UserStatus/UserStatus.prefab";
	public const eOriginIs NAME_ORIGIN_IS	= eOriginIs.CENTER;
	public const eOriginIs NUM_ORIGIN_IS	= eOriginIs.LEFT_TOP;
	public const int NAME_W = 280;
	public const int NAME_H = 29;

	public const string TEX_PATH = "Assets/ABResources/Home/player_st.tga";
	public const int TEX_WID = 540;
	public const int TEX_HEI = 88;

	/// <summary>
	/// N_U equals TEX_HEI, so the ten 16 by 24 cells sit side by side at v 64, starting at u 88 and
	/// ending with the last cell at u 232.
	/// </summary>
	public const int N_U = TEX_HEI;
	public const int N_V = 64;
	public const int N_W = 16;
	public const int N_W2 = 16;
	public const int N_H = 24;
	public const int GAUGE_W = 166;
	
	/* ---------- -------- */
	private enum eRect{
		N0,  N1,  N2,  N3,  N4,
		N5,  N6,  N7,  N8,  N9,
	};

	/// <summary>
	/// Indexed by eRect, so entry i is the cell at u = 88 + 16 * i.
	/// </summary>
	private static cRectSpec[] s_rectSpec =
	{
		new cRectSpec(N_U+N_W*0, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*1, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*2, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*3, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*4, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*5, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*6, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*7, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*8, N_V, N_W, N_H),
		new cRectSpec(N_U+N_W*9, N_V, N_W, N_H),
	};

	private static short[] s_numTbl =
	{
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
	};


	/* ---------- -------- */
	private GameObject m_obj = null;
	private mbUserStatus m_script = null;

	/// <summary>
	/// Text generator for the name and string generator for the numbers, both written through by
	/// reflesh.
	/// </summary>
	private cTextObj m_genText;
	private cCommonString	m_genStr;

	private bool	m_isOpen	= false;
	private bool	m_visible	= false;
	
	/* ---------- -------- */
	private static cUserStatus s_inst = null;

	/**
	 * constructor
	 */
	/* ---------- -------- */
	public cUserStatus() : base( s_rectSpec, null, TEX_WID, TEX_HEI )
	{
		m_isOpen	= false;

		// instance
		m_genStr  = GetGenStr();
		// Both generators exist before the prefab is loaded because reflesh, called below, uses
		// them.
		m_genText = GetGenText();

		// init process
		GameObject resource = cResources.Load( RES_PATH ) as GameObject;
		cDebug.Assert( resource != null, "missing resource" );
		m_obj = GameObject.Instantiate( resource ) as GameObject;
		cDebug.Assert( m_obj != null, "Instantiate failed" );
		m_script = m_obj.GetComponent<mbUserStatus>();
		cDebug.Assert( m_script != null, "no script" );
		cGUIRoot.AddResident( m_obj );

		// Fills every field from cUserData before the panel is positioned and hidden.
		reflesh();

		// set position
		float x = 426;
		float y = 320;
		float p = -200;
		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, x, y, p );
		
		// set scale
		cLayout.SetScale(m_obj.transform);

		setVisible( false );
	}
	

	/* ---------- -------- */
	public bool visible{ get{ return m_visible; } set{ setVisible( value ); } }

	/* ---------- -------- */
	private void reflesh()
	{
		cUserData user = cUserData.instance;
		m_genText.ChangeText( m_script.m_name, user.name, eOriginIs.CENTER );
		setLevel( user.level );
		setCrystal( user.crystal );
		setStamina( user.stamina );
		setGil( user.gil );

		// Stamina as a fraction of its maximum: 30 of 60 gives 0.5.
		float rate = (float)user.stamina/(float)user.staminaMax;
		setGauge( rate );
	}

	/* ---------- -------- */
	private void destroy()
	{
		if( m_obj != null ){
			GameObject.Destroy( m_obj );
			m_obj  = null;
			m_script = null;
		}
	}

	/* ---------- -------- */
	public void open()
	{
		setVisible( true );

		if( m_isOpen == false ){
			m_isOpen = true;
			playAnim( "UserStatusOpen" );
		}
	}

	/* ---------- -------- */
	public void close()
	{
		if( m_isOpen == true ){
			m_isOpen = false;
			playAnim( "UserStatusClose" );

			mbGameManager.instance.StartCoroutine( closeSeq() );
		}
	}
	
	/* ---------- -------- */
	private IEnumerator closeSeq()
	{
		for(;;){
			if( m_obj                      == null  ){break;}
			if( m_obj.animation            == null  ){break;}
			if( m_obj.animation.isPlaying  == false ){break;}

			yield return 0;
		}

		// Stays visible if open ran again during the close animation.
		if( m_isOpen == false ){
			setVisible( false );
		}
	}
	
	/* ---------- -------- */
	private void playAnim( string name )
	{
		if( m_obj!=null && m_obj.animation!=null ){
			m_obj.animation.Play( name );
		}
	}

	/* ---------- -------- */
	private void setVisible( bool f )
	{
		m_visible		= f;
		if( m_obj != null ){
			m_obj.SetActive( f );
		}
	}

	/* ---------- -------- */
	private void setGauge( float rate )
	{
		rate = Mathf.Clamp( rate, 0, 1.0f ); // 0.0~1.0
		Mesh mesh = getMesh(m_script.m_gauge);
		if( mesh != null ){
			// Shortens the bar to GAUGE_W times the rate. At 0.5, vertices 1 and 3 sit 83 units
			// right of vertex 0, and their u coordinates move by 83 divided by m_texWid, so the
			// texture is cropped rather than squeezed.
			float subX = GAUGE_W * rate;
			Vector3[] vertices = mesh.vertices;
			Vector2[] uv       = mesh.uv;
			int   [] triangles = mesh.triangles;
			Color [] colors    = mesh.colors;

			vertices[1].x  = vertices[0].x    + subX;
			vertices[3].x  = vertices[0].x    + subX;
			uv[1].x        = uv[0].x          + subX/m_texWid;
			uv[3].x        = uv[0].x          + subX/m_texWid;

			// Unity returns copies of the mesh arrays, so the edits take effect only when they are
			// written back here.
			updateMesh( mesh, vertices, uv, triangles, colors );
		}
	}

	/* ---------- -------- */
	private void setGil( long gil ){
		if( m_script != null ){
			// Clamped to 0 through 99,999,999,999,999 and formatted as plain digits, so 1234 gives
			// "1234".
			gil		 = Math.Min( Math.Max( gil, 0L ), 99999999999999L );
			string s = String.Format( "{0:D}", gil );
			setNum( m_script.m_gil, s );
		}
	}

	/* ---------- -------- */
	private void setLevel( int level ){
		if( m_script != null ){
			// Level is clamped to 1..999, while crystal and stamina below use 0..999.
			level	 = Math.Min( Math.Max( level, 1 ), 999 );
			string s = String.Format( "{0:D000}", level );
			setNum( m_script.m_level, s );
		}
	}

	/* ---------- -------- */
	private void setCrystal( int crystal ){
		if( m_script != null ){
			crystal	 = Math.Min( Math.Max( crystal, 0 ), 999 );
			string s = String.Format( "{0:D000}", crystal );
			setNum( m_script.m_crystal, s );
		}
	}

	/* ---------- -------- */
	private void setStamina( int stamina ){
		if( m_script != null ){
			stamina	 = Math.Min( Math.Max( stamina, 0 ), 999 );
			string s = String.Format( "{0:D000}", stamina );
			setNum( m_script.m_stamina, s );
		}
	}

	/* ---------- -------- */
	private void setNum( GameObject obj, string str )
	{
		// Number objects are rewritten anchored at their left-top, using the attributes read in
		// GetGenStr.
		if( m_obj != null ){
			m_genStr.changeObj( obj, str, eOriginIs.LEFT_TOP );
		}
	}

	/**
	 * singleton
	 */
	/* ---------- -------- */
	public static void Setup()
	{
		if( s_inst == null ){
			s_inst = new cUserStatus();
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
		// Unlike Open, Close does not create the instance.
		if( s_inst != null ){
			s_inst.close();
		}
	}

	/* ---------- -------- */
	public static void Show()
	{
		Setup();
		s_inst.visible = true;
	}

	/* ---------- -------- */
	public static void Hide()
	{
		if( s_inst !=  null ){
			s_inst.visible = false;
		}
	}

	/* ---------- -------- */
	public static void Reflesh()
	{
		if( s_inst != null ){
			s_inst.reflesh();
		}
	}

	/**
	 * static function
	 */
	/* ---------- -------- */
	public static cCommonString GetGenStr()
	{
		cCommonString genStr = new cCommonString( eFont.NRODIN1 );
		genStr.readAttr( "f20" );
		return genStr;
	}

	/* ---------- -------- */
	public static cTextObj GetGenText()
	{
		// 25-point text centred in a 280 by 29 box, matching the centre origin used for the name
		// field in reflesh.
		cTextObjParam tp
		    = new cTextObjParam
		      {
		           fontSize      = 25
			      ,wid           = NAME_W
			      ,hei           = NAME_H
			      ,align         = BitmapFont.Renderer.Align.CENTER
			      ,verticalAlign = BitmapFont.Renderer.VerticalAlign.MIDDLE
		      }
		;
		cTextObj text     = new cTextObj( tp );
		             
		return text;
	}

}

}
