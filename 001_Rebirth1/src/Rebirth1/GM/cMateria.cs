/*
 * Holds one materia's state, filled in by one of two initialize overloads. initialize(id, serial)
 * takes starting values from cMateriaDB at level 1. initialize(mat) copies a Model.Materia record
 * and keeps it in m_materia, so name, rarity and max level then come from that record instead of
 * the master data. addExp compares cumulative experience against s_LevelTable and recomputes HP
 * and attack for each level gained. Those stats are interpolated linearly between the master's
 * initial and grown values. Flags are packed as bits of one int, and static helpers map materia
 * ids to actions and actions to action kinds.
 */
using System;
using UnityEngine;
using GameEnum;
using Rebirth1.Duel;
using Rebirth1.Model;

namespace Rebirth1.GM
{
	public class cMateria
	{
		/// <summary>
		/// Length of elementAtk, indexed by the int value of GameEnum.Element; setAttack ignores
		/// elements outside 0 to 9.
		/// </summary>
		const int ELEMENT_SIZE = 10;
		Duel.eMateria		m_ID;
		bool				m_isBurst;
		int					m_SerialNumber;
		int					m_Level;
		public long			m_Exp;
		int					m_SynthesisExp;		// 合成していると経験値が増える.
		long				m_Attack;	// am12.ability.base.attackにしていたら駄目だった.
		long				m_Hp;
		Duel.eAbility		m_Ability;
		int					m_AbilityLevel;
		int					m_AbilityPoint;
		/// <summary>
		/// One bit per eMateriaFlag value, read by checkFlag and written by setFlag.
		/// </summary>
		int					m_Flags;

		float				m_RecoveryTime;
		
		public long physicAtk{get;private set;}
		public long[] elementAtk{get;private set;}
		public GameEnum.Element element{get;private set;}
		public float Probability{get;private set;}
		public float Duration{get;private set;}
		public long Value2{get;private set;}
		public long Value3{get;private set;}

		public bool checkFlag( eMateriaFlag flag )
		{
			// C# uses only the low five bits of an int shift count, so this matches setFlag's
			// explicit & 31; flag values of 32 or more share bits with lower ones.
			return ( ( m_Flags & ( 1 << (int)flag ) ) != 0 );
		}
		
		/// <summary>
		/// フラグを立てる.
		/// </summary>
		/// <param name="flag">Flag.</param>
		/// <param name="sw">If set to <c>true</c> sw.</param>
		public void setFlag( eMateriaFlag flag, bool sw )
		{
			if( sw == true ){
				m_Flags |= ( 1 << ( (int)flag & 31 ) );
			}else{
				m_Flags &= ~( 1 << ( (int)flag & 31 ) );
			}
		}
		
		public float getRecoveryTime()
		{
			return m_RecoveryTime;
		}

		public string m_StrId;
		public long m_NextExp;
		
		public string getStrId(){return m_StrId;}
		public long getNextExp(){return m_NextExp;}
		
		/// <summary>
		/// These defaults stay in place after initialize(id, serial), which never sets Probability,
		/// Duration, Value2 or Value3; only initialize(mat) overwrites them.
		/// </summary>
		public cMateria()
		{
			m_materia = null;
			setLimitPoint( 1 );
			Probability		= 0.4f;
			Duration		= 3.0f;
			Value2			= 100;
			Value3			= 100;
		}
		public int limitPoint{get;private set;}
		public float[] limitPointOfDamage{get;private set;}
		/// <summary>
		/// Keeps the count and the damage array that cBattleParam returns for it together, so the
		/// two always match.
		/// </summary>
		void setLimitPoint( int num )
		{
			limitPoint = num;
			limitPointOfDamage = cBattleParam.GetLimitPointOfDamage( num );
		}
		
