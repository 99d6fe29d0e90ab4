/*
 * Names the integer codes used for gameplay, items, events, rankings and tutorial steps; none of
 * them carries logic. Every enum except ElementFlag takes implicit values from its position
 * starting at 0, so inserting or reordering members shifts the numbers of all later ones. Many
 * start with None, so the default value 0 reads as unset. Where there is no None member, the first
 * member is the default instead. ElementFlag is the single [Flags] enum, and its members can be
 * combined bitwise.
 */
using System;

namespace GameEnum
{
	/// <summary>
	/// Values follow position, so None is 0 and AchieveAll, the last member, is 29. Adding a member
	/// before AchieveAll raises its number.
	/// </summary>
	public enum AchievementType
	{
		None,
		ClearMission,
		DefeatEnemy,
		DefeatBoss,
		JumpGimmick,
		SlidingGimmick,
		LimitBreakCount,
		LimitBurstCount,
		DefeatEnemiesWithOneLimitBurst,
		ClearMissionWithNotUseMateria,
		ClearMissionWithNoDamage,
		TotalDamage,
		ClearMissionWithAbsorbDeathblow,
		FinishBlowWithMateria,
		FinishBlowWithLimitBreak,
		FinishBlowWithLimitBurst,
		DefeatBossWithNotUseLimitBreak,
		EvolveMateria,
		StrengthenMateria,
		StrengthenMateriaToMaxLevel,
		CreateWeapon,
		StrengthenWeapon,
		StrengthenWeaponToMaxLevel,
		OverLimitWeapon,
		CreateBike,
		StrengthenBike,
		StrengthenBikeToMaxLevel,
		GetGil,
		RunningDistance,
		AchieveAll
	}

	/// <summary>
	/// There is no None member: Attack is 0, so an uninitialized AddEffectType reads as Attack.
	/// </summary>
	public enum AddEffectType
	{
		Attack,
		Speed,
		MateriaSlot
	}

	public enum AttackCategoryType
	{
		None,
		Far,
		Near,
		Special
	}

	public enum BikeParameter
	{
		Acceleration,
		HitPoint,
		Handling,
		Defence
	}

	/// <summary>
	/// Skill1 to Skill5 take the values 1 to 5, so each member's number equals its suffix.
	/// </summary>
	public enum BikeSkillType
	{
		None,
		Skill1,
		Skill2,
		Skill3,
		Skill4,
		Skill5
	}

	public enum CampaignLoginBonusType
	{
		None,
		Total,
		Corresponding
	}

	public enum CauseOfDeathType
	{
		None,
		HitToWeapon,
		HitToSliding,
		HitToFence,
		HitToMateria,
		HitToLimitBurst,
		HitToLimitBreak,
		HitToWallAttack
	}

	public enum CharacteristicType
	{
		None,
		MateriaExpBonus,
		MateriaSkillBonus
	}

	/// <summary>
	/// Values rise with rank: None 0, C 1, B 2, A 3, S 4. A numeric test such as rank &gt;=
	/// ClearRank.A therefore matches only A and S.
	/// </summary>
	public enum ClearRank
	{
		None,
		C,
		B,
		A,
		S
	}

	public enum CustomCategory
	{
		None,
		Weapon,
		Bike,
		Materia,
		Costume,
		Material
	}

	public enum CustomExecuteType
	{
		None,
		Create,
		Strengthen,
		Decomposition,
		OverLimit,
		Evolve,
		MakoComposition
	}

	/// <summary>
	/// Definite is 0, so a default DropType reads as Definite. Each Roulette member sits one above
	/// its Definite partner.
	/// </summary>
	public enum DropType
	{
		Definite,
		Roulette,
		DefiniteBoss,
		RouletteBoss,
		DefiniteRaidBoss,
		RouletteRaidBoss
	}

	/// <summary>
	/// Fire is 1 and Holy is 9. These ordinals line up with ElementFlag, where each flag equals 1
	/// shifted left by the Element value.
	/// </summary>
	public enum Element
	{
		None,
		Fire,
		Thunder,
		Freeze,
		Water,
		Air,
		Earth,
		Gravity,
		Poison,
		Holy
	}

	public enum ElementAttribute
	{
		None,
		Weak,
		Strong,
		Invalid,
		Absorption
	}

	/// <summary>
	/// Bit flags that can be combined with |. Value 1 is unused, and each flag equals 1 &lt;&lt;
	/// its Element counterpart: Fire, Element 1, gives 2, and Holy, Element 9, gives 0x200. Fire |
	/// Water gives 0x12.
	/// </summary>
	[Flags]
	public enum ElementFlag
	{
		None = 0,
		Fire = 2,
		Thunder = 4,
		Freeze = 8,
		Water = 0x10,
		Air = 0x20,
		Earth = 0x40,
		Gravity = 0x80,
		Poison = 0x100,
		Holy = 0x200
	}

