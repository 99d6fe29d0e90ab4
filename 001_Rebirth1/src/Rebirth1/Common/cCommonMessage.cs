/*
 * Shows one shared on-screen message panel built from a prefab, reached through static methods
 * that create the single instance on first use. The constructor instantiates the prefab, swaps its
 * "Text" child for a generated text object, places and scales the panel, registers it as a GUI
 * resident and hides it. open and close play the open and close animations and track m_isOpen.
 * close hides the panel only after its animation has stopped, through a coroutine run on the game
 * manager. Show and Hide toggle the panel directly, without animation and without changing
 * m_isOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1_Debug;

namespace Rebirth1.Common{

public class cCommonMessage
{
	/**
	 * member variables
	 */
	/* ---------- -------- */
	
	private const string RES_PATH = "Assets/ABResources/Old/CommonMessage/CommonMessage.prefab";
	private const eOriginIs ORIGIN_IS = eOriginIs.LEFT_MIDDLE;
	/// <summary>
	/// Instantiated panel, set to null by destroy, so playAnim, setVisible and closeSeq each check
	/// it before use.
	/// </summary>
	private GameObject m_obj = null;
	private cTextObj m_textObj;
	private bool m_visible	= false;
	/// <summary>
	/// True between open and close and kept apart from m_visible, so the close coroutine can tell
	/// whether the panel was reopened while the close animation played.
	/// </summary>
	private bool m_isOpen	= false;
	private string	m_message = "(CommonMessage)";
	
	/**
	 * constructor
	 */
	/* ---------- -------- */
	public cCommonMessage()
	{
		m_isOpen	= false;
		m_message	= "(CommonMessage)";

		// init process
		GameObject resource = cResources.Load( RES_PATH ) as GameObject;
		cDebug.Assert( resource!=null, "missing resource" );
		Vector3 position		= Vector3.zero;
		Quaternion rotation		= Quaternion.identity;
		// Instantiated at the world origin; the real placement is applied further down by
		// cLayout.SetPosition.
		m_obj	= GameObject.Instantiate( resource, position, rotation ) as GameObject;
		cDebug.Assert( m_obj!=null, "Instantiate failed" );

		// exchange text
		exchangeText();

		// set position
		float x = 426;
		float y = 320;
		float p = -200;
		// Places the panel at (426, 320) in the centre layout, with depth -200.
		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, x, y, p );

		// set scale
		cLayout.SetScale( m_obj.transform );

		cGUIRoot.AddResident( m_obj );
		setVisible( false );
	}

	/* ---------- -------- */
	private void exchangeText()
	{
		// Builds a text object from default parameters and puts it where the prefab's "Text" child
		// was, taking that child's parent and local position, then destroys the child. m_textObj
		// must be set here before setMessage can change the text.
		m_textObj = new cTextObj( new cTextObjParam() );
		GameObject text = m_textObj.GenerateObj( m_message, eOriginIs.LEFT_MIDDLE );

		GameObject child	= cMisc.FindGameObjectIn( m_obj, "Text" );
		Transform  parent	= child.transform.parent;
		Vector3    position = child.transform.localPosition;
		GameObject.Destroy( child );

		text.transform.parent			= parent;
		text.transform.localPosition	= position;
	}

	/* ---------- -------- */
	public bool visible{ get{ return m_visible; } set{ setVisible( value ); } }
	public string message{ get{ return m_message; } set{ setMessage( value ); } }

	/* ---------- -------- */
	private void destroy()
	{
		if( m_obj != null ){
			GameObject.Destroy( m_obj );
			m_obj = null;
		}
	}

	/* ---------- -------- */
	public void setMessage( string message )
	{
		m_message = message;
		// Updates both the field and the displayed text, and relies on m_textObj having been
		// created by the constructor.
		m_textObj.ChangeText( message, eOriginIs.LEFT_MIDDLE );
	}

	/* ---------- -------- */
	public void open()
	{
		setVisible( true );

		// The open animation plays only on the closed-to-open transition, so a second open call
		// does not restart it.
		if( m_isOpen == false ){
			m_isOpen = true;
			playAnim( "CommonMessageOpen" );
		}
	}

	/* ---------- -------- */
	public void close()
	{
		if( m_isOpen == true ){
			m_isOpen = false;
			playAnim( "CommonMessageClose" );

			// cCommonMessage is not a MonoBehaviour, so the coroutine is hosted by the game
			// manager.
			mbGameManager.instance.StartCoroutine( closeSeq() );
		}
	}
	
	/* ---------- -------- */
	private IEnumerator closeSeq()
	{
		// Waits one frame at a time until the animation stops, or until the panel or its Animation
		// component is gone.
		for(;;){
			if( m_obj                      == null  ){break;}
			if( m_obj.animation            == null  ){break;}
			if( m_obj.animation.isPlaying  == false ){break;}

			yield return 0;
		}

		// If open ran while the close animation played, m_isOpen is true again and the panel stays
		// visible.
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

	/**
	 * singleton
	 */
	/* ---------- -------- */
	private static cCommonMessage s_inst = null;

	/* ---------- -------- */
	public static void Setup()
	{
		if( s_inst == null ){
			s_inst = new cCommonMessage();
		}
	}

	/* ---------- -------- */
	public static void Remove()
	{
		if( s_inst != null ){
			s_inst.destroy();
			s_inst = null;
		}
	}

	/* ---------- -------- */
	public static void Open()
	{
		// Every static entry point here calls Setup first, so the shared instance is created on
		// demand before it is used.
		Setup();
		s_inst.open();
	}

	/* ---------- -------- */
	public static void Close()
	{
		Setup();
		s_inst.close();
	}

	public static void Show()
	{
		Setup();
		s_inst.visible = true;
	}

	/// <summary>
	/// Shows the panel and replaces its text, without playing the open animation.
	/// </summary>
	public static void Show( string message )
	{
		Setup();
		s_inst.visible = true;
		s_inst.message = message;
	}

	public static void Hide()
	{
		Setup();
		s_inst.visible = false;
	}

	public static void SetMessage( string message )
	{
		Setup();
		s_inst.message = message;
	}
}

}