		/// <summary>
		/// m_materia stays null on this path, so name, rarity and max level are read from
		/// cMateriaDB. A negative master cost sets the JustAsSynthesisIngredient flag; no line here
		/// clears it.
		/// </summary>
		public void initialize( Duel.eMateria id, int serial )
		{
			m_ID = id;
			m_isBurst = _isBurst( id );
			m_SerialNumber = serial;
			if( cMateriaDB.getCost( id ) < 0 ){
				setFlag( eMateriaFlag.JustAsSynthesisIngredient, true );
			}
			m_Level = 1;
			m_Exp = 0;
			m_Hp = cMateriaDB.getInitialHp( id );
			m_Ability = cMateriaDB.getAbility( id );
			m_AbilityLevel = 1;
			m_AbilityPoint = 0;
			m_RecoveryTime = 1f;
			
			element = cMateriaDB.getElement( m_ID );
			m_Attack = cMateriaDB.getInitialAttack( id );
			// Puts the whole initial attack into the materia's own element slot and zeroes
			// physical attack.
			setAttack( m_Attack, element );
		}

		/// <summary>
		/// Replaces elementAtk with a fresh zeroed array each call, so values from an earlier call
		/// or from a record are discarded.
		/// </summary>
		void setAttack( long power, GameEnum.Element element )
		{
			physicAtk = 0;
			elementAtk = new long[ ELEMENT_SIZE ];
			int index = (int)element;
			if( index >= 0 && index < ELEMENT_SIZE ){
				elementAtk[ index ] = power;
			}
		}

		// マスターから取得するパラメータ.
		static int[]	s_LevelTable = new int[]{
			0, 100, 570, 1570, 3230, 5650, 8910, 13110, 18300, 24570, 	31980, 40590, 50450, 61630, 74170, 88130, 103570, 120520, 139030, 159150, 	180930, 204400, 229610, 256600, 285400, 316070, 348630, 383130, 419590, 458070, 	498580, 541180, 585880, 632730, 681760, 733000, 786490, 842250, 900310, 960720, 	1023490, 1088670, 1156270, 1226330, 1298880, 1373940, 1451550, 1531720, 1614500, 1699910, 	1787970, 1878720, 1972170, 2068360, 2167310, 2269050, 2373600, 2480980, 2591230, 2704370, 	2820430, 2939420, 3061370, 3186310, 3314260, 3445250, 3579290, 3716410, 3856640, 4000000
		};

		public Duel.eMateria getID()
		{
			return m_ID;
		}

		public int getLevel()
		{
			return m_Level;
		}
		
		public long getAttack()
		{
			return m_Attack;
		}
		
		public long getHp()
		{
			return m_Hp;
		}
		
		public long getExp()
		{
			return m_Exp;
		}
		
		/// <summary>
		/// レベルアップしたらnot 0.
		/// </summary>
		public int addExp( int exp )
		{
			// Experience is added before the cap check, so at max level it still accumulates and
			// the method returns 0.
			m_Exp += exp;
			
			if( m_Level >= getMaxLevel() ){
				// レベルアップはできません.
				return 0;
			}
			// Level L advances only while the total is strictly above table entry L. Example:
			// level 1 with 150 experience passes 100 and reaches level 2, then stops at 570;
			// exactly 100 stays level 1. This relies on max level being at most the table's 70
			// entries.
			while( m_Level < getMaxLevel() && s_LevelTable[ m_Level ] < m_Exp ){
				m_Level ++;
				m_Hp = calcHp( m_ID, m_Level );
				m_Attack = calcAtk( m_ID, m_Level );
			}
			// On reaching the cap, experience is clamped to the entry for the last level, so max
			// level 10 leaves 24570.
			if( m_Level >= getMaxLevel() ){
				m_Exp = s_LevelTable[ m_Level-1 ];
			}
			
			// Below the cap on entry this returns the level after the loop, which is at least 1
			// whether or not it changed.
			return m_Level;
		}
		
		public int getSynthesisExp()
		{
			return m_SynthesisExp;
		}
		
