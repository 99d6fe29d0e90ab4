namespace Rebirth1.GM
{
	/// <summary> 決戦対象一覧 </summary>
	public class kDuelBoss
	{

		/// <summary>
		/// Aliases of eDuelBoss values. The trailing numbers are notes and are not checked against
		/// the enum.
		/// </summary>
		public const eDuelBoss		ShinraSoldier	= eDuelBoss.ShinraSoldier;	//	 1,  //	民兵
		public const eDuelBoss		ShinraCaptain	= eDuelBoss.ShinraCaptain;	//	 2,  //	 ～
		public const eDuelBoss		WutaiSoldierJia	= eDuelBoss.WutaiSoldierJia;	//	,3,  // ウータイ 甲兵
		public const eDuelBoss		WutaiStaffSergeant	= eDuelBoss.WutaiStaffSergeant;	//	,4,  // ウータイ 兵督
		public const eDuelBoss		GeneralsTank	= eDuelBoss.GeneralsTank;	//	,5,  //	ジェネラルタンク
		public const eDuelBoss		Grosspanzer	= eDuelBoss.Grosspanzer;	//	,6,  //	グロスパンツァー
		public const eDuelBoss		TouchyBomb	= eDuelBoss.TouchyBomb;	//	,7,  //	しかけばくだん
		public const eDuelBoss		Grenade	= eDuelBoss.Grenade;	//	,8,  //	グレネート
		public const eDuelBoss		GuardScorpion	= eDuelBoss.GuardScorpion;	//	,9,  //	ガードスコーピオン
		public const eDuelBoss		GuardSpider	= eDuelBoss.GuardSpider;	//	,10, //	ガードスパイダー
		/// <summary>
		/// GuardSpider2 is noted as 20, after ShinraLower at 19, so it is not next to GuardSpider
		/// in value.
		/// </summary>
		public const eDuelBoss		GuardSpider2	= eDuelBoss.GuardSpider2;	//	,20, //	ガードスパイダー
		public const eDuelBoss		GuardianEyes	= eDuelBoss.GuardianEyes;	//	,11, //	ガーディアンアイズ
		public const eDuelBoss		Behemoth	= eDuelBoss.Behemoth;	//	,12, //	ベヒーモス
		public const eDuelBoss		KingBehemoth	= eDuelBoss.KingBehemoth;	//	,13, //	ベヒーモスＫｉｎｇ
		public const eDuelBoss		JumboCactuar	= eDuelBoss.JumboCactuar;	//	,14, //	ジェボンサボテンダー
		public const eDuelBoss		Ifrit	= eDuelBoss.Ifrit;	//	,15, //	イフリート
		public const eDuelBoss		MakoIfrit	= eDuelBoss.MakoIfrit;	//	,16, //	マコ系イフリート
		public const eDuelBoss		Bahamut	= eDuelBoss.Bahamut;	//	,17, //	バハムート
		public const eDuelBoss		BahamutFury	= eDuelBoss.BahamutFury;	//	,18, //	バハムート・烈
		public const eDuelBoss		ShinraLower	= eDuelBoss.ShinraLower;	//	,19, //	神羅兵（下級）
		/// <summary>
		/// This second name refers to the same enum member as ShinraSoldier, so both compare equal.
		/// </summary>
		public const eDuelBoss		ShinraSoldier00	= eDuelBoss.ShinraSoldier;	//	 1,	 //	民兵（下級）

		public const eDuelBoss		ThunderStorm	= eDuelBoss.ThunderStorm;	//	,23
		public const eDuelBoss		Harricane = eDuelBoss.Harricane;		//	,31

	}
}
