using UnityEngine;
using Rebirth1.Duel;

namespace Rebirth1.GM
{
	/// <summary>
	/// One side of a battle (player or boss): HP, limit break (0..1 over limitBreakTime seconds),
	/// limit energy and its slots, attack/defence, and the model used in the duel.
	/// </summary>
	public class cBattlePlayerParam
	{
		/// <summary>
		/// スロット1つ分のエネルギー / スロット数の上限
		/// </summary>
		const int ENERGY_PER_SLOT = 10;
		const int SLOT_MAX = 3;

		/// <summary>
		/// eChainKill 毎：必要なチェイン数、演出の数、得られるエネルギー
		/// </summary>
		static readonly int[] CHAIN_KILL_NUM	= { 0, 3, 5, 10, 20, 30, 50 };
		static readonly int[] CHAIN_KILL_EFFECT	= { 0, 1, 2, 3, 4, 5, 6 };
		static readonly int[] CHAIN_KILL_ENERGY	= { 0, 1, 2, 3, 5, 8, 10 };

		public bool		isPlayer { get; private set; }
		public string	name;
		public long		hp;
		public long		hpMax;
		public long[]	hpDiv;
		public long		limitDamageReserve;

		public cAttackParam		attackParam;
		public cAttackParam		attackParam2;	// リミットバースト
		public cAttackParam		attackParam3;	// リミットブレイク
		public cDefenceParam	defenceParam;
		public bool		isArtema;
		public float	artemaParam1;
		public float	artemaParam2;
		public float	artemaParam3;
		public int		weakPoint;
		public int		strongPoint;

		public float	limitBreak;
		public float	limitBreakTime;
		public int		slot;
		public int		energy;
		public cMateriaAction[]	materiaAction = new cMateriaAction[0];
		public cDuelPrefabUnion	ModelParam;

		public cBattlePlayerParam( long hpMax, bool isPlayer )
		{
			this.isPlayer	= isPlayer;
			initHp( hpMax, null );
		}

		public void initHp( long hp, long[] hpDiv )
		{
			this.hpMax	= hp;
			this.hp		= hp;
			this.hpDiv	= hpDiv;
		}

		/// <summary>
		/// ステージ開始：リミットとエネルギーを空にする
		/// </summary>
		public void stageStart()
		{
			limitBreak			= 0f;
			energy				= 0;
			slot				= 0;
			limitDamageReserve	= 0;
		}

		public void Revive()
		{
			hp					= hpMax;
			limitDamageReserve	= 0;
		}

		/// <summary>
		/// 経過秒を足す (負で減らす)。limitBreakTime 秒で 1 になる
		/// </summary>
		public void addLimitBreak( float time )
		{
			if( limitBreakTime <= 0f ) return;
			limitBreak = Mathf.Clamp01( limitBreak + time / limitBreakTime );
		}

		/// <summary>
		/// エネルギーからスロット (小数はゲージの途中)
		/// </summary>
		public static float GetSlot( int energy )
		{
			return Mathf.Min( (float)energy / ENERGY_PER_SLOT, SLOT_MAX );
		}

		public static eChainKill getChainKill( int num )
		{
			int kind = 0;
			for( int i = 0; i < CHAIN_KILL_NUM.Length; ++i ){
				if( num >= CHAIN_KILL_NUM[i] ) kind = i;
			}
			return (eChainKill)kind;
		}

		public static int getChainKillEffect( eChainKill kind )
		{
			return CHAIN_KILL_EFFECT[(int)kind];
		}

		public static int getChainKillEnergy( eChainKill kind )
		{
			return CHAIN_KILL_ENERGY[(int)kind];
		}
	}
}