		/// <summary>
		/// 経験値exp分入った場合のレベルアップ回数を返す.
		/// </summary>
		public int checkLevelUp( long exp )
		{
			// Same threshold rule as addExp, but nothing is changed. Example: level 1 with 50 held
			// plus 600 gives 650, which passes 100 and 570 but not 1570, so the result is 2.
			exp += this.m_Exp;
			int	up = 0;
			// Stops the count at getMaxLevel, as addExp stops at the cap.
			while( ( m_Level + up ) < getMaxLevel() && exp > s_LevelTable[ m_Level + up ] ){
				up ++;
			}
			return up;
		}
		
		public string getName()
		{
			// m_materia is set only by initialize(mat), and m_name is its localized record name.
			if( m_materia != null ){
				return m_name;
			}
			return Duel.cMateriaDB.getName( m_ID );
		}
		
		// GameEnum.Rarity (None, N, Np, R, Rp, ...) mapped by meaning onto Duel.eRarity.
		private static readonly Duel.eRarity[] s_rarity = {
			Duel.eRarity.Normal, Duel.eRarity.Normal, Duel.eRarity.NormalPlus, Duel.eRarity.Rare, Duel.eRarity.RarePlus,
			Duel.eRarity.SRare, Duel.eRarity.SRarePlus, Duel.eRarity.SSRare, Duel.eRarity.SSRarePlus };

		public Duel.eRarity getRarity()
		{
			if( m_materia != null ){
				// Indexed by the record's rarity as an int; values beyond the array's nine entries
				// throw.
				return s_rarity[(int)m_materia.Rarity];
			}
			return (Duel.eRarity)Duel.cMateriaDB.getRarity( m_ID );
		}

		public short getMaxLevel()
		{
			if( m_materia != null ){
				return (short)m_materia.MaxLevel;
			}
			return Duel.cMateriaDB.getMaxLevel( m_ID );
		}
		
		public int getInitialAttack()
		{
			return Duel.cMateriaDB.getInitialAttack( m_ID );
		}
		
		public int getGrownAttack()
		{
			return Duel.cMateriaDB.getGrownAttack( m_ID );
		}
		
		public int getInitialHp()
		{
			return Duel.cMateriaDB.getInitialHp( m_ID );
		}
		
		public int getGrownHp()
		{
			return Duel.cMateriaDB.getGrownHp( m_ID );
		}
		
		public GameEnum.Element getElement()
		{
			return element;
		}
		
		public Duel.eAbility getAbility()
		{
			return Duel.cMateriaDB.getAbility( m_ID );
		}
		
		public int getCost()
		{
			return Duel.cMateriaDB.getCost( m_ID );
		}
		
		/// <summary>
		/// レベルアップに必要な経験値の残量を取得する.
		/// </summary>
		public long getExpDeficiency4NextLevel()
		{
			int level = getLevel();
			if( level >= getMaxLevel() ){
				return 0;
			}
			// Uses addExp's threshold, e.g. level 1 with 50 experience
			// gives 100 − 50 = 50.
			return ( s_LevelTable[ level ] - getExp() );
		}
		
		/// <summary>
		/// レベルからレベルアップ用経験値を求める.
		/// </summary>
		public static int getLevelUpExp( int level )
		{
			// Experience span of one level. Level 2 gives 570 − 100 = 470; levels below 1 or at 70
			// and above give 0.
			if( ( level < 1 ) || ( level >= s_LevelTable.Length ) ){
				return 0;
			}
			
			return ( s_LevelTable[ level ] - s_LevelTable[ level - 1 ] );
		}
		
		/// <summary>
		/// Cumulative experience at which the level starts, so level 3 gives 570.
		/// </summary>
		public static int getLevelUpTotalExp( int level )
		{
			if( ( level < 1 ) || ( level >= s_LevelTable.Length ) ){
				return 0;
			}
			
			return ( s_LevelTable[ level - 1 ] );
		}
		
