using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
	/// <summary>
	/// Base of the prefab buttons (cCommonButton, cCommonTab): each button is the prefab with its
	/// left, centre and right parts stretched to one width and a text on top, registered with
	/// cButtonReceiver. The prefab's script (iCommonButtonBase) gets the tap callback.
	/// </summary>
	public abstract class cCommonButtonBase
	{
		public delegate void dTapCB( GameObject obj );

		protected GameObject	m_prefab	= null;
		protected cTextObj		m_textObj	= null;
		protected int			m_leftW;
		protected int			m_centerW;
		protected int			m_rightW;
		protected int			m_height;
		protected int			m_width;

		/* ---------- -------- */
		protected void init( cTextObjParam param, string prefabPath, int leftW, int centerW, int rightW, int height )
		{
			m_prefab	= cResources.Load( prefabPath ) as GameObject;
			cDebug.Assert( m_prefab != null, "no prefab" );
			m_textObj	= new cTextObj( param != null ? param : new cTextObjParam() );
			m_leftW		= leftW;
			m_centerW	= centerW;
			m_rightW	= rightW;
			m_height	= height;
			m_width		= leftW + centerW + rightW;
		}

		/// <summary>
		/// One button per text, all as wide as the widest text needs, or width if that is larger.
		/// </summary>
		protected GameObject[] generateObjs( string[] text, int width, dTapCB cb )
		{
			GameObject[] texts = new GameObject[ text.Length ];
			for( int i=0; i<text.Length; i++ ){
				texts[i] = m_textObj.GenerateObj( text[i], eOriginIs.CENTER );
				width = Mathf.Max( width, (int)m_textObj.textWid + m_leftW + m_rightW );
			}
			return generateObjs( texts, width, cb );
		}

		protected GameObject[] generateObjs( eFont font, string[] text, int width, dTapCB cb )
		{
			GameObject[] texts = new GameObject[ text.Length ];
			for( int i=0; i<text.Length; i++ ){
				texts[i] = cCommonString.GenerateObj( font, text[i], eOriginIs.CENTER );
				width = Mathf.Max( width, (int)cButtonReceiver.GetBounds( texts[i] ).size.x + m_leftW + m_rightW );
			}
			return generateObjs( texts, width, cb );
		}

		private GameObject[] generateObjs( GameObject[] texts, int width, dTapCB cb )
		{
			m_width = width;
			GameObject[] objs = new GameObject[ texts.Length ];
			for( int i=0; i<texts.Length; i++ ){
				GameObject obj = (GameObject)Object.Instantiate( m_prefab );
				iCommonButtonBase script = getScript( obj );
				stretch( script.getNormalParts() );
				stretch( script.getTouchParts() );
				texts[i].transform.parent = obj.transform;
				texts[i].transform.localPosition = new Vector3( 0, 0, -1 );
				script.setText( texts[i] );
				script.setTapCB( cb );
				cButtonReceiver.Regist( obj, getOnButton() );
				objs[i] = obj;
			}
			return objs;
		}

		/// <summary>
		/// Places left, centre and right so the button spans m_width around its origin.
		/// </summary>
		private void stretch( GameObject[] parts )
		{
			if( parts == null || parts.Length < 3 ){ return; }
			float left = -m_width / 2f;
			float centerW = m_width - m_leftW - m_rightW;
			parts[0].transform.localPosition = new Vector3( left, 0, 0 );
			parts[1].transform.localPosition = new Vector3( left + m_leftW, 0, 0 );
			parts[1].transform.localScale = new Vector3( centerW / m_centerW, 1, 1 );
			parts[2].transform.localPosition = new Vector3( left + m_width - m_rightW, 0, 0 );
		}

		protected abstract iCommonButtonBase getScript( GameObject obj );
		protected abstract dButtonReceiverCB getOnButton();

		/* ---------- -------- */
		/// <summary>
		/// Centres the row on center, one button every width.
		/// </summary>
		public static void ArrangeHorizontal( GameObject[] objs, eLayout layout, Vector3 center, int width )
		{
			float x = center.x - width * ( objs.Length - 1 ) / 2f;
			for( int i=0; i<objs.Length; i++ ){
				cLayout.SetPosition( objs[i].transform, layout, x + width * i, center.y, center.z );
			}
		}

		public static void ArrangeVertical( GameObject[] objs, eLayout layout, Vector3 center, int height )
		{
			float y = center.y - height * ( objs.Length - 1 ) / 2f;
			for( int i=0; i<objs.Length; i++ ){
				cLayout.SetPosition( objs[i].transform, layout, center.x, y + height * i, center.z );
			}
		}
	}
}
