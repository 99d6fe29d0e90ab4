/*
 * Spawns floating damage numbers. generateObj instantiates a prefab, swaps its placeholder objects
 * for numbers built from digit sprites of the shared chase/duel atlas, tints them by effect type,
 * plays the open animation and adds the result under the GUI root. createNumber lays the digits
 * out right to left, lowest digit first, then shifts every child so the group fits the requested
 * origin. calcLength measures the same row without building it. Each instance loads the prefab
 * once, in its constructor.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
/// <summary>
/// Builds floating enemy damage numbers from digit sprites of the chase/duel atlas.
/// </summary>
public class cEnemyDamagePanel
{
	///	プレハブのパス
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/EnemyDamagePanel/EnemyDamagePanel.prefab";
	///	ダメージ数字のスプライト名の頭
	const string				NUMBER_PREFIX = "dmgf_";

	GameObject					m_prefab;

	public cEnemyDamagePanel()
	{
		m_prefab	= cResources.Load(PREFAB_PATH) as GameObject;
		cDebug.Assert( m_prefab != null, "no prefab" );
	}

	///	----------------------------------------------------------------------
	///	生成　全力なら数字を２枚重ねて EnemyDamageOpen2、それ以外は EnemyDamageOpen1
	///	----------------------------------------------------------------------
	public GameObject	generateObj(int damage, Vector3 pos, bool isFullPow, cChaseAttackInfo.eEffectType damageType)
	{
		GameObject obj	= GameObject.Instantiate( m_prefab ) as GameObject;
		obj.transform.position = pos;
		cLayout.SetScale( obj.transform );

		mbEnemyDamagePanel panel = obj.GetComponent<mbEnemyDamagePanel>();
		// Without the script or both placeholders the prefab is still shown and added, only with
		// no digits and no animation.
		if( panel != null && panel.m_numA != null && panel.m_numB != null )
		{
			Color col = getColor( damageType );
			// A normal hit scales the single number to 0.75; a full-power hit keeps full size and
			// also fills m_numB, so two copies overlap.
			panel.m_numA = replaceNumber( panel.m_numA, damage, col, isFullPow ? 1f : 0.75f );
			if( isFullPow )
			{
				panel.m_numB = replaceNumber( panel.m_numB, damage, col, 1f );
			}
			if( panel.m_anim != null )
			{
				panel.playAnim( isFullPow ? "EnemyDamageOpen2" : "EnemyDamageOpen1" );
			}
		}

		cGUIRoot.Add( obj );
		return obj;
	}

	///	置き場所のオブジェクトを数字に差し替える
	static GameObject	replaceNumber( GameObject oldObj, int damage, Color col, float scale )
	{
		GameObject num = createNumber( damage, eOriginIs.CENTER );
		// The number takes over the placeholder's name, parent and local position; after that the
		// placeholder is destroyed and the field points at the number.
		num.name = oldObj.name;
		num.transform.parent		= oldObj.transform.parent;
		num.transform.localPosition	= oldObj.transform.localPosition;
		num.transform.localScale	= new Vector3( scale, scale, 1 );
		cAssist.changeColor( num, col );
		GameObject.Destroy( oldObj );
		return num;
	}

	///	効果の種類による数字の色
	static Color	getColor( cChaseAttackInfo.eEffectType type )
	{
		switch( type )
		{
			case cChaseAttackInfo.eEffectType.WEAK:
			case cChaseAttackInfo.eEffectType.WEAK2:
				// Weak hits get RGB 249, 219, 15 out of 255.
				return new Color( 249/255f, 219/255f, 15/255f, 1f );
			case cChaseAttackInfo.eEffectType.RESIST:
			case cChaseAttackInfo.eEffectType.ABSORB:
			case cChaseAttackInfo.eEffectType.NO_EFFECT:
			case cChaseAttackInfo.eEffectType.NO_EFFECT2:
				return Color.gray;
		}
		// Every other effect type stays white.
		return Color.white;
	}

	///	----------------------------------------------------------------------
	///	数値からダメージ数字を生成
	///	same_width = どれも同じ幅にする　same_height = 背の低い数字を縦の中央に寄せる
	///	----------------------------------------------------------------------
	public static GameObject createNumber( long number, eOriginIs origin, bool same_width=false, bool same_height=false )
	{
		return createNumber( NUMBER_PREFIX, number, origin, same_width, same_height );
	}

	///	prefix + 数字 のスプライトで生成（右端から左へ並べ、アンカーで調整）
	public static GameObject createNumber( string prefix, long number, eOriginIs origin, bool same_width, bool same_height )
	{
		GameObject nums = new GameObject( "DamageNumber" );
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;

		float x = 0;
		float maxHei = 0;
		System.Collections.Generic.List<float> heights = new System.Collections.Generic.List<float>();
		// A do-while loop, so zero still yields one digit, "0".
		do
		{
			// Digits come lowest first: 305 gives 5, then 0, then 3, each placed further left.
			long num = number % 10;
			number /= 10;

			string name = prefix + num;
			cAtlasInfo info = atlas.GetInfo( name );

			float wid = 64f;
			float ofs = 0f;
			if( same_width == true )
			{
				// With same_width every digit takes a 64-wide slot and is centered in it; a
				// 40-wide digit is moved left by (64 - 40) / 2 = 12.
				ofs = -(wid - info.texWid) / 2f;
			}
			else
			{
				wid = info.texWid;
			}

			GameObject obj = atlas.GenerateObj( name, eOriginIs.RIGHT_TOP, 0, 0, false );
			obj.transform.parent				= nums.transform;
			// Each sprite is anchored at its right top corner and placed at -x, so the row grows
			// leftward from local 0.
			obj.transform.localPosition			= new Vector3( -(x) + ofs, 0f, 0f );
			obj.transform.localScale			= Vector3.one;

			x += wid;
			maxHei	= Mathf.Max( maxHei, (float)info.texHei );
			heights.Add( (float)info.texHei );
		} while( number > 0 );

		// Children are in creation order, so heights[i] belongs to child i.
		for( int i=0; i<nums.transform.childCount; ++i )
		{
			Transform child = nums.transform.GetChild( i );
			Vector3 pos = child.localPosition;
			if( same_height == true )
			{
				// A shorter digit drops by half the difference, which centers it on the tallest
				// digit.
				pos.y -= (maxHei - heights[i]) / 2f;
			}
			switch( origin )
			{
				case eOriginIs.Bottom:
				case eOriginIs.LEFT_BOTTOM:
				case eOriginIs.CENTER_BOTTOM:
				case eOriginIs.RIGHT_BOTTOM:
					// The row hangs down from y 0, so a bottom origin lifts it by the full height
					// and a middle origin by half; top origins need no vertical shift.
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
					// By now x is the total row width: left origins move the row right by all of
					// it and center origins by half; right origins stay as they are.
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

	///	prefix + 数字 のスプライトで並べたときの全幅
	public static float calcLength( string prefix, long number )
	{
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;
		float x = 0;
		do
		{
			// Always adds up texture widths, which matches createNumber without same_width.
			x += atlas.GetInfo( prefix + ( number % 10 ) ).texWid;
			number /= 10;
		} while( number > 0 );
		return x;
	}
}

}	///	namespace Rebirth1.Common
