/*
 * Builds a panel describing one ingredient: a common window frame, the name, three caption/value
 * rows for materia growth, attack and attack speed, a thumbnail and a title bar line.
 * setIngredient rebuilds only when a different data object is passed. createView always tears down
 * the previous objects through destroyView first, then places every part relative to one parent
 * object. Finally it moves that parent, and all parts move with it. getGameObject exposes that
 * parent.
 */
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using UnityEngine;

namespace Rebirth1.Custom
{
	//----------------------------------------------------------------------------
	/*!	@brief	素材の詳細情報表示窓
	*/
	//----------------------------------------------------------------------------
	public class cIngredientDetailWindow
	{
		//--------------------------------------------------------------------
		// 見た目の数値
		//--------------------------------------------------------------------
		const	float WINDOW_WIDTH		= 640.0f;
		const	float WINDOW_HEIGHT		= 210.0f;




		//--------------------------------------------------------------------
		// 変数
		//--------------------------------------------------------------------

		// データ
		cIngredientDB	m_Data;

		// ゲームオブジェクト
		GameObject		m_Parent;					// 親になるオブジェクト
		GameObject		m_Window;					// 窓になるオブジェクト
		GameObject		m_Name;						// 名前用のゲームオブジェクト
		GameObject		m_GradeCaption;				// マテリア成長の補正表記
		GameObject		m_GradeValue;				// マテリア成長の補正値
		GameObject		m_AttackCaption;			// 攻撃力の補正表記
		GameObject		m_AttackValue;				// 攻撃力の補正値
		GameObject		m_SpeedCaption;				// 攻撃速度の補正表記
		GameObject		m_SpeedValue;				// 攻撃速度の補正
		GameObject		m_TitleBar;					// タイトルバー
		cIngredientThumbnail m_Thumbnail;			// 情報を表示するオブジェクト



		//------------------------------------------------------------------------
		/*!	@brief	データ確保
		*/
		//------------------------------------------------------------------------
		public void setIngredient( cIngredientDB data )
		{
			// 別データなら作り直す
			if( data != m_Data )
			{
				// The comparison is by reference, so passing the same object again does not
				// rebuild even if its values changed. Passing null clears the view, because
				// createView stops right after destroying.
				m_Data = data;
				createView();
			}
		}



		//------------------------------------------------------------------------
		/*!	@brief	情報表示窓の生成
		*/
		//------------------------------------------------------------------------
		public void createView()
		{
			// 削除
			destroyView();
			// 生成すべきでないとき処理を飛ばす
			if( m_Data == null )
			{
				return;
			}
			// 親を生成
			m_Parent = new GameObject( "cIngredientDetailWindow" );
			// Children are positioned while the parent sits at the left origin, so their layout
			// coordinates act as offsets inside the window. The parent is moved to its final place
			// only at the end of createView.
			Rebirth1.Sys.cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0, 0, 0 );

			// 窓生成
			m_Window = cCommonWindow.GenerateObj( WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_Window.transform );
			// A z of 10 puts the frame behind the text, which uses 0, and the thumbnail, which
			// uses -1.
			cLayout.SetPosition( m_Window.transform, eLayout.LEFT, 0, 0, 10.0f );
			m_Window.transform.parent = m_Parent.transform;

			// 文字に必要なパラメータ
			cTextObjParam param = new cTextObjParam();
			// mng1 at size 22 renders the captions and values, and mng2 at size 26 renders the
			// name.
			param.fontSize = 22;
			cTextObj mng1 = new cTextObj( param );
			param.fontSize = 26;
			cTextObj mng2 = new cTextObj( param );
			param.fontSize = 18;
			cTextObj mng3 = new cTextObj( param );

