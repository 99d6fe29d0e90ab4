/*
 * Builds a horizontal strip of tab buttons on cCommonButtonBase, keeping one tab selected and
 * reporting the chosen index through a dOnTap callback. make generates one object per label with a
 * no-op per-button callback and collects each tab's mbCommonTab. Taps arrive through onButton
 * instead, which is handed to the base through getOnButton. Static methods wrap a single instance:
 * only Setup creates it, and Make, SetPosition, Destory and Select do nothing without it.
 */
using UnityEngine;
using System;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
	public class cCommonTab : cCommonButtonBase {
		/**
		 * const values
		 */
		private const	string PREFAB_PATH = "Assets/ABResources/Old/CommonTab/CommonTab.prefab";
		/// <summary>
		/// Widths of the left, centre and right pieces and the tab height, passed to the base init.
		/// </summary>
		public const	int    LEFT_WID    = 8;
		public const	int    CENTER_WID  = 8;
		public const	int    RIGHT_WID   = 8;
		public const	int    HEIGHT      = 50;

		/**
		 * member variables
		 */

		public delegate void dOnTap( int idx );
		private dOnTap			m_onTap;

		private GameObject[]	m_objs		= null;
		private mbCommonTab[]	m_scripts	= null;

		/**
		 * singleton
		 */
		private static cCommonTab	s_inst = null;

		/**
		 * constructor
		 */
		public cCommonTab()
		{
			init( null );
		}

		public cCommonTab( cTextObjParam param )
		{
			init( param );
		}

		/* ---------- -------- */
		public void make( string[] text, dOnTap onTap )
		{
			m_onTap	= onTap;

			// Width 0 and the empty dummy callback; selection is driven by onButton instead.
			m_objs	= generateObjs( text, 0, dummy );
			setScripts();
		}

		public void make( eFont font, string[] text, dOnTap onTap )
		{
			m_onTap	= onTap;

			m_objs	= generateObjs( font, text, 0, dummy );
			setScripts();
		}

		/* ---------- -------- */
		public void destroy()
		{
			if( m_objs != null ){
				for( int i=0; i<m_objs.Length; i++ ){
					GameObject.Destroy( m_objs[i] );
				}
				m_objs    = null;
				m_scripts = null;
			}
		}

		/* ---------- -------- */
		public void setPosition( eLayout layout, Vector3 center )
		{
			if( m_objs != null ){
				ArrangeHorizontal( m_objs, layout, center, m_width );
			}
		}

		/// <summary>
		/// Needs make to have run. Marks only the tab at idx as selected, then calls the handler,
		/// so selecting from code fires it just like a tap. An idx outside the range deselects
		/// every tab.
		/// </summary>
		public void select( int idx )
		{
			for( int i=0; i<m_objs.Length; i++ ){
				m_scripts[i].select( i==idx );
			}
			m_onTap( idx );
		}

		/* ---------- -------- */
		private void dummy( GameObject obj )
		{}

		private bool onButton( cButtonInfo info )
		{
			// Taps are refused with false while the screen is fading.
			if( cScreen.IsFade() == true ){
				return false;
			}
			
			switch( info.m_stat ){
			case eButtonStat.TAP:
			{
				// Maps the tapped object to its tab index; an object that is not found gives -1
				// and is ignored.
				int idx = Array.IndexOf( m_objs, info.m_obj );
				if( idx >= 0 ){
					select( idx );
				}
				break;
			}
			case eButtonStat.TOUCH:   break;
			case eButtonStat.RELEASE: break;
			}
			return true;
		}

		/* ---------- -------- */
		private void init( cTextObjParam param )
		{
			// Base setup with the tab prefab and piece sizes; both arrays stay null until make.
			init( param, PREFAB_PATH, LEFT_WID, CENTER_WID, RIGHT_WID, HEIGHT );
			m_objs    = null;
			m_scripts = null;
		}

		/* ---------- -------- */
		private void setScripts()
		{
			// m_scripts parallels m_objs index by index, which select relies on.
			int num = m_objs.Length;
			m_scripts = new mbCommonTab[ num ];
			for( int i=0; i<num; i++ ){
				m_scripts[i] = m_objs[i].GetComponent<mbCommonTab>();
			}
		}
		
		/* ---------- -------- */
		protected override iCommonButtonBase getScript( GameObject obj )
		{
			mbCommonTab script = obj.GetComponent<mbCommonTab>();
			cDebug.Assert( script != null, "no script" );
			return script;
		}
		
		/* ---------- -------- */
		protected override dButtonReceiverCB getOnButton()
		{
			return onButton;
		}

		/**
		 * singleton
		 */
		/* ---------- -------- */
		public static void Setup()
		{
			if( s_inst == null ){
				s_inst = new cCommonTab();
			}
		}

		/* ---------- -------- */
		public static void Remove()
		{
			// Clears the reference without destroying the tab objects, which is Destory's job.
			s_inst = null;
		}

		/* ---------- -------- */
		public static void Make( string[] text, dOnTap onTap )
		{
			if( s_inst != null ){
				s_inst.make( text, onTap );
			}
		}

		public static void Make( eFont font, string[] text, dOnTap onTap )
		{
			if( s_inst != null ){
				s_inst.make( font, text, onTap );
			}
		}

		public static void SetPosition( eLayout layout, Vector3 center )
		{
			if( s_inst != null ){
				s_inst.setPosition( layout, center );
			}
		}

		/* ---------- -------- */
		public static void Destory()
		{
			if( s_inst != null ){
				s_inst.destroy();
			}
		}

		/* ---------- -------- */
		public static void Select( int idx )
		{
			if( s_inst != null ){
				s_inst.select( idx );
			}
		}
	}

}
