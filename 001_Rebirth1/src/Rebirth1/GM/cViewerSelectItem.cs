/*
 * Lays out the setup items top to bottom inside a scroll view during OnGUI and records whichever
 * button was pressed. The press is stored in draw as m_Tapped, and update promotes it to
 * m_Selected, so getSelectedItem returns it for exactly one update cycle.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
	/// <summary>
	/// ビューアの縦メニュー。setup で渡した項目を area 内にスクロールできるボタンとして並べ、
	/// 押された項目を次の update の後に一度だけ getSelectedItem で返す
	/// </summary>
	public class cViewerSelectItem
	{
		public eLayout				Layout = eLayout.LEFT;
		public GUIStyle				m_GuiStyle;

		private cViewerItemData[]	m_Items;
		private Rect				m_Area;
		private Vector2				m_Scroll = Vector2.zero;
		private cViewerItemData		m_Tapped;
		private cViewerItemData		m_Selected;

		public void setup( cViewerItemData[] items, Rect area )
		{
			m_Items		= items;
			m_Area		= area;
			m_Scroll	= Vector2.zero;
			m_Tapped	= null;
			m_Selected	= null;
		}

		/// <summary> OnGUI で押された項目を、このフレームの選択にする </summary>
		public void update()
		{
			m_Selected	= m_Tapped;
			m_Tapped	= null;
		}

		public cViewerItemData getSelectedItem()
		{
			return m_Selected;
		}

		/// <summary> OnGUI から呼ぶ </summary>
		public void draw()
		{
			if( m_Items == null ) return;

			// The scrollable content is as wide as the widest item and as tall as all item heights
			// added together.
			float wid = 0;
			float hei = 0;
			foreach( cViewerItemData item in m_Items )
			{
				wid = Mathf.Max( wid, item.Size.x );
				hei += item.Size.y;
			}

			cLayout.GUILayout( Layout );
			m_Scroll = GUI.BeginScrollView( m_Area, m_Scroll, new Rect( 0, 0, wid, hei ) );
			float y = 0;
			foreach( cViewerItemData item in m_Items )
			{
				Rect rc = new Rect( 0, y, item.Size.x, item.Size.y );
				bool push = m_GuiStyle != null ? GUI.Button( rc, item.Name, m_GuiStyle ) : GUI.Button( rc, item.Name );
				// If several buttons report a press in the same draw, the last one wins.
				if( push ) m_Tapped = item;
				y += item.Size.y;
			}
			GUI.EndScrollView();
		}
	}
}
