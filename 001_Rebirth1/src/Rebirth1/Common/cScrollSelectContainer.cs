/*
 * One menu entry: createView rebuilds a common button for its text at the given width, sets its
 * layer and routes its button events to the inherited tap handler; updatePosition centres the
 * button in its item cell.
 */
namespace Rebirth1.Common {
	public class cScrollSelectContainer : Rebirth1.Custom.cScrollListItem<string> {

		private Rebirth1.Custom.cScrollListParameter	m_param;
		private int	m_wid;

		public cScrollSelectContainer(int layer,
									Rebirth1.Custom.cScrollListParameter param, 
									int wid) : base(layer) {
			m_param	= param;
			m_wid	= wid;
		}


		// View
		public override void createView () {
			destroyView();
			if( m_Data == null ) {
				return;
			}

			//	共通ボタン枠生成
			m_Parent	= cCommonButton.GenerateObj( m_Data, m_wid, null );
			Rebirth1_Debug.cDebug.Assert( m_Parent != null , "no obj" );

			Rebirth1.Sys.cLayout.SetScale( m_Parent.transform );

			//	共通ボタン枠のレイヤー設定
			m_Parent.SendMessage( "SetLayer", m_Layer );

			// ボタンイベントを登録
			Rebirth1.Sys.cButtonReceiver.Regist( m_Parent, tap );
		}

		
		protected override void updatePosition () {
			// Adding half the item width and height to the cell position places the button's
			// centre in the middle of its cell.
			float	x	= m_Position.x + m_param.ItemWidth / 2;
			float	y	= m_Position.y + m_param.ItemHeight / 2;
			Rebirth1.Sys.cLayout.SetPosition( m_Parent.transform, m_Layout, x, y, m_Position.z );

		}
	}
}
