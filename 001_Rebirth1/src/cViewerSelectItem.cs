/*
 * A scrolling column of IMGUI buttons whose press reaches the game loop one update later. draw
 * records the pressed item, and update moves it into the selection and clears the record, so
 * getSelectedItem reports a press for exactly one update. If several buttons are pressed between
 * updates, the last one wins.
 */
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
/// Vertical IMGUI list of buttons inside a scrolling area. getSelectedItem returns the item
/// pressed since the last update, or null.
/// </summary>
public class cViewerSelectItem
{
	public eLayout Layout = eLayout.LEFT;
	public GUIStyle m_GuiStyle = null;

	private cViewerItemData[] m_Items = new cViewerItemData[0];
	private Rect m_Area;
	private Vector2 m_Scroll = Vector2.zero;
	private cViewerItemData m_Pressed = null;
	private cViewerItemData m_Selected = null;

	/// <summary>
	/// Resets the scroll position and any pending or reported press, so a new item set never
	/// reports an item from the old one.
	/// </summary>
	public void setup( cViewerItemData[] items, Rect area )
	{
		m_Items = items;
		m_Area = area;
		m_Scroll = Vector2.zero;
		m_Pressed = null;
		m_Selected = null;
	}

	public void update()
	{
		m_Selected = m_Pressed;
		m_Pressed = null;
	}

	public cViewerItemData getSelectedItem()
	{
		return m_Selected;
	}

	public void draw()
	{
		cLayout.GUILayout( Layout );
		float height = 0;
		foreach( cViewerItemData item in m_Items ) {
			height += item.Size.y;
		}
		// The content height is the sum of the item heights, so the view scrolls exactly across
		// all the buttons; the content width is 20 less than the view.
		m_Scroll = GUI.BeginScrollView( m_Area, m_Scroll, new Rect( 0, 0, m_Area.width - 20, height ) );
		float y = 0;
		foreach( cViewerItemData item in m_Items ) {
			Rect r = new Rect( 0, y, item.Size.x, item.Size.y );
			bool pressed = ( m_GuiStyle != null ) ? GUI.Button( r, item.Name, m_GuiStyle ) : GUI.Button( r, item.Name );
			if( pressed ) {
				m_Pressed = item;
			}
			y += item.Size.y;
		}
		GUI.EndScrollView();
	}
}