		/// <summary>
		/// Linear interpolation from initial HP at level 1 to grown HP at max level, multiplying
		/// before dividing so that only the final division truncates. Initial 100, grown 1000, max
		/// level 10, level 5: 900 × 4 / 9 = 400, giving 500. With max level 1 the divisor is 0, so
		/// initial HP is returned.
		/// </summary>
		public static long calcHp( Duel.eMateria id, int level )
		{
			long	min = Duel.cMateriaDB.getInitialHp( id );
			long	max = Duel.cMateriaDB.getGrownHp( id );
			long	diff = max - min;
			long	maxLevel = Duel.cMateriaDB.getMaxLevel( id ) - 1;
			long	incr = diff * (long)( level - 1 );
			
			if( maxLevel > 0 ){
				incr /= maxLevel;
			}else{
				incr = 0;
			}
			
			return incr + min;
		}
		
		/// <summary>
		/// Same interpolation as calcHp, with each master value widened to long before the
		/// arithmetic.
		/// </summary>
		public static long calcAtk( Duel.eMateria id, int level )
		{
			long	min = (long)Duel.cMateriaDB.getInitialAttack( id );
			long	max = (long)Duel.cMateriaDB.getGrownAttack( id );
			long	diff = max - min;
			long	maxLevel = (long)Duel.cMateriaDB.getMaxLevel( id ) - 1;
			long	incr = diff * (long)( level - 1 );
			
			if( maxLevel > 0 ){
				incr /= maxLevel;
			}else{
				incr = 0;
			}
			
			return incr + min;
		}
		
		/// <summary>
		/// Gain from current HP to the HP calculated for the given level; negative when that
		/// level's value is lower.
		/// </summary>
		public long getGrowHp( int level )
		{
			long min = getHp ();
			long max = calcHp (getID (), level);
			return max - min;
		}

		/// <summary>
		/// Gain from current attack to the attack calculated for the given level, with the same
		/// sign rule as getGrowHp.
		/// </summary>
		public long getGrowAttack( int level )
		{
			long min = getAttack ();
			long max = calcAtk (getID(), level);
			return max - min;
		}
		
		/// <summary>
		/// Example: 150 passes entries 0 and 100 and stops at 570, giving 2; exactly 100 stops at
		/// entry 1, giving 1; 0 gives 1; above 4000000 gives 70.
		/// </summary>
		public static int getLevelByTotalExp( int exp )
		{
			// index counts the entries below exp, at least 1, as addExp does; otherwise the table
			// length is returned.
			int	index = 0;
			for( int i = 0; i < s_LevelTable.Length; i ++ ){
				if( s_LevelTable[ i ] >= exp ){
					return Math.Max( index, 1 );
				}
				index ++;
			}
			return s_LevelTable.Length;
		}
		
		public eMateriaAction getMateriaAction()
		{
			return _getMateriaAction( m_ID );
		}
		
		public eMateriaActionKind getMateriaActionKind()
		{
			// Goes through the action, so ids that fall to the default action get FIRE's kind,
			// ATTACK_CURE.
			eMateriaAction action = _getMateriaAction( m_ID );
			return _getMateriaActionKind( action );
		}
		
		public bool isBurst()
		{
			return m_isBurst;
		}

