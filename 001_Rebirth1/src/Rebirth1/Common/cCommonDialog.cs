using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	/// <summary>
	/// A text in one of the common windows (eWindowType _01 to _05 are cCommonWindow to
	/// cCommonWindow5). A size of 0 fits the window to the text plus MARGIN on each side.
	/// </summary>
	public class cCommonDialog
	{
		/// <summary>
		/// z step that puts a part just in front of the dialog.
		/// </summary>
		public const	float	BEFORE	= 1f;
		public const	int		MARGIN	= 16;

		private cTextObj	m_textObj;

		private	static	cCommonDialog	s_inst	= null;

		public cCommonDialog( cTextObjParam param )
		{
			m_textObj = new cTextObj( param );
		}

		public GameObject generateObj( string text, int wid, int hei, eOriginIs originIs, eWindowType type )
		{
			GameObject textObj = m_textObj.GenerateObj( text, eOriginIs.CENTER );
			if( textObj == null ){
				return null;
			}
			if( wid == 0 ){ wid = (int)m_textObj.textWid + MARGIN * 2; }
			if( hei == 0 ){ hei = (int)m_textObj.textHei + MARGIN * 2; }
			GameObject window = generateWindow( wid, hei, originIs, type );
			if( window == null ){
				Object.Destroy( textObj );
				return null;
			}
			// The text sits in the middle of the window, wherever the window's origin is.
			float x = cMisc.GetLeft( wid, originIs ) + wid / 2f;
			float y = cMisc.GetTop( hei, originIs ) - hei / 2f;
			textObj.transform.parent = window.transform;
			textObj.transform.localPosition = new Vector3( x, y, -BEFORE );
			return window;
		}

		private static GameObject generateWindow( int wid, int hei, eOriginIs originIs, eWindowType type )
		{
			switch( type ){
			case eWindowType._01:	return cCommonWindow.GenerateObj( wid, hei, originIs );
			case eWindowType._02:	return cCommonWindow2.GenerateObj( wid, hei, originIs );
			case eWindowType._03:	return cCommonWindow3.GenerateObj( wid, hei, originIs );
			case eWindowType._04:	return cCommonWindow4.GenerateObj( wid, hei, originIs );
			case eWindowType._05:	return cCommonWindow5.GenerateObj( wid, hei, originIs );
			}
			return null;
		}

		/**
		 * singleton
		 */
		public static void Setup()
		{
			if( s_inst == null ){
				s_inst = new cCommonDialog( new cTextObjParam() );
			}
		}

		public static void Remove()
		{
			s_inst = null;
		}

		public static GameObject GenerateObj( string text, eOriginIs originIs, eWindowType type )
		{
			if( s_inst == null ){
				return null;
			}
			return s_inst.generateObj( text, 0, 0, originIs, type );
		}
	}
}
