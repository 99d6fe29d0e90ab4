/*
 * Shows user icons as a scrolling grid through cScrollList and reports the id of a tapped icon.
 * The constructor fixes the grid at 5 columns by 4 rows of 124-pixel cells inside a 620 by 496
 * area. createExpansion builds one container per item, each creating its icon view and being
 * placed by its index. tapContainer accepts taps only while the list is active and the touch lies
 * inside the area. cUserIconItem carries an id and an equip flag, and cUserIconListContainer turns
 * one item into an icon panel.
 */
using UnityEngine;
using System;
using Rebirth1.Custom;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
/**
 * cUserIconList
 */
public class cUserIconList : cScrollList<cUserIconItem,cUserIconListContainer>
{
	/* ---------- -------- */
	private cUserIconItem[]	m_list;
	private Action<int>		m_select;

	/* ---------- -------- */
	public cUserIconList( cUserIconItem[] list, Action<int> select ){
		m_list		   = list;
		m_select	   = select;

		// var
		m_Param = new cScrollListParameter();
		m_Param.Layout       = eLayout.CENTER;
		Rect area            = new Rect( 0, 0, 620, 496 );
		// Setting center keeps the size and moves the origin, so the area spans x 116 to 736 and y
		// 102 to 598.
		area.center          = new Vector3( 426, 350 );
		m_Param.Area         = area;
		m_Param.ItemWidth    = 124;
		m_Param.ItemHeight   = 124;
		m_Param.ColumnNum    = 5;
		m_Param.RowNum       = 4;
	}

	/* ---------- -------- */
	protected override void createExpansion()
	{
		int num = m_list.Length;
		m_Containers = new cUserIconListContainer[ num ];
		for( int i=0; i<num; i++ ){
			cUserIconListContainer container = new cUserIconListContainer();
			
			container.setData( m_list[i] );
			// setData must come before createView, which asserts that the data is set.
			container.createView();
			container.setTapCallBack( tapContainer );

			// Row-major placement: with 5 columns, item 7 falls in row 1, column 2, at (116 + 248,
			// 102 + 124) = (364, 226), depth -100.
			int idx_y = i / m_Param.ColumnNum;
			int idx_x = i % m_Param.ColumnNum;

			Vector3 pos;
			pos.x = m_Param.Area.x + m_Param.ItemWidth  * idx_x;
			pos.y = m_Param.Area.y + m_Param.ItemHeight * idx_y;
			pos.z = -100;
			container.setPosition( m_Param.Layout, pos );

			m_Containers[i] = container;
		}
		
		m_ContainerNumber = num;
	}
		
	/**
	 * detroy Expansion
	 */ 
	protected override void destroyExpansion()
	{
		if( m_Containers != null ){
			foreach( cUserIconListContainer container in m_Containers ){
				container.destroyView();
			}
			
			m_Containers = null;
			m_ContainerNumber = 0;
		}
	}
	
	/**
	 * update
	 */
	/* ---------- -------- */
	public override void update ()
	{
		base.update();
	}

	/* ---------- -------- */
	private bool tapContainer( cUserIconItem data, cButtonInfo info )
	{
		if( !Activation ){ return false;}
		
		Vector3 mouse = cLayout.instance.GetMousePosition( m_Param.Layout, info.m_mousePosition );
		// Touches outside the visible area are refused, so icons scrolled past its edge do not
		// respond.
		if ( !m_Param.Area.Contains(mouse) ){ return false; }
		
		if( data == null ){ return false; }
		
	    switch( info.m_stat ){
	    case eButtonStat.TAP:
		{
			for( int i=0; i<m_ContainerNumber; i++ ){
				// Matches by reference to find the container holding the tapped item; SelectedData
				// is set even if no container matches.
				if( m_Containers[i].getData() == data ){
					SelectedContainer = m_Containers[i];
					break;
				}
			}
			SelectedData      = data;
			if( m_select != null ){
				m_select( data.id );
			}
			break;
		}
	    case eButtonStat.TOUCH:			break;
	    case eButtonStat.RELEASE:		break;
	    }
		
		return true;
	}
	/* ---------- -------- */
}

/**
 *  アイテムデータ
 */
/* ---------- -------- */
public class cUserIconItem
{
	public int id;
	public bool equip;

	public cUserIconItem( int id )
	{
		this.id = id;

		equip   = false;
	}
}

/**
 *  Container
 */
/* ---------- -------- */
public class cUserIconListContainer : cScrollListItem<cUserIconItem>
{
	public cUserIconListContainer() : base( eLayer.GUI_Divide )
	{
	}

	/* ---------- -------- */	
	public override void createView()
	{
		cDebug.Assert( m_Data != null, "no data" );

		// The icon is anchored at its top-left corner and moved to the container's layer;
		// m_Parent, set here, is what updatePosition moves.
		GameObject obj = cUserIconPanel.GenerateObj( m_Data.id, eOriginIs.LEFT_TOP );
		cLayout.SetScale      ( obj.transform );
		cButtonReceiver.Regist( obj, tap      );
		cMisc.SetLayerRecursively( obj, m_Layer );

		m_Parent = obj;
	}
	
	/* ---------- -------- */	
	protected override void updatePosition()
	{
		cLayout.SetPosition( m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z );
	}
}

}