		public static eMateriaAction _getMateriaAction( Duel.eMateria id )
		{
			switch( id ){
			// The default label shares Fire01's return, so any id not listed maps to FIRE.
			default:
			case Duel.eMateria.Fire01:		return eMateriaAction.FIRE;
			case Duel.eMateria.Fire02:
			case Duel.eMateria.Fire02_02:
			case Duel.eMateria.Fire02_03:
			case Duel.eMateria.Fire02_04:
			case Duel.eMateria.Fire02_05:	return eMateriaAction.FIRA;
			case Duel.eMateria.Fire03:
			case Duel.eMateria.Fire03_02:
			case Duel.eMateria.Fire03_03:
			case Duel.eMateria.Fire03_04:
			case Duel.eMateria.Fire03_05:	return eMateriaAction.FIRAGA;
			case Duel.eMateria.Blizzard01:
			case Duel.eMateria.Blizzard01_02:
			case Duel.eMateria.Blizzard01_03:
			case Duel.eMateria.Blizzard01_04:
			case Duel.eMateria.Blizzard01_05:	return eMateriaAction.BLIZZARD;
			case Duel.eMateria.Blizzard02:
			case Duel.eMateria.Blizzard02_02:
			case Duel.eMateria.Blizzard02_03:
			case Duel.eMateria.Blizzard02_04:
			case Duel.eMateria.Blizzard02_05:	return eMateriaAction.BLIZZARA;
			case Duel.eMateria.Blizzard03:
			case Duel.eMateria.Blizzard03_02:
			case Duel.eMateria.Blizzard03_03:
			case Duel.eMateria.Blizzard03_04:
			case Duel.eMateria.Blizzard03_05:	return eMateriaAction.BLIZZAGA;
			case Duel.eMateria.Thunder01:
			case Duel.eMateria.Thunder01_02:
			case Duel.eMateria.Thunder01_03:
			case Duel.eMateria.Thunder01_04:
			case Duel.eMateria.Thunder01_05:	return eMateriaAction.THUNDER;
			case Duel.eMateria.Thunder02:
			case Duel.eMateria.Thunder02_02:
			case Duel.eMateria.Thunder02_03:
			case Duel.eMateria.Thunder02_04:
			case Duel.eMateria.Thunder02_05:	return eMateriaAction.THUNDARA;
			case Duel.eMateria.Thunder03:
			case Duel.eMateria.Thunder03_02:
			case Duel.eMateria.Thunder03_03:
			case Duel.eMateria.Thunder03_04:
			case Duel.eMateria.Thunder03_05:	return eMateriaAction.THUNDAGA;
			case Duel.eMateria.Air01:
			case Duel.eMateria.Air01_02:
			case Duel.eMateria.Air01_03:
			case Duel.eMateria.Air01_04:
			case Duel.eMateria.Air01_05:		return eMateriaAction.AERO;
			case Duel.eMateria.Air02:
			case Duel.eMateria.Air02_02:
			case Duel.eMateria.Air02_03:
			case Duel.eMateria.Air02_04:
			case Duel.eMateria.Air02_05:		return eMateriaAction.AERORA;
			case Duel.eMateria.Air03:
			case Duel.eMateria.Air03_02:
			case Duel.eMateria.Air03_03:
			case Duel.eMateria.Air03_04:
			case Duel.eMateria.Air03_05:		return eMateriaAction.AEROGA;
			case Duel.eMateria.Poison:			return eMateriaAction.POISON;
			case Duel.eMateria.Demi01:
			case Duel.eMateria.Demi01_02:
			case Duel.eMateria.Demi01_03:
			case Duel.eMateria.Demi01_04:
			case Duel.eMateria.Demi01_05:		return eMateriaAction.GRAVITY;
			case Duel.eMateria.Drain:
			case Duel.eMateria.Drain_02:
			case Duel.eMateria.Drain_03:
			case Duel.eMateria.Drain_04:
			case Duel.eMateria.Drain_05:		return eMateriaAction.DRAIN;
			case Duel.eMateria.Cure01:
			case Duel.eMateria.Cure01_02:
			case Duel.eMateria.Cure01_03:
			case Duel.eMateria.Cure01_04:
			case Duel.eMateria.Cure01_05:		return eMateriaAction.CURE;
			case Duel.eMateria.Cure02:
			case Duel.eMateria.Cure02_02:
			case Duel.eMateria.Cure02_03:
			case Duel.eMateria.Cure02_04:
			case Duel.eMateria.Cure02_05:		return eMateriaAction.CURA;
			case Duel.eMateria.Cure03:
			case Duel.eMateria.Cure03_02:
			case Duel.eMateria.Cure03_03:
			case Duel.eMateria.Cure03_04:
			case Duel.eMateria.Cure03_05:		return eMateriaAction.CURAGA;
			case Duel.eMateria.Protect:			return eMateriaAction.PROTECT;
			case Duel.eMateria.Barrier:
			case Duel.eMateria.Barrier_02:
			case Duel.eMateria.Barrier_03:
			case Duel.eMateria.Barrier_04:
			case Duel.eMateria.Barrier_05:		return eMateriaAction.BARRIER;
			case Duel.eMateria.Haste:			return eMateriaAction.HASTE;
			case Duel.eMateria.Slow:			return eMateriaAction.SLOW;
			case Duel.eMateria.Allaize:			return eMateriaAction.ALLAIZE;
			case Duel.eMateria.Double:			return eMateriaAction.DOUBLE;
			case Duel.eMateria.Triple:			return eMateriaAction.TRIPLE;
			case Duel.eMateria.Comet01:
			case Duel.eMateria.Comet01_02:
			case Duel.eMateria.Comet01_03:
			case Duel.eMateria.Comet01_04:
			case Duel.eMateria.Comet01_05:		return eMateriaAction.COMET;
			case Duel.eMateria.Comet02:
			case Duel.eMateria.Comet02_02:
			case Duel.eMateria.Comet02_03:
			case Duel.eMateria.Comet02_04:
			case Duel.eMateria.Comet02_05:		return eMateriaAction.COMETEOR;
			case Duel.eMateria.Quake01:
			case Duel.eMateria.Quake01_02:
			case Duel.eMateria.Quake01_03:
			case Duel.eMateria.Quake01_04:
			case Duel.eMateria.Quake01_05:		return eMateriaAction.QUAKE;
			case Duel.eMateria.Bio01:
			case Duel.eMateria.Bio01_02:
			case Duel.eMateria.Bio01_03:
			case Duel.eMateria.Bio01_04:
			case Duel.eMateria.Bio01_05:		return eMateriaAction.BIO;
			case Duel.eMateria.MBarrier:
			case Duel.eMateria.MBarrier_02:
			case Duel.eMateria.MBarrier_03:
			case Duel.eMateria.MBarrier_04:
			case Duel.eMateria.MBarrier_05:		return eMateriaAction.MBARRIER;
			}
		}
		
