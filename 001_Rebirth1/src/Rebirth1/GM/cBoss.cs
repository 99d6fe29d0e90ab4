/*
 * Holds one mission boss's combat values. It is built either from a server Model.Boss (localized
 * name, HP, table id, defence power, element attributes) or from cMissionInformation (name and HP
 * only, tableId -1, defence 0). Both constructors call init first, giving one null attack slot per
 * BOSS_ATTACK_ENUM entry and anti values of 1. Slots stay null until setAttack fills them, and
 * getAttackParam finds a slot by attack kind.
 */
using System;
using UnityEngine;
using GameEnum;
using Rebirth1.Duel;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
	/// <summary>
	/// ミッションのボス。サーバーのボスデータから作ったり、ミッション情報から直接生成したり
	/// </summary>
	public class cBoss
	{
		private const	int		ELEMENT_SIZE	= 10;	//属性耐性の定数。GameEnum.Element.Element.Size

		/// <summary> 攻撃の計算用スロットの並び。setAttack の idx はこの配列の添字 </summary>
		public static readonly cChaseStageParam.eStageParamKind[] BOSS_ATTACK_ENUM = {
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_A,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_B,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_C,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_D,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_E,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_F,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_G,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC,
			cChaseStageParam.eStageParamKind.BOSS_ATTACK_SPECIAL,
		};

		private		string				m_name;

		public cBoss( Model.Boss p )
		{
			init();
			Rebirth1_Debug.cDebug.Assert( p != null, "boss is null" );

			// EntryId is the boss data id; Id is the server table id.
			id			= cGM.intParse( p.EntryId, eDuelBoss.None );
			tableId		= cMisc.longParse( p.Id, -1 );
			m_name		= Localization.Get( p.Name );
			hp			= p.Hp;
			// Setting this before setDefence means setDefence allocates a zeroed attribute array
			// only when the model supplies none.
			elementAtr	= p.ElementAttribute;

			setDefence( p.DefencePower, null );
		}

		public cBoss( eDuelBoss id, cMissionInformation info )
		{
			init();

			this.id		= id;
			tableId		= -1;
			m_name		= info.m_BossName;
			hp			= info.m_BossHP;

			// With no element array passed, setDefence gives a zeroed 10-element defence.
			// elementAtr is still null here, so it is allocated as well.
			setDefence( 0, null );
		}

		public long tableId { get; private set; }
		public eDuelBoss id { get; private set; }
		public string name { get { return cEnemy.getNameWithoutLv( m_name ); } }
		public long hp { get; set; }
		/// <summary> HP分割。null なら分割なし </summary>
		public long[] hpDiv { get; set; }
		public float limitBreakTime { get; set; }
		public long physicDef { get; private set; }
		public long[] elementDef { get; private set; }
		public ElementAttribute[] elementAtr { get; private set; }
		public cAttackParam[] attackParam { get; private set; }
		public float antiValueOfWeapon { get; set; }
		public float antiValueOfBike { get; set; }

		private void init()
		{
			attackParam		= new cAttackParam[ BOSS_ATTACK_ENUM.Length ];
			antiValueOfWeapon	= 1f;
			antiValueOfBike		= 1f;
		}

		/// <summary> 防御力と防御属性をセット </summary>
		public void setDefence( long physic, long[] element )
		{
			// A null element array becomes ELEMENT_SIZE zeros. A non-null array is stored by
			// reference whatever its length.
			if( element == null ) element = new long[ ELEMENT_SIZE ];
			if( elementAtr == null ) elementAtr = new ElementAttribute[ ELEMENT_SIZE ];
			physicDef	= physic;
			elementDef	= element;
		}

		/// <summary> 攻撃力と攻撃属性をセット </summary>
		public void setAttack( int idx, long physic, long[] element )
		{
			// Indices outside 0..10 are ignored silently, leaving every slot unchanged.
			if( ( idx < 0 ) || ( idx >= attackParam.Length ) ) return;
			// The current antiValueOfBike is passed as a float value, so changing it later does
			// not reach slots that are already set.
			attackParam[idx]	= new cAttackParam( physic, element, antiValueOfBike );
		}

		/// <summary> 攻撃の種類から計算用スロットを取得。無ければ null </summary>
		public cAttackParam getAttackParam( cChaseStageParam.eStageParamKind kind )
		{
			// For example, BOSS_ATTACK_NA is at index 7 and returns attackParam[7]. A kind not in
			// the array returns null, and so does a slot that setAttack never filled.
			int idx = Array.IndexOf( BOSS_ATTACK_ENUM, kind );
			return idx < 0 ? null : attackParam[idx];
		}
	}
}
