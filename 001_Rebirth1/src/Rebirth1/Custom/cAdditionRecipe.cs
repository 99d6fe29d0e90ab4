/*
 * Builds, and tears down, a panel showing one added ingredient: a 200 by 200 window, two text
 * captions and a row of thumbnails, all parented under one root object. setIngredient stores the
 * id and calls createView, which always starts with destroyView, so each call replaces the
 * previous panel. The tap callback is copied into each thumbnail as it is built, so setCallBack
 * has to come before setIngredient or createView to reach that thumbnail.
 */
namespace Rebirth1.Custom
{
	using UnityEngine;
	using Rebirth1.Sys;
	using Rebirth1.GM;
	using Rebirth1.Common;


	// 対象の素材が1種類なので、レシピのために(かつての)ツリーの構造を流用するのは、
	// やや効率が悪い。
	// ただ、もともと一つのウィンドウを表示し、三つの素材の情報を載せるという仕様まで組まれている。
	public class cAdditionRecipe
	{
		private const float WINDOW_WIDTH = 200;
		private const float WINDOW_HEIGHT = 200;

		/// <summary>
		/// Passed by value to each thumbnail in createView; assigning it later does not change
		/// thumbnails already built.
		/// </summary>
		private cScrollListItem<cIngredientDB>.dCallBack m_CallBack;	// 自身が持っていた素材をタップしたときのコールバック。

		private eIngredient m_ID;
		private GameObject m_Parent;
		private GameObject m_Window;
		private GameObject m_CaptionIngredient;		// 「追加素材」という文字の書かれた2dオブジェクト。
		private GameObject m_CaptionNumber;			// 「タップで選択」という文字の書かれた2dオブジェクト。
		/// <summary>
		/// Also bounds the loop in destroyView; resetting it to 0 there lets destroyView run again
		/// without touching the cleared entries.
		/// </summary>
		private int m_IngredientNumber;				// 素材数。
		private cIngredientThumbnail[] m_Thumbs;	// 素材アイコン。

		public cAdditionRecipe()
		{
		}

		public void setIngredient( eIngredient id )
		{
			m_ID = id;
			createView();
		}

		public void createView()
		{
			// 生成済みなら壊しておく。
			destroyView();

			m_Parent = new GameObject( "cAdditionRecipe" );

			// The root sits at the LEFT origin while its children are laid out, and the last
			// statement of createView moves the whole group.
			cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0, 0, 0 );

			// 下地生成
			m_Window = cCommonWindow.GenerateObj( WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_Window.transform );
			// 親から見てそれぞれ10下がっている。
			cLayout.SetPosition( m_Window.transform, eLayout.LEFT, 0, 0, 10 );
			// Unity keeps the world position when a parent is assigned, so the window stays where
			// it was just placed.
			m_Window.transform.parent = m_Parent.transform;
			
			// テキストオブジェクトを拡張して汎用部分を置く。
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 24;
			cTextObj tObj = new cTextObj( param );

			// タイトル(cLayout.LEFTの下に直接張り付けてるから、Posはそのままで動く。)
			m_CaptionIngredient = tObj.GenerateObj( "追加素材", eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_CaptionIngredient.transform );
			cLayout.SetPosition( m_CaptionIngredient.transform, eLayout.LEFT, 24, 16, 0 );
			m_CaptionIngredient.transform.parent = m_Parent.transform;

			// タッチを促す案内。
			m_CaptionNumber = tObj.GenerateObj( "タップで選択", eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_CaptionNumber.transform );
			cLayout.SetPosition( m_CaptionNumber.transform, eLayout.LEFT, 24, 134, 0 );
			m_CaptionNumber.transform.parent = m_Parent.transform;

			param.fontSize = 24;
			tObj = new cTextObj( param );

			// 素材自体
			m_IngredientNumber = 1;
			m_Thumbs = new cIngredientThumbnail[ m_IngredientNumber ];

			// 倍率、0.75倍。
			float SCALE = 0.75f;

			for( int i = 0; i < m_IngredientNumber; ++i ){
				eIngredient ingredient = m_ID;

				m_Thumbs[i] = new cIngredientThumbnail();
				// 指定したコールバックを呼ばれるようにする。
				m_Thumbs[i].setTapCallBack( m_CallBack );
				m_Thumbs[i].setIngredientDB( new cIngredientDB( ingredient ) );
				// With SCALE 0.75 a 120-wide thumbnail is 90 wide, so the first one sits at (200 -
				// 90) / 2 = 55, centered in the window, and each further one 90 to the right; y 42
				// falls between the captions at 16 and 134.
				cLayout.SetPosition( m_Thumbs[i].getGameObject().transform, eLayout.LEFT, (WINDOW_WIDTH - 120*SCALE)/2 + i * 120 * SCALE, 42, 0 );
				m_Thumbs[i].getGameObject().transform.localScale = Vector3.one * SCALE;
				m_Thumbs[i].getGameObject().transform.parent = m_Parent.transform;
			}

			// 載せる。
			cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 326.5f, 220f, -200 );
		}

		// レシピを壊す。
		public void destroyView()
		{
			if( m_Window != null ){
				GameObject.Destroy( m_Window );
				m_Window = null;
			}
			if( m_CaptionIngredient != null ){
				GameObject.Destroy( m_CaptionIngredient );
				m_CaptionIngredient = null;
			}
			if( m_CaptionNumber != null ){
				GameObject.Destroy( m_CaptionNumber );
				m_CaptionNumber = null;
			}

			// 素材を破棄する。
			for( int i = 0; i < m_IngredientNumber; ++i ){
				// Entries are non-null here only because createView filled exactly
				// m_IngredientNumber of them.
				m_Thumbs[i].destroyView();
				m_Thumbs[i] = null;
			}

			m_IngredientNumber = 0;

			Utility.destroy( ref m_Parent );
		}

		// GameObjectを返す。タップ範囲などを解析したければ自分で配置しなおさないと。。
		public GameObject getGameObject(){ return m_Parent; }

		//------------------------------------------
		// 素材をタップしたときのコールバック設定
		//------------------------------------------
		public void setCallBack( cScrollListItem<cIngredientDB>.dCallBack call_back ){ m_CallBack = call_back; }
	}
}