		/// <summary>
		/// Maps effect types to kinds; None counts as ASSIST, and any type not listed gives NONE.
		/// </summary>
		public static eMateriaActionKind _getMaterialActionKind( GameEnum.MateriaEffectType effectType )
		{
			switch( effectType ){
			case GameEnum.MateriaEffectType.Damage:
			case GameEnum.MateriaEffectType.Absorption:
			case GameEnum.MateriaEffectType.Heal:
				return eMateriaActionKind.ATTACK_CURE;

			case GameEnum.MateriaEffectType.MateriaStrengthen:
				return eMateriaActionKind.ASSIST;
			
			case GameEnum.MateriaEffectType.JoinOverAll:
			case GameEnum.MateriaEffectType.JoinRepeat:
				return eMateriaActionKind.CONNECT;

			case GameEnum.MateriaEffectType.DebuffParalysis:
			case GameEnum.MateriaEffectType.DebuffDark:
			case GameEnum.MateriaEffectType.DebuffAnger:
			case GameEnum.MateriaEffectType.DebuffSadness:
			case GameEnum.MateriaEffectType.DebuffSlience:
			case GameEnum.MateriaEffectType.None:
				return eMateriaActionKind.ASSIST;
			}
			
			return eMateriaActionKind.NONE;
		}
		
