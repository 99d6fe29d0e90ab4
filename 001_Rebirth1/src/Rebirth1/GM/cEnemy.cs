/*
 * Builds one enemy description shared by duel and chase code, either from a master-data
 * Model.Enemy or from a bare eChaseEnemy. Both constructors run init first, so the five attack
 * slots and both anti-values exist before anything else. Both then end with setDefence, which
 * fills in default element arrays and builds defenceParam. defenceParam and attackParam receive
 * antiValueOfWeapon and antiValueOfBike as the floats current at build time, so set those
 * properties before calling setDefence or setAttack. The shown name is cut at a "Lv" suffix on
 * every read.
 */
using System;
using UnityEngine;
using GameEnum;
using Rebirth1.Duel;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
	/// <summary>
	/// デュエル、チェイスで共通に使う敵のクラス
	/// 敵のマスターデータから作ったり、直接生成したり
	/// </summary>
	public class cEnemy
	{
		private const	int		ELEMENT_SIZE	= 10;	//属性耐性の定数。10の根拠は、GameEnum.Element.Element.Size
		public	const	int		ATTACK_SIZE		= 5;	//武器の攻撃力の要素数。

		private		Model.Enemy			m_enemy;
		private		string				m_name;

		public cEnemy( Model.Enemy p )
		{
			init();

			Rebirth1_Debug.cDebug.Assert( p != null, "enemy is null" );

			m_enemy	= p;

			// id comes from the asset name, not from p.Id. tableId keeps p.Id parsed as a number
			// with -1 as the default argument, the same value the chase constructor sets.
			id			= enemyToId( p );
			tableId		= cMisc.longParse( p.Id, -1 );	//IDはintでくると思ったらstring。

			m_name		= Localization.Get( p.Name );	//Locarization		:Rebirth1/ローカライズ名

			hp			= p.Hp;
			elementAtr	= p.ElementAttribute;

			setLimitPoint( (int)p.LimitPoint );

			// The public overload passes the elementAtr just set from p.ElementAttribute, so the
			// model's attribute array is kept; only a null one is replaced.
			setDefence( 0, null );
		}

		public cEnemy( eChaseEnemy id )
		{
			init();

			m_enemy		= null;
			this.id		= id;

			m_name		= cChaseEnemyData.getName(id);

			tableId		= -1;

			// This path leaves hp at 0 and uses limit point 1; the three-argument setDefence call
			// below gives fresh default arrays for both element defence and attributes.
			setLimitPoint( 1 );

			setDefence( 0, null, null );
		}

		public long tableId {
			get;	//enemyテーブルで使うID
			private set;
		}

		public eChaseEnemy id {
			get;
			private set;
		}

		public string name {
			get {
				return	getNameWithoutLv( m_name );
			}
		}

		public int limitPoint {
			get;
			private set;
		}

		public float limitPointOfDead {
			get;
			private set;
		}


		/// <summary> Limitpointをセットして、そこから殺された時の限界点の値等を計算する </summary>
		public void setLimitPoint( int num )
		{
			limitPoint			= num;
			// Recomputed from num on every call, so the two values stay in step; neither has a
			// public setter.
			limitPointOfDead	= cBattleParam.GetLimitPoint( num, 1.0f );
		}

		/// <summary> 現在HP </summary>
		public long hp {
			get;
			set;
		}

		/// <summary> 物理防御 </summary>
		public long physicDef {
			get;
			set;
		}

		/// <summary> 属性防御配列 </summary>
		public long[] elementDef {
			get;
			private set;
		}

		/// <summary> 属性配列 </summary>
		public ElementAttribute[] elementAtr {
			get;
			private set;
		}

		/// <summary> 防御の計算用スロット </summary>
		public cDefenceParam defenceParam {
			get;
			private set;
		}


		/// <summary> 攻撃の計算用スロット </summary>
		public cAttackParam[] attackParam {
			get;
			private set;
		}

		/// <summary> 銃器の防御値と属性防御のかかる比率 </summary>
		public float antiValueOfWeapon {
			get;
			set;
		}

		/// <summary> バイクによる攻撃の際に、属性攻撃のかかる比率 </summary>
		public float antiValueOfBike {
			get;
			set;
		}

		private void init()
		{
			attackParam		= new cAttackParam[ ATTACK_SIZE ];
			antiValueOfWeapon	= 1f;
			antiValueOfBike		= 1f;
		}

		/// <summary> 防御力と防御属性をセット </summary>
		public void setDefence( long physic, long[] element )
		{
			setDefence( physic, element, elementAtr );
		}

		/// <summary> 防御力と防御属性と防御属性種をセット </summary>
		private void setDefence( long physic, long[] element, ElementAttribute[] atr )
		{
			// Null arrays become default-filled arrays of ELEMENT_SIZE. Non-null arrays are stored
			// by reference, so later edits made by the caller through the same array show up in
			// elementDef.
			if( element == null ) element = new long[ ELEMENT_SIZE ];
			if( atr == null ) atr = new ElementAttribute[ ELEMENT_SIZE ];

			physicDef	= physic;
			elementDef	= element;
			elementAtr	= atr;

			defenceParam	= new cDefenceParam( physicDef, elementDef, elementAtr, antiValueOfWeapon );
		}

		/// <summary>  攻撃力と攻撃属性をセット </summary>
		public void setAttack( int idx, long physic, long[] element )
		{
			// An index outside 0 to 4 is ignored without error, and slots never set keep the
			// array's default.
			if( ( idx < 0 ) || ( idx >= ATTACK_SIZE ) ) return;
			attackParam[idx]	= new cAttackParam( physic, element, antiValueOfBike );
		}

		/// <summary>
		/// 敵モデルのファイル名等から、エネミーのIDを取得
		/// </summary>
		private eChaseEnemy enemyToId( Model.Enemy p )
		{
			eChaseEnemy id = eChaseEnemy.None;

			string name = p.AssetName;

			// The prefix must start at index 0, and the rest of the name is parsed as an enum
			// member name. For example, "iEnemyX" parses "X". "iEnemy" alone gives an empty
			// string, which enumParse turns into None, and so does any unmatched name.
			if( name.IndexOf( "iEnemy" ) == 0 )
			{
				int p_num	= "iEnemy".Length;

				id = cGM.enumParse( name.Substring( p_num ), id );
			}

			return	id;
		}

		public ElementAttribute[] GetAttribute()
		{
			return	elementAtr;
		}

		/// <summary> LvXX　を消します。 </summary>
		public static string	getNameWithoutLv( string name )
		{
			// Only a "Lv" after the first character cuts the name, and one space before it is also
			// removed. For example, "Guard Lv12" has idx 6, drops to 5 for the space and returns
			// "Guard", while "Lv3" is returned unchanged.
			int idx	= name.IndexOf( "Lv" );

			//Lvが1文字目以降にあるか
			if( idx > 0 )
			{
				//	Lvの手前にスペースがある場合
				if( name[ idx - 1 ] == ' ' ) idx--;

				return	name.Substring( 0, idx );
			}

			return	name;
		}

	}
}