	public enum EnemyCategory
	{
		None,
		BloodTaste,
		RedSaucer,
		Bomb,
		Sabotender,
		MossSlasher,
		GardScorpion
	}

	public enum EnemyType
	{
		None,
		Normal,
		Boss,
		Gimmick
	}

	/// <summary>
	/// ClearTime is 0 and SurvivalDistance is 7; a default value reads as ClearTime.
	/// </summary>
	public enum EvaluationType
	{
		ClearTime,
		DamagedRatio,
		CoolActionCount,
		KillEnemyCount,
		ChainCount,
		MaxDamageValue,
		EscortTargetDamagedRatio,
		SurvivalDistance
	}

	public enum EventCategory
	{
		None,
		Raid,
		Versus,
		Challenge,
		Dayly,
		Guerrilla
	}

	public enum EventMenuType
	{
		None,
		EventMission_BossDefeat,
		Campaign_Normal,
		Campaign_Web,
		Campaign_Invite,
		EventMission_Ranking,
		EventMission_RankingResult,
		Campaign_MakoCompose,
		Campaign_CollaborationTicket
	}

	public enum EventSummaryType
	{
		Total,
		FirstHalf,
		Participation,
		Raid,
		DefeatBoss
	}

	public enum EventTargetType
	{
		None,
		ClearMission,
		MissionScore
	}

	public enum EventType
	{
		None,
		Mission,
		Gacha
	}

	/// <summary>
	/// Values fall into runs of five: NormalRarity n has value n, MakoStoneRank n has 5 + n, and
	/// MakoStoneCrumbRank n has 10 + n, so MakoStoneCrumbRank3 is 13. GilAndGem alone is 0.
	/// </summary>
	public enum IconBackground
	{
		GilAndGem,
		NormalRarity1,
		NormalRarity2,
		NormalRarity3,
		NormalRarity4,
		NormalRarity5,
		MakoStoneRank1,
		MakoStoneRank2,
		MakoStoneRank3,
		MakoStoneRank4,
		MakoStoneRank5,
		MakoStoneCrumbRank1,
		MakoStoneCrumbRank2,
		MakoStoneCrumbRank3,
		MakoStoneCrumbRank4,
		MakoStoneCrumbRank5
	}

	/// <summary>
	/// None is 0 and AchievementPoint, the last member, is 11.
	/// </summary>
	public enum Item
	{
		None,
		Gil,
		Crystal,
		Costume,
		Materia,
		Bike,
		Weapon,
		Consume,
		Icon,
		Material,
		Supporter,
		AchievementPoint
	}

	public enum ItemUseType
	{
		None,
		MaterialGeneral,
		MaterialWeapon,
		MaterialBike,
		MateriaMaterial,
		Custom,
		ConsumptionItem,
		MakoStone,
		MakoStoneCrumb
	}

	public enum LimitBreakType
	{
		Performance1,
		Performance2,
		Performance3
	}

	/// <summary>
	/// Only two members: offLoad is 0 and onLoad is 1.
	/// </summary>
	public enum LoadType
	{
		offLoad,
		onLoad
	}

	public enum LogType
	{
		None,
		Tutorial
	}

	public enum MakoCatalystType
	{
		None,
		MakoStone,
		MakoStoneCrumb,
		Materia
	}

	/// <summary>
	/// RankF is 1 and RankA is 6, so values increase from F up to A.
	/// </summary>
	public enum MakoCompositionRank
	{
		None,
		RankF,
		RankE,
		RankD,
		RankC,
		RankB,
		RankA
	}

	public enum MateriaEffectType
	{
		None,
		Damage,
		Absorption,
		Heal,
		MateriaStrengthen,
		JoinRepeat,
		JoinOverAll,
		DebuffParalysis,
		DebuffDark,
		DebuffAnger,
		DebuffSadness,
		DebuffSlience,
		DebuffMinimum
	}

	public enum MateriaParameter
	{
		EffectValue,
		RecoveryTime
	}

	public enum MateriaType
	{
		Attack,
		Recovery,
		Support,
		Experience,
		Debuff
	}

