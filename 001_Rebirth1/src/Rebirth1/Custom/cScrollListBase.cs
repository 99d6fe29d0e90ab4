/*
 * Holds the two building blocks of the scroll list: a parameter set with grid defaults, and the
 * base class for list items. An item keeps its data, layer, layout position and tap callback.
 * setPosition stores the position and leaves the actual move to updatePosition, and tap forwards
 * the item's data to the callback.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Custom
{
	/*!	@brief	スクロールリストに必要なパラメータ
	 */
	public class cScrollListParameter
	{
		public	eLayout			Layout = eLayout.CENTER;
		/// <summary>
		/// Defaults are a 570 by 480 area at (75, 64), 3 lines visible before scrolling, 4 items
		/// per line and items of 140 by 140. RowNum counts visible lines and ColumnNum counts items
		/// per line.
		/// </summary>
		public	Rect			Area = new Rect(75, 64, 640-70, 480);
		public	int				RowNum = 3;
		public	int				ColumnNum = 4;
		public	float			ItemWidth = 140;
		public	float			ItemHeight = 140;
	}



	/*!	@brief インスタンスを動的に生成できる、リストの要素用クラス
	 */
	public class cScrollListItem<OriginalData>
	{
		protected	GameObject		m_Parent;				// 表示するためのUI親

		protected	OriginalData	m_Data;					// 保有するデータ
		protected	int				m_Layer	= eLayer.GUI3D;	// 描画レイヤー値
		protected	Vector3			m_Position = Vector3.zero;	// 座標
		protected	eLayout			m_Layout;					// 配置レイアウト
		protected	dCallBack		m_TapCallBack;				// タップしたときに呼ぶ関数のデリゲート

		//--------------------------------------------------------------------
		/*!	@brief	コンストラクタ(まだみえないよう)
		*/
		//--------------------------------------------------------------------
		public cScrollListItem()
		{
			// Both constructors only set the layer, and no GameObject exists until a subclass's
			// createView builds one.
			m_Layer = eLayer.GUI3D;
		}

		//--------------------------------------------------------------------
		/*!	@brief	コンストラクタ(まだみえないよう)

		引数	つくってほしいレイヤー値
		*/
		//--------------------------------------------------------------------
		public cScrollListItem( int layer )
		{
			m_Layer = layer;
		}



		//------------------------------------------------------------------------
		/*!	@brief	UIの生成
		*/
		//------------------------------------------------------------------------
	   	public virtual	void	createView()
		{
		}



		//--------------------------------------------------------------------
		/*!	@brief	UI生成したパーツの削除
		*/
		//--------------------------------------------------------------------
		public virtual	void	destroyView()
		{
			// m_Parent is cleared after Destroy, so repeated calls do nothing and getGameObject
			// then returns null.
			if( m_Parent != null )
			{
				GameObject.Destroy( m_Parent );
				m_Parent = null;
			}
		}



		//--------------------------------------------------------------------
		/*!	@brief	選択しているかのフラグを立てる

		引数:番号
		*/
		//--------------------------------------------------------------------
		public	virtual	void	select( int number )
		{
		}



		//--------------------------------------------------------------------
		/*!	@brief	座標の再構築

		引数:レイアウト・座標
		*/
		//--------------------------------------------------------------------
		public	void	setPosition( eLayout layout, Vector3 pos )
		{
			// The base updatePosition does nothing, so a subclass must override it for the item to
			// move. cScrollList.update calls this for every item each frame.
			m_Layout = layout;
			m_Position = pos;
			updatePosition();
		}

		//--------------------------------------------------------------------
		/*!	@brief	座標の再構築
		*/
		//--------------------------------------------------------------------
		protected	virtual	void	updatePosition()
		{
		}



		//------------------------------------------------------------------------
		/*!	@brief	GameObject取得
		*/
		//------------------------------------------------------------------------
		public GameObject getGameObject()
		{
			return m_Parent;
		}



		//------------------------------------------------------------------------
		/*!	@brief	セットされてるデータ取得
		*/
		//------------------------------------------------------------------------
		public	OriginalData	getData()
		{
			return	m_Data;
		}
		//------------------------------------------------------------------------
		/*!	@brief	データをセットする
		*/
		//------------------------------------------------------------------------
		public virtual void	setData( OriginalData data )
		{
			m_Data = data;
		}



		//------------------------------------------------------------------------
		/*!	@brief	タップ時処理
		*/
		//------------------------------------------------------------------------
		public bool tap( Rebirth1.Sys.cButtonInfo info )
		{
			// タップ時処理が無いなら無視
			if( m_TapCallBack == null )
			{
				// Without a callback a tap returns false; otherwise the callback's own result is
				// returned.
				return false;
			}
			// タップ時処理呼び出し
			return m_TapCallBack( getData(), info );
		}
		/*!	@brief	タップ時処理のデリゲート型
		*/
		public	delegate	bool	dCallBack( OriginalData data, cButtonInfo info );
		//------------------------------------------------------------------------
		/*!	@brief	タップ時処理セット
		*/
		//------------------------------------------------------------------------
		public	void	setTapCallBack( dCallBack call_back )
		{
			// Passing null removes the callback.
			m_TapCallBack = call_back;
		}
	}
}
