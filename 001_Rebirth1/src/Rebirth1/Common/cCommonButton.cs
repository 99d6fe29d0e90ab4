/*
 * Provides the standard three-part text button through a static instance that Setup creates and
 * Remove drops. The static Generate methods return null until Setup has run; after that they pass
 * the texts, width and tap callback to the base class's generateObjs. The base class is given this
 * class's prefab, its edge and height sizes, a way to find each button's script, and a receiver
 * that forwards presses to that script.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
	/// <summary>
	/// The common text button; taps reach the prefab's script, which calls the dTapCB.
	/// width and height tell the size of the buttons generated last.
	/// </summary>
	public class cCommonButton : cCommonButtonBase
	{
		private const	string PREFAB_PATH = "Assets/ABResources/Old/CommonButton/CommonButton.prefab";
		/// <summary>
		/// Widths of the left, center and right pieces and the button height, all handed to init.
		/// </summary>
		public const	int    LEFT_WID    = 16;
		public const	int    CENTER_WID  = 16;
		public const	int    RIGHT_WID   = 16;
		public const	int    HEIGHT      = 56;

		/// <summary>
		/// Fixed widths; the value is the width.
		/// </summary>
		public enum eSize
		{
			Short_256	= 256,
		}

		private static cCommonButton	s_inst = null;

		public cCommonButton()
		{
			init( null, PREFAB_PATH, LEFT_WID, CENTER_WID, RIGHT_WID, HEIGHT );
		}

		/* ---------- -------- */
		protected override iCommonButtonBase getScript( GameObject obj )
		{
			iCommonButtonBase script = obj.GetComponent<iCommonButtonBase>();
			cDebug.Assert( script != null, "no script" );
			return script;
		}

		protected override dButtonReceiverCB getOnButton()
		{
			return onButton;
		}

		private bool onButton( cButtonInfo info )
		{
			iCommonButtonBase script = info.m_obj.GetComponent<iCommonButtonBase>();
			// An object without the script reports the press as unhandled.
			return script != null && script.onButton( info );
		}

		/**
		 * singleton
		 */
		/* ---------- -------- */
		public static void Setup()
		{
			if( s_inst == null ){
				s_inst = new cCommonButton();
			}
		}

		public static void Remove()
		{
			// Only drops the reference; buttons already generated stay in place, and the Generate
			// methods return null until Setup runs again.
			s_inst = null;
		}

		/// <summary>
		/// Zero before Setup; otherwise the size recorded by the base class.
		/// </summary>
		public static int width		{ get{ return s_inst == null ? 0 : s_inst.m_width; } }
		public static int height	{ get{ return s_inst == null ? 0 : s_inst.m_height; } }

		/* ---------- -------- */
		public static GameObject GenerateObj( string text, int width, dTapCB cb )
		{
			GameObject[] objs = GenerateObjs( new string[]{ text }, width, cb );
			// Null when not set up; otherwise the single button made for the one text.
			return objs == null ? null : objs[0];
		}

		public static GameObject GenerateObj( string text, eSize size, dTapCB cb )
		{
			// The enum value is the width, so Short_256 gives 256.
			return GenerateObj( text, (int)size, cb );
		}

		public static GameObject[] GenerateObjs( string[] text, int width, dTapCB cb )
		{
			if( s_inst == null ){
				return null;
			}
			return s_inst.generateObjs( text, width, cb );
		}

		public static GameObject[] GenerateObjs( eFont font, string[] text, int width, dTapCB cb )
		{
			if( s_inst == null ){
				return null;
			}
			return s_inst.generateObjs( font, text, width, cb );
		}
	}
}