	public enum MaterialType
	{
		General,
		AddEffect,
		Weapon,
		Bike,
		StrengthenMaterialTicket,
		WeaponStrengthenTicket,
		BikeStrengthenTicket,
		StrengthenTicket,
		WeaponOverLimitTicket,
		BikeOverLimitTicket,
		OverLimitTicket,
		MateriaEvoutionTicket,
		PhoenixTail,
		DoubleUpTicket,
		RouletteTicket,
		MakoProbabilityUpTicket,
		MakoReleaseTool,
		SpecialRouletteTicket,
		SupporterRecoveryItem,
		GasolineRecoveryItem
	}

	/// <summary>
	/// There is no None member, so a default MissionCategory reads as Normal, which is 0.
	/// </summary>
	public enum MissionCategory
	{
		Normal,
		Dayly,
		Event,
		Raid
	}

	public enum MissionConditionType
	{
		Enemy,
		Boss,
		Escort,
		ClearTime,
		Range,
		Sweep,
		RaidBoss
	}

	public enum MissionTheme
	{
		None,
		Midgar
	}

	public enum MissionType
	{
		Extermination,
		Suppression,
		Hunting,
		Delivery,
		SpecialDelivery,
		Escort
	}

	/// <summary>
	/// Normal is 0, so it is the default; Excellent is 2.
	/// </summary>
	public enum Quality
	{
		Normal,
		High,
		Excellent
	}

	public enum QuotaType
	{
		EventMission,
		EventCommon,
		RankingEvent,
		RankingEventFirstHalf,
		FirstClear
	}

	public enum RaidAnnounceType
	{
		None,
		StartRaid,
		AnotherStartRaid,
		AnotherKillRaidBoss,
		AnotherAttackRaidBoss
	}

	public enum RaidBossRewardState
	{
		None,
		NotReceive,
		Received
	}

	public enum RankingEventState
	{
		FirstHalf,
		SecondHalf,
		LastResult
	}

	public enum RankingRangeType
	{
		Top,
		MySelf,
		Reward
	}

	public enum RankingType
	{
		Total,
		Daily,
		FirstHalf,
		SecondHalf
	}

	/// <summary>
	/// Values run from N at 1 up to Ssrp at 8. Each p-suffixed member sits one above its base, so
	/// Sr is 5 and Srp is 6.
	/// </summary>
	public enum Rarity
	{
		None,
		N,
		Np,
		R,
		Rp,
		Sr,
		Srp,
		Ssr,
		Ssrp
	}

	public enum RewardType
	{
		None,
		Normal,
		Bonus,
		FirstClear,
		RareDropTreasure,
		RareDropDefinite,
		Encounter,
		Contribution,
		OverKill
	}

	public enum RouletteRewardType
	{
		None,
		Normal,
		Bonus,
		RareDrop
	}

	public enum RouletteType
	{
		Weapon,
		Bike,
		Gil,
		Mako
	}

	public enum SearchUserType
	{
		Id,
		Recommend
	}

	public enum Shop
	{
		None,
		ContinueMission,
		RecoverStamina,
		ExtendMateria,
		ExtendWeaponMaterial,
		ExtendFriend,
		ChargeFeverGauge,
		ExtendWeapon,
		RecoverSupport,
		ExtendBike,
		ExtendMaterial
	}

	public enum SupporterSkillType
	{
		None,
		Unison,
		Attack,
		Defense,
		Magic,
		Gil,
		Experience,
		ArmorProtection,
		MateriaExperience
	}

	public enum SupporterTalkState
	{
		None,
		TalkCan,
		TalkCannot,
		TalkResult,
		TalkAfter
	}

	/// <summary>
	/// Steps are listed in sequence, with values from 0 at Start to 24 at End, so a later-listed
	/// step always has a larger number; MenuMissionChapter12Start, for example, is 8.
	/// </summary>
	public enum TutorialForceProgress
	{
		Start,
		PrologueStart,
		PrologueResult,
		PrologueGetReward,
		MenuMissionChapter11Start,
		MenuMissionChapter11Result,
		MenuMissionChapter11GetReward,
		MenuWeaponStrengthenLevel2End,
		MenuMissionChapter12Start,
		MenuMissionChapter12Result,
		MenuMissionChapter12GetReward,
		MenuMateriaEquipped1,
		MenuMissionChapter13Start,
		MenuMissionChapter13Result,
		MenuMissionChapter13GetReward,
		MenuMateriaEquipped2,
		MenuWeaponStrengthenLevel3End,
		MenuMissionChapter14Start,
		MenuMissionChapter14Result,
		MenuMissionChapter14GetReward,
		MenuBikeStrengthenLevel2End,
		MenuMissionChapter15Start,
		MenuMissionChapter15Result,
		MenuMissionChapter15GetReward,
		End
	}
}
