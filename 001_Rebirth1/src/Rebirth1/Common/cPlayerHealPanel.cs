/*
 * Spawns floating heal numbers from the enemy damage panel prefab, which the constructor loads
 * once. generateObj instantiates the prefab at a world position and swaps its m_numA placeholder
 * for a green number built by createNumber. It then plays the opening animation and hands the
 * object to cGUIRoot. createNumber lays out one atlas sprite per decimal digit from right to left,
 * then shifts all of them to match the requested anchor.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
public class cPlayerHealPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	///	プレハブのパス
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/EnemyDamagePanel/EnemyDamagePanel.prefab";

	///	----------------------------------------------------------------------
	///	メンバ変数
	///	----------------------------------------------------------------------
	cCommonString				m_genNum1;
	cCommonString				m_genNum2A;
	cCommonString				m_genNum2B;

	GameObject					m_prefab;

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public cPlayerHealPanel()
	{
		m_genNum1 = new cCommonString( eFont.NRODIN1 );
		m_genNum1.readAttr( "f32 c#ffffff e#2e2e2e" );

		m_genNum2A = new cCommonString( eFont.NRODIN1 );
		m_genNum2A.readAttr( "f68 c#f9db0f e#c70000" );

		m_genNum2B = new cCommonString( eFont.NRODIN1 );
		m_genNum2B.readAttr( "f68 c#f9720f e#c70000" );

		m_prefab	= cResources.Load(PREFAB_PATH) as GameObject;
		cDebug.Assert( m_prefab != null, "no prefab" );
	}

	///	----------------------------------------------------------------------
	///	生成
	///	----------------------------------------------------------------------
	public GameObject	generateObj(int damage, Vector3 pos, bool isFullPow)
	{
		GameObject obj	= GameObject.Instantiate( m_prefab ) as GameObject;
		// Subtracting -1 moves z up by one unit; for example, 10 becomes 11.
		pos.z -= -1;
		obj.transform.position = pos;
		cLayout.SetScale( obj.transform );


		float scale	= 0.75f;
		isFullPow = false;

		mbEnemyDamagePanel hoge = obj.GetComponent<mbEnemyDamagePanel>();
		// The number swap runs only when the component and both number slots exist. Otherwise the
		// plain prefab instance is still added to cGUIRoot and returned.
		if( hoge != null && hoge.m_numA != null && hoge.m_numB != null )
		{

			///	５桁用の文字をイメレジで生成
			string str	= damage.ToString();

			///	アニメ名
			string animName;

			///	桁数に合わせて配置
			{
				// Replaces the placeholder in place. The new number takes the old one's parent and
				// local position, is scaled to 0.75 and tinted green, and then the placeholder is
				// destroyed.
				if( isFullPow == false )
				{
					///	元のオブジェクトを記録
					GameObject oldObj = hoge.m_numA;

					///	新生成
					hoge.m_numA	= cPlayerHealPanel.createNumber( damage, eOriginIs.CENTER );
					hoge.m_numA.transform.parent	= oldObj.transform.parent;
					hoge.m_numA.transform.localPosition	= oldObj.transform.localPosition;
					hoge.m_numA.transform.localScale	= new Vector3(scale, scale, 1 );

					///	色
					cAssist.changeColor( hoge.m_numA, Color.green );

					///	旧生成を削除
					GameObject.Destroy( oldObj );

					animName	= "EnemyDamageOpen1";
				}
				else
				{
					scale	= 1f;
					///	元のオブジェクトを記録
					GameObject oldObj = hoge.m_numA;

					///	新生成
					hoge.m_numA	= cPlayerHealPanel.createNumber( damage, eOriginIs.CENTER );
					hoge.m_numA.transform.parent	= oldObj.transform.parent;
					hoge.m_numA.transform.localPosition	= oldObj.transform.localPosition;
					hoge.m_numA.transform.localScale	= new Vector3(scale, scale, 1 );
					hoge.m_numA.name	= "numA";

					///	色
					cAssist.changeColor( hoge.m_numA, new Color( 128/255f, 255/255f, 128/255f, 255/255f ) );

					///	旧生成を削除
					GameObject.Destroy( oldObj );




					//	元のオブジェクトを記録
					GameObject oldObjB = hoge.m_numB;

					///	新生成
					hoge.m_numB	= cPlayerHealPanel.createNumber( damage, eOriginIs.CENTER );
					hoge.m_numB.transform.parent	= oldObjB.transform.parent;
					hoge.m_numB.transform.localPosition	= oldObjB.transform.localPosition;
					hoge.m_numB.transform.localScale	= new Vector3(scale, scale, 1 );
					hoge.m_numB.name	= "numB";

					///	色
					cAssist.changeColor( hoge.m_numB, new Color( 64/255f, 255/255f, 64/255f, 255/255f ) );

					///	旧生成を削除
					GameObject.Destroy( oldObjB );


					animName	= "EnemyDamageOpen2";
				}
			}

			// The animation named above plays only when the prefab has an animation component.
			if( hoge.m_anim != null )
			{
				hoge.playAnim( animName );
			}
		}

		cGUIRoot.Add( obj );
		return obj;
	}

	///	----------------------------------------------------------------------
	///	文字列から数字を生成するクラス
	///	引数：number = 数値
	///	引数：origin = アンカー
	///	引数：same_width = どれも同じ幅にするかどうか
	///	戻値：生成したオブジェクト
	///	----------------------------------------------------------------------
	public static GameObject createNumber( int number, eOriginIs origin, bool same_width=false )
	{
		// Children are added in order from the least to the most significant digit.
		GameObject nums = new GameObject( "DamageNumber" );

		///	アトラスインスタンスを取得
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;

		///	桁数に合わせて配置

		float x = 0;

		float maxHei = 0;
		// The do-while makes 0 still produce a single digit sprite.
		do
		{

			// Digits are taken from the right: 407 gives 7, then 0, then 4.
			int num = number % 10;
			number /= 10;


			///	数字のスペックから矩形ピクセルサイズを化―
			string name = "dmgf_" + num;
			cAtlasInfo info = atlas.GetInfo( name );

			float wid = 64f;
			float ofs = 0f;

			///	同じ幅にする場合は幅の中で中央に寄せる
			if( same_width == true )
			{
				// With same_width, each digit gets a 64-unit slot and is shifted to sit centered
				// in it; a 40-wide glyph gets ofs -12.
				ofs = -(wid - info.texWid) / 2f;
			}
			else
			{
				wid = info.texWid;
			}

			///	生成
			GameObject obj = atlas.GenerateObj( name, eOriginIs.RIGHT_TOP, 0, 0, false );
			obj.transform.parent				= nums.transform;
			obj.transform.localPosition			= new Vector3( -(x) + ofs, 0f, 0f );
			obj.transform.localScale			= Vector3.one;

			// After the loop, x holds the total width and maxHei the tallest digit; the anchor
			// pass below uses both.
			x += wid;
			maxHei	= Mathf.Max( maxHei, (float)info.texHei );


		} while( number > 0 );
	
		///	アンカーによって調整＋色変え
		for( int i=0; i<nums.transform.childCount; ++i )
		{
			Transform child = nums.transform.GetChild( i );
			Vector3 pos = child.localPosition;
			switch( origin )
			{
				case eOriginIs.Bottom:
				case eOriginIs.LEFT_BOTTOM:
				case eOriginIs.CENTER_BOTTOM:
				case eOriginIs.RIGHT_BOTTOM:
					// Bottom anchors raise every digit by the full height and middle anchors by
					// half of it. Top anchors leave the top edge at 0.
					pos.y	+= maxHei;
					break;
				case eOriginIs.Center:
				case eOriginIs.LEFT_MIDDLE:
				case eOriginIs.CENTER:
				case eOriginIs.RIGHT_MIDDLE:
					pos.y	+= maxHei/2f;
					break;
			}
			
			switch( origin )
			{
				case eOriginIs.Left:
				case eOriginIs.LEFT_TOP:
				case eOriginIs.LEFT_MIDDLE:
				case eOriginIs.LEFT_BOTTOM:
					// Left anchors shift by the whole width so the number starts at 0, and center
					// anchors shift by half; right anchors stay put. Example: widths 30 and 40
					// give x = 70, so CENTER moves every digit 35 to the right and the number
					// spans -35 to 35.
					pos.x	+= x;
					break;
				case eOriginIs.Center:
				case eOriginIs.CENTER_TOP:
				case eOriginIs.CENTER:
				case eOriginIs.CENTER_BOTTOM:
					pos.x	+= x/2f;
					break;
			}

			child.localPosition	= pos;

		}
		return nums;
	}


}

}	///	namespace Rebirth1.Common
