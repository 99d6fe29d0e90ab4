/*
 * A list with a current position, where data is looked up by index with wraparound. The current
 * index can be set only to a position inside the list. m_CurrentIndex starts at 0 and is not
 * adjusted by add or remove, so getCurrentData reads it through the wrapping getData.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Sys;

namespace Rebirth1.Custom
{
	/*!	@brief 現在位置を持つ選択用リスト
	 */
	public	class	cSelectionList<OriginalData>
	where OriginalData : class
	{
		//--------------------------------------------------------------------
		// 変数宣言
		//--------------------------------------------------------------------
		protected	int						m_CurrentIndex;	// 現在置いている位置
		protected	List<OriginalData>	m_List = new List<OriginalData>();		// リスト



		//------------------------------------------------------------------------
		/*!	@brief	指定された要素が何番目かを調べる
		*/
		//------------------------------------------------------------------------
		public	int	getIndex( OriginalData data )
		{
			// Returns -1 when the element is absent, and equality follows the element type's
			// Equals.
			return m_List.IndexOf( data );
		}
		//------------------------------------------------------------------------
		/*!	@brief	指定された要素を取得する
		*/
		//------------------------------------------------------------------------
		public	OriginalData	getData( int index )
		{
			// リスト数取得
			int count = m_List.Count;
			// リストが無いなら飛ばす
			if( count < 1 ) return null;
			// 指定位置がマイナスならインデックス内に収まるまで足し算
			while ( index < 0 )
			{
				// Adds or subtracts the count until the index fits. Example with 5 items: -1
				// becomes 4 and 7 becomes 2. An empty list has already returned null before this
				// point.
				index += count;
			}
			// 指定位置がインデックス数をオーバーしていたら引き算
			while( index >= count )
			{
				index -= count;
			}
			// 取得
			return m_List[ index ];
		}

		//------------------------------------------------------------------------
		/*!	@brief	配列を加える
		*/
		//------------------------------------------------------------------------
		public	void	addArray( OriginalData[] datas )
		{
			if( datas == null ) return;

			// A null array is ignored, but null elements inside an array are added as they are.
			m_List.AddRange( datas );
		}



		//------------------------------------------------------------------------
		/*!	@brief	現在位置を手に入れる
		*/
		//------------------------------------------------------------------------
		public	int		getCurrentIndex()
		{
			return m_CurrentIndex;
		}
		//------------------------------------------------------------------------
		/*!	@brief	現在位置にあるデータを手に入れる
		*/
		//------------------------------------------------------------------------
		public	OriginalData	getCurrentData()
		{
			return getData( m_CurrentIndex );
		}
		//------------------------------------------------------------------------
		/*!	@brief	現在位置を手動でセットする
		*/
		//------------------------------------------------------------------------
		public	void	setCurrentIndex( int index )
		{
			// 範囲外
			if( index < 0  ||  index >= m_List.Count )
			{
				// Out-of-range values are logged and ignored, leaving the previous position.
				Logger.error( "setCurrentIndex(): index is invalid( "+index+")" );
				return;
			}
			m_CurrentIndex = index;
		}
		//------------------------------------------------------------------------
		/*!	@brief	現在位置のデータを手動でセットする
		*/
		//------------------------------------------------------------------------
		public	void	setCurrentData( OriginalData data )
		{
			// Data not in the list yields -1 from getIndex, which setCurrentIndex rejects and
			// logs.
			setCurrentIndex( getIndex( data ) );
		}



		//------------------------------------------------------------------------
		/*!	@brief	リスト配列を手に入れる
		*/
		//------------------------------------------------------------------------
		public	List<OriginalData>	getList( )
		{
			// Returns the live list, so changes made through it affect this object.
			return m_List;
		}



		//------------------------------------------------------------------------
		/*!	@brief	リストデータ追加
		*/
		//------------------------------------------------------------------------
		public	virtual	void	add( OriginalData data )
		{
			m_List.Add( data );
		}

		//------------------------------------------------------------------------
		/*!	@brief	リストデータ削除
		*/
		//------------------------------------------------------------------------
		public	virtual	bool	remove( OriginalData data )
		{
			// Removes only the first equal element and returns false when none matched. The
			// current index stays where it was.
			return m_List.Remove( data );
		}
	}
}
