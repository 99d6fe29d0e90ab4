/*
 * Builds a set of common buttons from menu strings and reports each tap as the tapped button's
 * index. The buttons call back into callback, which finds the tapped object's position in m_objs
 * before invoking the caller's handler. The arrange methods lay the buttons out in a row or a
 * column.
 */
using UnityEngine;
using System;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonSelect{
		/* ---------- -------- */
		private GameObject[]	m_objs;
		private int				m_width;
		private Action<int>		m_onTap;

		/* ---------- -------- */
		public cCommonSelect( string[] menu, int width, Action<int> onTap )
		{
			m_objs   = cCommonButton.GenerateObjs( menu, width, callback );
			// Read after GenerateObjs, from cCommonButton's static width.
			m_width  = cCommonButton.width;
			m_onTap  = onTap;
		}

		/* ---------- -------- */
		public cCommonSelect( eFont font, string[] menu, int width, Action<int> onTap )
		{
			m_objs   = cCommonButton.GenerateObjs( font, menu, width, callback );
			m_width  = cCommonButton.width;
			m_onTap  = onTap;
		}

		/* ---------- -------- */
		public void destroy()
		{
			if( m_objs!=null ){
				for( int i=0; i<m_objs.Length; i++ ){
					GameObject.Destroy( m_objs[i] );
				}
				m_objs = null;
			}
		}

		/* ---------- -------- */
		public void setVisible( bool f )
		{
			if( m_objs!=null ){
				for( int i=0; i<m_objs.Length; i++ ){
					m_objs[i].SetActive(f);
				}
			}
		}
		
		/* ---------- -------- */
		public void arrangeHorizontal(
			eLayout		layout,
			Vector3		center,
			int			space	= 0
		){
			if( m_objs == null ){ return; }
			// Step passed to ArrangeHorizontal: with a button width of 200 and space 10, buttons
			// are placed 210 apart.
			int width = m_width + space;
			
			cCommonButtonBase.ArrangeHorizontal( m_objs, layout, center, width );
		}
		
		/* ---------- -------- */
		public void arrangeVertical(
			eLayout		layout,
			Vector3		center,
			int			space	= 0
		){
			if( m_objs == null ){ return; }
			// Height is read from cCommonButton at call time rather than stored.
			int height = cCommonButton.height + space;
			
			cCommonButtonBase.ArrangeVertical( m_objs, layout, center, height );
		}
		
		/* ---------- -------- */
		private void callback( GameObject obj )
		{
			// After destroy m_objs is null and late taps are ignored; a tapped object that is not
			// in the array is only logged.
			if( m_objs == null ){ return; }
			for( int i=0; i<m_objs.Length; i++ ){
				if( m_objs[i] == obj ){
					m_onTap( i );
					return;
		        }
			}

			Logger.error( "not find obj:" + obj.name );
		}

		public GameObject[] objs{ get { return m_objs; } }
	}

}
