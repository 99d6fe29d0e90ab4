/*
 * Declares shared enums for audio ids, screen borders, button states, elements, icons, layout,
 * mesh shape, origin anchoring and memory tiers, plus callback delegates and an audio player
 * contract. Several enums are bit flags whose combined members are precomputed ORs of single bits.
 */
using UnityEngine;
using System;


namespace Rebirth1.Sys
{
	#region [Enum]

	/// <summary>
	/// Values are implicit and sequential, so inserting a member shifts every later id; MAX ends at
	/// 29.
	/// </summary>
	public enum eBgmId : int
	{
		NONE = 0,
		BGM_001,

		LRFF13_FANFARE,
		BGM_MENU_001,

		BGM_FF7OST_02_19_GOLDSAUCER,
		BGM_FF7OST_02_20_CAITSITH,
		BGM_FF7OST_02_13_GREATSUCCESS,
		BGM_FF7OST_02_15_CONTINUE,
		BGM_TITLE,		
		BGM_HOME,
		BGM_MISSION_SELECT,
		BGM_CUSTOM_WEAPON_BIKE,
		BGM_CUSTOM_MATERIA,
		BGM_WIN_RESULT,
		BGM_LOSE_CONTINUE,

		BGM_ROULETTE,
		BGM_BATTLE_DAYTIME,
		BGM_BATTLE_EVENING,
		BGM_BATTLE_NIGHT,
		BGM_BATTLE_BOSS01,
		BGM_BATTLE_BOSS02,
		BGM_EVENT_BATTLE,		
		BGM_EVENT_BOSS_BATTLE,	
		BGM_DAILY_BATTLE,		

		BGM_EVENT_BOSS_BATTLE02,

		BGM_MISSION_SELECT02,
		BGM_MISSION_SELECT03,

		BGM_ROULETTE_FANFARE,
		BGM_EXTENSION_HURRY,

		MAX
	};

	[System.Flags]
	public enum eBorderFlag : int
	{
		LEFT 			= 1,
		RIGHT			= 2,
		TOP				= 4,
		BOTTOM			= 8,
		
		/// <summary>
		/// Combined members are sums of single bits, e.g. LEFT_BOTTOM = LEFT 1 + BOTTOM 8 = 9, and
		/// ALL 15 sets all four.
		/// </summary>
		LEFT_RIGHT 		= 3,
		RIGHT_BOTTOM	= 10,
		LEFT_BOTTOM		= 9,
		RIGHT_TOP 		= 6,
		LEFT_TOP 		= 5,
		
		RIGHT_TOP_BOTTOM = 14,
		LEFT_TOP_BOTTOM	 = 13,
		LEFT_RIGHT_BOTTOM = 11,
		LEFT_RIGHT_TOP 	= 7,
		
		ALL	= 15
	}

	public enum eButtonStat : int
	{
		NONE = 0,
		RELEASE,
		TOUCH,
		TAP,
	};

	[System.Flags]
	public enum eElementFlag : int
	{
		None	= 0,

		/// <summary>
		/// Bits start at 1 &lt;&lt; 1, so value 1 is unused; Fire is 2 and Arrow is 4096.
		/// </summary>
		Fire	= 1 << 1,
		Thunder	= 1 << 2,
		Freeze  = 1 << 3,
		Water   = 1 << 4,
		Air		= 1 << 5,
		Earth   = 1 << 6,
		Gravity = 1 << 7,
		Poison	= 1 << 8,
		Holy	= 1 << 9,
		
		Edge	= 1 << 10,
		Punch	= 1 << 11,
		Arrow	= 1 << 12,
	};

	public enum eIcon : int
	{
		/// <summary>
		/// NONE is -1, so BOSS takes 0 and later members count up from there.
		/// </summary>
		NONE = -1,
		BOSS,			//!< ボス用大きい顔
		ENEMY,			//!< 敵用顔
		MATERIA,		//!< マテリア用絵
		INGREDIENT,		//!< 素材顔
		WEAPON,			//!< 装備用絵
		USERICON,
		SUPPORTERa,
		SUPPORTERb,
		EVENT_BANNER,
		MAP,
		BOSSL,			//!< ボス用大きい顔2
		BIKE,
		ESCORT,
		SUPPORT_SKILL,
		EVENT_BANNERL,
		COSTUME,
		EVENT_BANNERS,
		GIL,
		GEM,			
		AP,			
		DUMMY,
		EVENT_BANNERR1,
		EVENT_BANNERR2,
		BANNER,
		BANNERL,
		UNISON_LB,		
		CHARGE_ROULETTE,
		CHARGE_ROULETTES,
		MAX
	};
	
	public enum eLayout : int
	{
		LEFT = 0,
		CENTER,
		RIGHT,
	};
	
	public enum eMeshType : int
	{
		RECT = 0,
		TILE,
		FAN,
	};
	
	/// <summary>
	/// 	対象に対するどの位置を生成基準点にするか
	/// </summary>
	[System.Flags]
	public enum eOriginIs : int
	{
		NONE		= 0x0,
		
//		横位置.
		Left 		= 0x1,
		/// <summary>
		/// Horizontal values are 1 to 3 in the low two bits, so Right equals MaskH and Left|Center;
		/// compare (value &amp; MaskH) against a member instead of testing single bits.
		/// </summary>
		Center		= 0x2,	
		Right		= 0x3,

		MaskH		= 0x3,
		
//		縦位置.
		Top 		= 0x4,	
		/// <summary>
		/// Vertical values use bits 2 and 3, so Bottom 0xC equals Top|Middle and MaskV.
		/// </summary>
		Middle		= 0x8,
		Bottom		= 0xC,

		MaskV		= 0xC,
		
//		横位置と縦位置の組み合わせ.
		LEFT_TOP		= eOriginIs.Left | eOriginIs.Top,
		LEFT_BOTTOM		= eOriginIs.Left | eOriginIs.Bottom,
		LEFT_MIDDLE		= eOriginIs.Left | eOriginIs.Middle,

		CENTER_TOP		= eOriginIs.Center | eOriginIs.Top,
		CENTER_BOTTOM	= eOriginIs.Center | eOriginIs.Bottom,
		CENTER			= eOriginIs.Center | eOriginIs.Middle,

		RIGHT_TOP		= eOriginIs.Right | eOriginIs.Top,
		RIGHT_BOTTOM	= eOriginIs.Right | eOriginIs.Bottom,
		RIGHT_MIDDLE	= eOriginIs.Right | eOriginIs.Middle,
	};

	public enum eSeId : int
	{
		NONE = 0,
		DECIDE,
		CANCEL,
		CURSOR,
		COUNT_DOWN,
		MAX,
		/// <summary>
		/// BACK is declared after MAX as an alias of CANCEL (2), so MAX stays 4.
		/// </summary>
		BACK			=	CANCEL,
	};

	public enum eSysMemory : int
	{
		_512M = 0,
		_1G	= 1,
		_2G	= 2,
	};

	#endregion

	public delegate bool	dButtonReceiverCB( cButtonInfo info );

	public delegate bool	dOnEscape();

	#region [Interface]

	public interface iAudioPlayer
	{
		void	Stop();
		bool	isPlaying	{ get; }
		float	pitch		{ get; set; }
		float	volume		{ get; set; }
	}

	#endregion
}
