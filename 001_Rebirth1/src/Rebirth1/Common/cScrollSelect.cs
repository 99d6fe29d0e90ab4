/*
 * Single-column scrolling menu of text buttons built on the generic scroll list. The constructor
 * and setItemSpace derive row height and the visible row count from the area. createExpansion
 * makes one button container per menu string and stacks them from the area origin. Each
 * container's taps come back through tapContainer, which ignores touches outside the area and, on
 * TAP, records the selection and reports its index.
 */
namespace Rebirth1.Common {
	public class cScrollSelect : Rebirth1.Custom.cScrollList<string, cScrollSelectContainer> {

		private string[]	m_menu;
		private System.Action<int>	m_onTap;
		private UnityEngine.Vector2	m_itemSpace;

		public cScrollSelect( string[] menu, System.Action<int> onTap,
							Rebirth1.Sys.eLayout layout, UnityEngine.Rect area ) {
			m_menu		= menu;
			m_onTap		= onTap;

			// By default the horizontal space is a quarter of the width and is taken off each
			// button's width; the vertical space is 20.
			m_itemSpace.x	= area.width / 4;
			m_itemSpace.y	= 20;

			m_Param	= new Rebirth1.Custom.cScrollListParameter();

			setParam( layout, area );
		}

		public void setItemSpace(int x, int y) {
			m_itemSpace.x	= x;
			m_itemSpace.y	= y;

			// Recomputes the row metrics from the stored layout and area.
			setParam( m_Param.Layout, m_Param.Area );
		}

		private void setParam(Rebirth1.Sys.eLayout layout, UnityEngine.Rect area) {
			m_Param.Layout		= layout;
			m_Param.Area		= area;
			m_Param.ItemWidth	= area.width;
			// Row height is a fixed 60 plus the spacing; for example, area height 300 with spacing
			// 20 gives rows of 80 and 3 visible rows, with a minimum of 1.
			m_Param.ItemHeight	= 60 + m_itemSpace.y;
			m_Param.RowNum		= (int)( area.height / m_Param.ItemHeight );
			if( m_Param.RowNum < 1 ) {
				m_Param.RowNum	= 1;
			}
			m_Param.ColumnNum	= 1;
		}


		protected override void createExpansion() {

			m_Containers		= new cScrollSelectContainer[ m_menu.Length ];
			m_ContainerNumber	= 0;

			cScrollSelectContainer	c	= null;

			// For example, area width 400 with the default spacing of 100 gives buttons 300 wide.
			int						wid	= (int)(m_Param.ItemWidth - m_itemSpace.x);

			UnityEngine.Vector3		p;
			float					originX	= m_Param.Area.x;
			float					originY	= m_Param.Area.y;
			for( int i = 0; i < m_Containers.Length; ++i ) {
				string	name	= m_menu[i];

				int	no	= m_ContainerNumber++;
				// With one column, xn is the row and yn is always 0, so items stack downward by
				// ItemHeight.
				int	xn	= no / m_Param.ColumnNum;
				int	yn	= no % m_Param.ColumnNum;

				c	= new cScrollSelectContainer( Rebirth1.Sys.eLayer.GUI_Divide, m_Param, wid );
				m_Containers[no]	= c;

				c.setData( name );
				c.createView();
				p.x	= originX + yn * m_Param.ItemWidth;
				p.y	= originY + xn * m_Param.ItemHeight;
				p.z	= -100;
				c.setPosition( m_Param.Layout, p );

				c.setTapCallBack( this.tapContainer );
			}
		}

		public override void update () {
			base.update ();
		}

		protected override void destroyExpansion ()
		{
			if( m_Containers != null ) {
				for( int i = 0; i < m_Containers.Length; ++i ) {
					m_Containers[i].destroyView();
				}
			}
		}

		private bool tapContainer( string data, Rebirth1.Sys.cButtonInfo info ) {
			// Refused while the list is inactive or when the pointer lies outside the area.
			if( !Activation ) {
				return false;
			}

			UnityEngine.Vector3	mp	= Rebirth1.Sys.cLayout.instance.GetMousePosition( m_Param.Layout, info.m_mousePosition );
			UnityEngine.Rect	a	= m_Param.Area;
			if( mp.y < a.yMin || mp.y > a.yMax ) {
				return false;
			}
			if( mp.x < a.xMin || mp.x > a.xMax ) {
				return false;
			}

			if( data == null ) {
				return false;
			}

			UnityEngine.GameObject	obj = info.m_obj;
			switch( info.m_stat ) {
			case Rebirth1.Sys.eButtonStat.TAP:
				obj.SendMessage( "Tap" );
				// The index is taken from the first container whose text equals the tapped text,
				// so duplicate menu strings report the earlier index.
				for( int i = 0; i < m_Containers.Length; ++i ) {
					if( m_Containers[i].getData() == data ) {
						this.SelectedContainer	= m_Containers[i];
						if( m_onTap != null ) {
							m_onTap(i);
						}
						break;
					}
				}
				this.SelectedData	= data;
				break;
			case Rebirth1.Sys.eButtonStat.TOUCH:
				obj.SendMessage( "Touch" );
				break;
			case Rebirth1.Sys.eButtonStat.RELEASE:
				obj.SendMessage( "Release" );
				break;
			}

			return true;
		}
	}
}
