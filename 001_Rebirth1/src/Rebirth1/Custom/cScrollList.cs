/*
 * Generic scrolling grid of list items, where each Container wraps one OriginalData and its own
 * GameObject. createView runs once until destroyView: it calls the createExpansion hook, builds a
 * scroll bar and a masking camera from m_Param, then creates a parent object and hangs every
 * container's GameObject under it. m_Param and m_ContainerNumber must be set before createView,
 * either by the hook or earlier, because createBase reads them. update lays the containers out on
 * the grid each frame, shifted by the scroll bar's current point. Subclasses extend the list
 * through createExpansion, destroyExpansion, activationExpansion and checkMoreFront.
 */
using Rebirth1.Sys;
using Rebirth1.Common;
using UnityEngine;

namespace Rebirth1.Custom
{
	/*!	@brief	スクロールが出来るリスト画面

		アイテムを入れ替える方式です
	 */
	public class cScrollList<OriginalData, Container>
	where OriginalData : class
	where Container : cScrollListItem<OriginalData>
	{
		//--------------------------------------------------------------------
		// データ関連
		//--------------------------------------------------------------------

		// 選択したデータ
		OriginalData	m_SelectedData;

		// 選択したコンテナ
		Container		m_SelectedContainer;



		//--------------------------------------------------------------------
		// パーツ関連
		//--------------------------------------------------------------------

		// 横に幾つオブジェクトを並べるか
		protected	cScrollListParameter	m_Param;

		// カメラ
		protected	cDivideCamera		m_DivideCamera;

		// スクロールバー
		protected	mbGuiScrollBar		m_ScrollBar;

		// 内部にあるコンテナ
		protected	Container[]	m_Containers;

		// コンテナの総数
		protected	int		m_ContainerNumber;

		// UIゲームオブジェクト
		protected	GameObject	m_GameObject = null;

		// 生成フラグ(true:生成した  false:未生成)
		bool		m_Created	= false;



		//--------------------------------------------------------------------
		// 状態
		//--------------------------------------------------------------------
		bool		m_Active	= true;



		//----------------------------------------------------------------
		/*!	@brief	UIの生成
		*/
		//----------------------------------------------------------------
		public virtual void createView()
		{
			// 生成ずみなら処理を飛ばす
			if( m_Created )
			{
				return;
			}
			// 生成したと記録
			m_Created = true;
			// 前処理
			createExpansion();
			// 基本パーツの生成
			createBase();
			// 親の生成
			m_GameObject = new GameObject( "cScrollList" );
			// コンテナをくっつける
			hangContainers();
		}

		//----------------------------------------------------------------
		/*!	@brief	コンテナをくっつける
		*/
		//----------------------------------------------------------------
		protected void hangContainers()
		{
			// This requires m_GameObject, which createView creates just before calling here. Null
			// containers and containers without a GameObject are skipped.
			if( m_Containers != null )
			{
				foreach( Container container in m_Containers )
				{
					if( container == null )
						continue;
					GameObject obj = container.getGameObject();
					if ( obj == null )
						continue;
					obj.transform.parent = m_GameObject.transform;
				}
			}
		}

		//----------------------------------------------------------------
		/*!	@brief	独自パーツの生成
		*/
		//----------------------------------------------------------------
		protected	virtual void createExpansion()
		{
		}

		//----------------------------------------------------------------
		/*!	@brief	カメラの生成
		*/
		//----------------------------------------------------------------
		protected void createBase()
		{
			// スクロールバーの作成
			cScrollBarParameter scrollbar_param = new cScrollBarParameter();
			// Touch and drawing share the list's layout. The bar runs along the right edge of the
			// area, as tall as the area, at z -100.
			scrollbar_param.touch_layout = scrollbar_param.visual_layout = m_Param.Layout;
			scrollbar_param.touch_area = m_Param.Area;
			scrollbar_param.visual_length = m_Param.Area.height;
			scrollbar_param.visual_pos = new Vector3( m_Param.Area.xMax, m_Param.Area.yMin, -100.0f );
			// スクロールの上限下限を決める
			//     コンテナ数÷列数＝表示行数
			//     表示行数はスクロール無しで表示できる最大行数より多いか
			//         no:スクロールの範囲は0で終了
			//         yes:スクロール範囲は(表示行数-スクロール無し最大表示行数)×アイテムの縦幅分マイナスへ
			float len = ( m_ContainerNumber + m_Param.ColumnNum - 1 ) / m_Param.ColumnNum;
			if( len > m_Param.RowNum )
			{
				len = -(len-m_Param.RowNum) * m_Param.ItemHeight + 10;
			}
			else
			{
				len = 0;
			}
			// The scroll range runs from this negative bound up to 0.
			scrollbar_param.scroll_min = len;
			scrollbar_param.scroll_max = 0;
			m_ScrollBar = mbGuiScrollBar.create( scrollbar_param );

			// カメラマスクの作成
			cDivideCameraParameter divide_cam_param = new cDivideCameraParameter();
			divide_cam_param.area = m_Param.Area;
			divide_cam_param.layout = m_Param.Layout;
			// The masking camera is built over the same area and layout as the scroll bar.
			divide_cam_param.depth = 80.0f;
			m_DivideCamera = new cDivideCamera( divide_cam_param );
		}


		//----------------------------------------------------------------
		/*!	@brief	更新
		*/
		//----------------------------------------------------------------
		public virtual void update()
		{
			// 座標運搬
			float x = m_Param.Area.x;
			float y = m_Param.Area.y;
			// Item i goes to line i / ColumnNum, held in column, and to slot i % ColumnNum, held
			// in row. Example with 4 per line: item 6 gets column 1 and row 2, so x = Area.x +
			// 2*ItemWidth and y = Area.y + ItemHeight + ScrollPoint. This needs m_ScrollBar from
			// createView and at least m_ContainerNumber non-null containers.
			for ( int i = 0; i < m_ContainerNumber; i++ )
			{
				int column	= i / m_Param.ColumnNum;
				int row		= i % m_Param.ColumnNum;

				m_Containers[ i ].setPosition( m_Param.Layout, new Vector3( x + row * m_Param.ItemWidth, y + column * m_Param.ItemHeight + m_ScrollBar.ScrollPoint, -100.0f ) );
			}
		}


		//========================================================================
		/*!	@brief	アクティブ状態を操作
		*/
		//========================================================================
		public	bool	Activation
		{
			get
			{
				return m_Active;
			}
			// This needs the scroll bar, so use it only after createView. The chained assignment
			// stores the new state and passes it to the bar in one step.
			set
			{
				// 変更無ければ飛ばす
				if( m_Active == value )  return;

				// GUIを切り替える
				m_ScrollBar.Activation = m_Active = value;

				// コンテナGameObjectの色を切り替える
				Color color = m_Active ? Color.white : new Color(0.25f, 0.25f, 0.25f, 1 );
				for( int i =0; i<m_ContainerNumber; i++ )
				{
					Container container = m_Containers[i];
					if( container == null )
						continue;
					Rebirth1.Duel.cAssist.changeColor( container.getGameObject(), color );
				}
				// スクロールバーも切り替える
				Rebirth1.Duel.cAssist.changeColor( m_ScrollBar.gameObject, color );

				// アクティブ状態を切り替える
				activationExpansion( m_Active );
			}
		}


		//--------------------------------------------------------------------
		/*!	@brief	アクティブ状態変更
		*/
		//--------------------------------------------------------------------
		protected	virtual void activationExpansion( bool active )
		{
		}


		//--------------------------------------------------------------------
		/*!	@brief	UI生成したパーツの削除
		*/
		//--------------------------------------------------------------------
		public	virtual	void destroyView()
		{
			// 生成されていないなら何もしない
			if( !m_Created )
			{
				// When nothing was created this returns early. Otherwise teardown goes in order:
				// base parts, subclass parts, the shared tab objects, then the parent, whose
				// destruction also removes the container objects hung under it.
				return;
			}
			// 生成フラグを落とす
			m_Created = false;
			// 基本パーツの削除
			destroyBase();
			// 独自パーツの削除
			destroyExpansion();
			// この処理内でのみ共通利用しているパーツを削除する
			cCommonTab.Destory();
			// UI親の削除
			Utility.destroy( ref m_GameObject );
		}

		//--------------------------------------------------------------------
		/*!	@brief	基本パーツの削除
		*/
		//--------------------------------------------------------------------
		protected	void	destroyBase()
		{
			// スクロールバー
			if( m_ScrollBar != null )
			{
				// The bar is destroyed through its GameObject and the camera through its own
				// destroy. Clearing both fields makes a second call do nothing.
				GameObject.Destroy( m_ScrollBar.gameObject );
				m_ScrollBar = null;
			}
			// 表示ウィンドウカメラ
			if( m_DivideCamera != null )
			{
				m_DivideCamera.destroy();
				m_DivideCamera = null;
			}

		}

		//--------------------------------------------------------------------
		/*!	@brief	独自パーツの削除
		*/
		//--------------------------------------------------------------------
		protected	virtual	void	destroyExpansion()
		{
		}



		//--------------------------------------------------------------------
		/*!	@brief	選択したデータをセットする
		*/
		//--------------------------------------------------------------------
		public	OriginalData	SelectedData
		{
			get { return m_SelectedData; }
			set { m_SelectedData = value; }
		}

		//--------------------------------------------------------------------
		/*!	@brief	選択したコンテナをセットする
		*/
		//--------------------------------------------------------------------
		public Container SelectedContainer
		{
			get { return m_SelectedContainer; }
			set { m_SelectedContainer = value; }
		}



		//------------------------------------------------------------------------
		/*!	@brief	ソートする
		 */
		//------------------------------------------------------------------------
		protected void sort()
		{
			// バブルソート
			for( int i=0; i<m_ContainerNumber; i++ )
			{
				// Bubble sort: after pass i the last i elements are settled. A swap happens when
				// checkMoreFront(earlier, later) is true, so the base version, which returns
				// false, leaves the order unchanged. The new positions appear at the next update.
				for( int j=1; j<(m_ContainerNumber-i); j++ )
				{
					if( checkMoreFront( m_Containers[j-1], m_Containers[j] ) )
					{
						Container buf		= m_Containers[j-1];
						m_Containers[j-1]	= m_Containers[j];
						m_Containers[j]		= buf;
					}
				}
			}
		}
		//------------------------------------------------------------------------
		/*!	@brief	ソート用の比較関数
		 */
		//------------------------------------------------------------------------
		protected virtual bool checkMoreFront( Container container1, Container container2 )
		{
			// Returning true means container2 should come before container1.
			return false;
		}

		//----------------------------------------------------------------
		/*!	@brief	長押し中か
		 */
		//----------------------------------------------------------------
		protected bool isHold()
		{
			// A hold counts once the scroll bar reports a hold time above 0.35.
			return ( m_ScrollBar.getHoldTime() > 0.35f );
		}

		//----------------------------------------------------------------
		/*!	@brief	自分のparent取得
		 */
		//----------------------------------------------------------------
		public	GameObject	getGameObject()
		{
			return m_GameObject;
		}



		//--------------------------------------------------------------------
		/*!	@brief	表示
		*/
		//--------------------------------------------------------------------
		public virtual void show()
		{
			// Each part is skipped when null, so show and hide do nothing before createView.
			if ( m_GameObject != null )
			{
				m_GameObject.SetActive( true );
			}
			if ( m_ScrollBar != null )
			{
				m_ScrollBar.gameObject.SetActive(true );
			}
			if ( m_DivideCamera != null )
			{
				m_DivideCamera.gameObject.SetActive(true );
			}
		}

		//--------------------------------------------------------------------
		/*!	@brief	非表示
		*/
		//--------------------------------------------------------------------
		public virtual void hide()
		{
			if (m_GameObject != null)
			{
				m_GameObject.SetActive(false);
			}
			if ( m_ScrollBar != null )
			{
				m_ScrollBar.gameObject.SetActive(false);
			}
			if ( m_DivideCamera != null )
			{
				m_DivideCamera.gameObject.SetActive(false);
			}
		}
	}
}