			// 名前
			m_Name = mng2.GenerateObj( m_Data.getName(), eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_Name.transform );
			cLayout.SetPosition( m_Name.transform, eLayout.LEFT, 24, 20, 0 );
			m_Name.transform.parent = m_Parent.transform;
			// 成長補正量
			m_GradeCaption = mng1.GenerateObj( "マテリア補正 :", eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_GradeCaption.transform );
			cLayout.SetPosition( m_GradeCaption.transform, eLayout.LEFT, 160, 150, 0 );
			m_GradeCaption.transform.parent = m_Parent.transform;
			string str;
			// The power is a fraction shown as a percentage with one decimal, and values under
			// 0.5% show a dash. Example: 0.125 becomes 12.5 and is shown as "+12.5%", while 0.004
			// becomes 0.4 and shows "―".
			float pow = m_Data.getMateriaPower() * 100.0f;
			if( pow >= 0.5f )	str = "+" + pow.ToString("F1") + "%";
			else				str = "―";
			m_GradeValue = mng1.GenerateObj( str , eOriginIs.Left );
			cLayout.SetScale( m_GradeValue.transform );
			cLayout.SetPosition( m_GradeValue.transform, eLayout.LEFT, 320, 150, 0 );
			m_GradeValue.transform.parent = m_Parent.transform;
			// 攻撃力補正量
			m_AttackCaption = mng1.GenerateObj( "攻撃力 :", eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_AttackCaption.transform );
			cLayout.SetPosition( m_AttackCaption.transform, eLayout.LEFT, 160, 86, 0 );
			m_AttackCaption.transform.parent = m_Parent.transform;
			int damage = m_Data.getAttack();
			// Attack is an integer bonus, and zero or a negative value shows a dash. Example: 15
			// is shown as "+15".
			if( damage > 0 )	str = "+" + damage.ToString();
			else				str = "―";
			m_AttackValue = mng1.GenerateObj( str, eOriginIs.LEFT_TOP );
			cLayout.SetScale( m_AttackValue.transform );
			cLayout.SetPosition( m_AttackValue.transform, eLayout.LEFT, 320, 86, 0 );
			m_AttackValue.transform.parent = m_Parent.transform;
			// 攻撃速度補正量
			m_SpeedCaption = mng1.GenerateObj( "攻撃速度 :", eOriginIs.LEFT_TOP );
			// set2D performs the scale, position and parenting that the earlier rows do in three
			// separate calls.
			Rebirth1.Custom.Utility.set2D( m_SpeedCaption, eLayout.LEFT, new Vector3(160,118,0), Vector3.one, m_Parent );
			// Speed uses the same percentage rule and 0.5 threshold as the materia value.
			pow = m_Data.getSpeed() * 100.0f;
			if( pow >= 0.5f )	str = "+" + pow.ToString("F1") + "%";
			else				str = "―";
			m_SpeedValue = mng1.GenerateObj( str, eOriginIs.LEFT_TOP );
			Rebirth1.Custom.Utility.set2D( m_SpeedValue, eLayout.LEFT, new Vector3(320,118,0), Vector3.one, m_Parent );

			// ゲーム中に渡されるサムネイル管理クラス
			m_Thumbnail = new cIngredientThumbnail();
			m_Thumbnail.setData( m_Data );
			// A z of -1 brings the thumbnail in front of the window frame.
			m_Thumbnail.setPosition( eLayout.LEFT, new Vector3( 32, 72, -1 ) );
			m_Thumbnail.getGameObject().transform.parent = m_Parent.transform;

			// タイトルバー
			m_TitleBar = cCommonLine.GenerateObj( eLineKind.TWO, 616, eOriginIs.LEFT_TOP );
			Rebirth1.Custom.Utility.set2D( m_TitleBar, eLayout.LEFT, new Vector3( 12, 46, 0 ), Vector3.one, m_Parent );

			// 親の座標を調整
			cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 106.5f, 215, -200.0f );
		}

		//------------------------------------------------------------------------
		/*!	@brief	情報表示窓の削除
		*/
		//------------------------------------------------------------------------
		public void destroyView()
		{
			// ゲームオブジェクト削除
			if( m_Window		!= null )		{	GameObject.Destroy( m_Window );			m_Window		= null;	}
			// Each part is destroyed and its field cleared, so destroyView can run repeatedly or
			// before any createView. The parent goes last.
			if( m_Name			!= null )		{	GameObject.Destroy( m_Name );			m_Name			= null;	}
			if( m_GradeCaption	!= null )		{	GameObject.Destroy( m_GradeCaption );	m_GradeCaption	= null;	}
			if( m_GradeValue	!= null )		{	GameObject.Destroy( m_GradeValue );		m_GradeValue	= null;	}
			if( m_AttackCaption != null )		{	GameObject.Destroy( m_AttackCaption );	m_AttackCaption	= null;	}
			if( m_AttackValue	!= null )		{	GameObject.Destroy( m_AttackValue );	m_AttackValue	= null;	}
			Rebirth1.Custom.Utility.destroy( ref m_SpeedCaption );
			Rebirth1.Custom.Utility.destroy( ref m_SpeedValue );
			Rebirth1.Custom.Utility.destroy( ref m_TitleBar );
			// The thumbnail cleans up through its own destroyView rather than a direct Destroy.
			if( m_Thumbnail != null )			{	m_Thumbnail.destroyView();	m_Thumbnail = null;	}
			// 親削除
			if( m_Parent != null )
			{
				GameObject.Destroy( m_Parent );
				m_Parent = null;
			}
		}

		//----------------------------------------------------------
		/*!	@brief	親オブジェクト取得
		*/
		//----------------------------------------------------------
		public	GameObject	getGameObject()
		{
			// This is null before the first createView and after destroyView.
			return	m_Parent;
		}
	}
}
