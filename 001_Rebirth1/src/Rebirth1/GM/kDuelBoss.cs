namespace Rebirth1.GM
{
	/// <summary> 決戦対象一覧 </summary>
	public class kDuelBoss
	{

		/// <summary>
		/// Aliases of eDuelBoss values. The trailing number is the value of the member named.
		/// </summary>
		public const eDuelBoss		ShinraSoldier	= eDuelBoss.e001001;	//	 1,  //	民兵
		public const eDuelBoss		ShinraCaptain	= eDuelBoss.e001002;	//	 2,  //	 ～
		public const eDuelBoss		WutaiSoldierJia	= eDuelBoss.e002001;	//	,3,  // ウータイ 甲兵
		public const eDuelBoss		WutaiStaffSergeant	= eDuelBoss.e002002;	//	,4,  // ウータイ 兵督
		public const eDuelBoss		GeneralsTank	= eDuelBoss.e003001;	//	,5,  //	ジェネラルタンク
		public const eDuelBoss		Grosspanzer	= eDuelBoss.e003002;	//	,6,  //	グロスパンツァー
		public const eDuelBoss		TouchyBomb	= eDuelBoss.e004001;	//	,7,  //	しかけばくだん
		public const eDuelBoss		Grenade	= eDuelBoss.e004002;	//	,8,  //	グレネート
		public const eDuelBoss		GuardScorpion	= eDuelBoss.e005001;	//	,9,  //	ガードスコーピオン
		public const eDuelBoss		GuardSpider	= eDuelBoss.e005002;	//	,10, //	ガードスパイダー
		/// <summary>
		/// GuardSpider2 is noted as 20, after ShinraLower at 19, so it is not next to GuardSpider
		/// in value.
		/// </summary>
		public const eDuelBoss		GuardSpider2	= eDuelBoss.e005004;	//	,20, //	ガードスパイダー
		public const eDuelBoss		GuardianEyes	= eDuelBoss.e005003;	//	,11, //	ガーディアンアイズ
		public const eDuelBoss		Behemoth	= eDuelBoss.e006001;	//	,12, //	ベヒーモス
		public const eDuelBoss		KingBehemoth	= eDuelBoss.e006002;	//	,13, //	ベヒーモスＫｉｎｇ
		public const eDuelBoss		JumboCactuar	= eDuelBoss.e007001;	//	,14, //	ジェボンサボテンダー
		public const eDuelBoss		Ifrit	= eDuelBoss.e008001;	//	,15, //	イフリート
		public const eDuelBoss		MakoIfrit	= eDuelBoss.e008002;	//	,16, //	マコ系イフリート
		public const eDuelBoss		Bahamut	= eDuelBoss.e009001;	//	,17, //	バハムート
		public const eDuelBoss		BahamutFury	= eDuelBoss.e009002;	//	,18, //	バハムート・烈
		public const eDuelBoss		ShinraLower	= eDuelBoss.e001003;	//	,19, //	神羅兵（下級）
		/// <summary>
		/// This second name refers to the same enum member as ShinraSoldier, so both compare equal.
		/// </summary>
		public const eDuelBoss		ShinraSoldier00	= eDuelBoss.e001001;	//	 1,	 //	民兵（下級）

		public const eDuelBoss		ThunderStorm	= eDuelBoss.e004003;	//	,23
		public const eDuelBoss		Harricane = eDuelBoss.e004004;		//	,31

	}
}
