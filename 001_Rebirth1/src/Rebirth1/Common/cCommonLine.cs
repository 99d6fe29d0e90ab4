/*
 * Builds horizontal rules from flat color planes through a static instance that Setup creates;
 * GenerateObj returns null before Setup or after Remove.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	/// <summary>
	/// A horizontal rule of the given width: one thin plane for eLineKind.ONE, two for TWO.
	/// </summary>
	public class cCommonLine
	{
		public const	float	THICK	= 2f;
		public const	float	GAP		= 4f;

		private	static	cCommonLine	s_inst	= null;

		public GameObject generateObj( eLineKind kind, float wid, eOriginIs originIs )
		{
			GameObject obj = new GameObject( "CommonLine" );
			// Any kind other than TWO draws a single line.
			int num = ( kind == eLineKind.TWO ) ? 2 : 1;
			for( int i=0; i<num; i++ ){
				GameObject line = cObjUtil.GenerateColorPlane( wid, THICK, originIs );
				line.transform.parent = obj.transform;
				// Each further line sits THICK plus GAP lower, so the second one is at y -6.
				line.transform.localPosition = new Vector3( 0, -( THICK + GAP ) * i, 0 );
			}
			return obj;
		}

		/**
		 * singleton
		 */
		public static void Setup()
		{
			if( s_inst == null ){
				s_inst = new cCommonLine();
			}
		}

		public static void Remove()
		{
			s_inst = null;
		}

		public static GameObject GenerateObj( eLineKind kind, int wid, eOriginIs originIs )
		{
			if( s_inst == null ){
				return null;
			}
			return s_inst.generateObj( kind, wid, originIs );
		}
	}
}
