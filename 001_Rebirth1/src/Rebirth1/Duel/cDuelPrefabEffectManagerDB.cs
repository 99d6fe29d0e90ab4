/*
 * Maps each eDuelPrefabEffectManager value to one row of a fixed static table that holds a
 * sequence number, a player value and an enemy value. The enum value is cast to int and used
 * directly as the array index, so the enum's numeric values must line up with the row positions.
 * The instance getters read the row chosen by the ID given to the constructor. The static
 * overloads read the row for an ID passed in, with no instance needed.
 */
namespace Rebirth1.Duel
{
    /// <summary>
    ///swf_Duel/duel_prefab_effect_manager
    ///のデータベースです
    /// </summary>
    public class cDuelPrefabEffectManagerDB
    {
        /// <summary>
        /// Set by the constructor and used as the row index by the instance getters. It is never
        /// range-checked, so a value outside 0–33 makes those getters throw
        /// IndexOutOfRangeException.
        /// </summary>
        public eDuelPrefabEffectManager m_ID = 0; //!< ID
        /// <summary>
        ///コンストラクタ
        /// </summary>
        public cDuelPrefabEffectManagerDB( eDuelPrefabEffectManager id ) { m_ID = id; }
        //!< 保存データ
        private static cDuelPrefabEffectManagerData[] s_Data = new cDuelPrefabEffectManagerData[]
		{
			new cDuelPrefabEffectManagerData(),
			new cDuelPrefabEffectManagerData() {Number =1,Player =1 },
			new cDuelPrefabEffectManagerData() {Number =2,Player =1,Enemy =1 },
			new cDuelPrefabEffectManagerData() {Number =3,Player =1,Enemy =4 },
			new cDuelPrefabEffectManagerData() {Number =4,Player =1,Enemy =6 },
			new cDuelPrefabEffectManagerData() {Number =5,Player =1,Enemy =8 },
			new cDuelPrefabEffectManagerData() {Number =6,Player =1,Enemy =10 },
			new cDuelPrefabEffectManagerData() {Number =7,Player =1,Enemy =14 },
			new cDuelPrefabEffectManagerData() {Number =8,Player =1,Enemy =16 },
			new cDuelPrefabEffectManagerData() {Number =9,Player =1,Enemy =17 },
			new cDuelPrefabEffectManagerData() {Number =10,Player =1,Enemy =19 },
			new cDuelPrefabEffectManagerData() {Number =11,Player =1,Enemy =21 },
			new cDuelPrefabEffectManagerData() {Number =12,Player =1,Enemy =22 },
			new cDuelPrefabEffectManagerData() {Number =13,Player =1,Enemy =23 },
			new cDuelPrefabEffectManagerData() {Number =14,Player =1,Enemy =9 },
			new cDuelPrefabEffectManagerData() {Number =15,Player =1,Enemy =24 },
			new cDuelPrefabEffectManagerData() {Number =16,Player =1,Enemy =25 },
			new cDuelPrefabEffectManagerData() {Number =17,Player =1,Enemy =26 },
			new cDuelPrefabEffectManagerData() {Number =18,Player =1,Enemy =27 },
			new cDuelPrefabEffectManagerData() {Number =19,Player =1,Enemy =28 },
			new cDuelPrefabEffectManagerData() {Number =20,Player =1,Enemy =29 },
			new cDuelPrefabEffectManagerData() {Number =21,Player =1,Enemy =20 },
			new cDuelPrefabEffectManagerData() {Number =22,Player =1,Enemy =30 },
			new cDuelPrefabEffectManagerData() {Number =23,Player =1,Enemy =31 },
			new cDuelPrefabEffectManagerData() {Number =24,Player =1,Enemy =32 },
			new cDuelPrefabEffectManagerData() {Number =25,Player =1,Enemy =33 },
			new cDuelPrefabEffectManagerData() {Number =26,Player =1,Enemy =34 },
			new cDuelPrefabEffectManagerData() {Number =27,Player =1,Enemy =35 },
			new cDuelPrefabEffectManagerData() {Number =28,Player =1,Enemy =36 },
			new cDuelPrefabEffectManagerData() {Number =29,Player =1,Enemy =37 },
			new cDuelPrefabEffectManagerData() {Number =30,Player =1,Enemy =41 },
			new cDuelPrefabEffectManagerData() {Number =31,Player =1,Enemy =90 },
			new cDuelPrefabEffectManagerData() {Number =32,Player =1,Enemy =11 },
			new cDuelPrefabEffectManagerData() {Number =33,Player =0,Enemy =0 }
		};

        /// <summary>
        /// Casts the stored int straight to the enum type without checking that it is a defined
        /// member. For example, ID 3 reads row 3, so getPlayer returns 1 and getEnemy returns 4 as
        /// those enum types, and getNumber returns 3.
        /// </summary>
        public eDuelPlayerUnion getPlayer() { return (eDuelPlayerUnion)s_Data[(int)m_ID].Player; }
        public eDuelEnemyUnion getEnemy() { return (eDuelEnemyUnion)s_Data[(int)m_ID].Enemy; }
        public int getNumber() { return s_Data[(int)m_ID].Number; }

        /// <summary>
        /// Same lookups as the instance getters, keyed by the argument instead of m_ID and with the
        /// same lack of range checking.
        /// </summary>
        public static eDuelPlayerUnion getPlayer(eDuelPrefabEffectManager id) { return (eDuelPlayerUnion)s_Data[(int)id].Player; }
        public static eDuelEnemyUnion getEnemy(eDuelPrefabEffectManager id) { return (eDuelEnemyUnion)s_Data[(int)id].Enemy; }
        public static int getNumber(eDuelPrefabEffectManager id) { return s_Data[(int)id].Number; }

        /// <summary>
        /// DBデータ用の構造体
        /// </summary>
        public class cDuelPrefabEffectManagerData
        {
            /// <summary>
            /// Equals the row's own index in s_Data, so getNumber(id) returns (int)id for every id
            /// from 0 to 33.
            /// </summary>
            public int Number = 0; //!<通し番号（DBで使用しているので）
            public int Player = 0; //!< プレイヤー情報
            public int Enemy = 0; //!< 敵情報
        }

    }
}