		public static eMateriaActionKind _getMateriaActionKind( eMateriaAction action )
		{
			switch( action ){
			case eMateriaAction.NONE:		return eMateriaActionKind.NONE;
			
			case eMateriaAction.AERO:
			case eMateriaAction.AERORA:
			case eMateriaAction.AEROGA:
			case eMateriaAction.GRAVITY:
			case eMateriaAction.CURE:
			case eMateriaAction.CURA:
			case eMateriaAction.CURAGA:
			case eMateriaAction.THUNDER:
			case eMateriaAction.THUNDARA:
			case eMateriaAction.THUNDAGA:
			case eMateriaAction.FIRE:
			case eMateriaAction.FIRA:
			case eMateriaAction.FIRAGA:
			case eMateriaAction.BLIZZARD:
			case eMateriaAction.BLIZZARA:
			case eMateriaAction.BLIZZAGA:
			case eMateriaAction.DRAIN:
			case eMateriaAction.POISON:
			case eMateriaAction.COMET:
			case eMateriaAction.COMETEOR:
			case eMateriaAction.QUAKE:	
			case eMateriaAction.BIO:	return eMateriaActionKind.ATTACK_CURE;
			
			case eMateriaAction.MBARRIER:
			case eMateriaAction.SLOW:
			case eMateriaAction.BARRIER:
			case eMateriaAction.PROTECT:
			case eMateriaAction.HASTE:	return eMateriaActionKind.ASSIST;

			case eMateriaAction.DOUBLE:
			case eMateriaAction.TRIPLE:
			case eMateriaAction.EXPAND:
			case eMateriaAction.POWERUP:
			case eMateriaAction.ALLAIZE:return eMateriaActionKind.CONNECT;
			}
			return eMateriaActionKind.NONE;
		}

		public static bool _isBurst( Duel.eMateria id )
		{
			// Tests the enum name, so Fire02_03 is burst and Fire02 is not; a number with no enum
			// name has no underscore and gives false.
			string name = id.ToString();
			if( name.IndexOf( "_02" ) > 0 ){
				return true;
			}
			if( name.IndexOf( "_03" ) > 0 ){
				return true;
			}
			if( name.IndexOf( "_04" ) > 0 ){
				return true;
			}
			if( name.IndexOf( "_05" ) > 0 ){
				return true;
			}
			return false;
		}

		Model.Materia m_materia;
		string m_name;
		/// <summary>
		/// Serial is set to -1 here instead of coming from cItemDeal's counter. Level, experience
		/// and next experience are copied straight from the record, not derived from s_LevelTable.
		/// </summary>
		public void initialize( Model.Materia mat )
		{
			m_materia = mat;
			m_SerialNumber = -1;
			m_ID = mat2ID( mat );
			m_isBurst = _isBurst(m_ID);
			m_Level = (int)mat.Level;
			m_name =Localization.Get( mat.Name );
			m_RecoveryTime = mat2RecoveryTime( mat );
			m_StrId = mat.Id;
			m_Exp = mat.Exp;
			m_NextExp = mat.NextExp;

			setLimitPoint( (int)mat.LimitPoint );

			element = mat.Element;
			m_Attack = mat.EffectValue;
			
			physicAtk = mat.AttackPower;
			elementAtk = mat.AttackElement;

			// With no per-element array, or a zero in the materia's own element slot, attack is
			// rebuilt from EffectValue; setAttack then also resets physicAtk to 0, replacing the
			// record's AttackPower.
			if( elementAtk == null || elementAtk[ (int)element ] == 0 ){
				setAttack( m_Attack, element );
			}		

			// Scales the record's values, so 40 becomes 0.4 and 3000 becomes 3.0, matching the
			// constructor's defaults.
			Probability		= mat.Probability / 100.0f;
			Duration		= mat.Duration / 1000.0f;
			Value2			= mat.Value2;
			Value3			= mat.Value3;
		}
		float mat2RecoveryTime( Model.Materia mat )
		{
			// Divides by 1000, so 1500 becomes 1.5.
			float val = mat.RecoveryTime / 1000.0f;

			return val;
		}
		Duel.eMateria mat2ID( Model.Materia mat )
		{
			return cGM.intParse( mat.MateriaId, Duel.eMateria.Fire01 );
		}
	}
}
