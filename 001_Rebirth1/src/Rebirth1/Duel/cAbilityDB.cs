/*
 * Holds a fixed static table of ability records (name, type code, value, ratio) indexed by the
 * integer value of an eAbility id. The static getters read a row for any id passed in, while an
 * instance wraps one id in m_ID so its getters read that same row. Nothing checks the id, so an id
 * past the last row makes every getter throw IndexOutOfRangeException.
 */
namespace Rebirth1.Duel {
    //----------------------------------------------------------------------------
    //	卒業試験アビリティのマスターデータ.
    //----------------------------------------------------------------------------
    public class cAbilityDB {
        //--------------------------------------------------------------------------
        // ● アビリティマスターデータ
        //--------------------------------------------------------------------------
        private class cAbilityData {
            public string Name;
            /// <summary>
            /// Kept as an int and cast to eAbilityType in getType; rows that leave it out read as
            /// 0, and so does Value.
            /// </summary>
            public int Type; // eAbilityType
            public float Value;
            /// <summary>
            /// Stored as a fraction rather than a percentage, e.g. 1f/5f is 0.2.
            /// </summary>
            public float Ratio;
        }
        //--------------------------------------------------------------------------
        // ● アビリティマスターテーブル
        // ミッション選別用テストテーブル
        //--------------------------------------------------------------------------
        private static cAbilityData[] s_Data = new cAbilityData[] {
			new cAbilityData() { Name = "無し",				Ratio = 1.00f },		// ABILITY_NOT
			new cAbilityData() { Name = "攻撃力5%アップ",	Type = 1, Value = 5f,	Ratio = 1f/5f },
			new cAbilityData() { Name = "攻撃力15%アップ",	Type = 1, Value = 15f,	Ratio = 0.33f },
			new cAbilityData() { Name = "【総数】",			Ratio = 1f },
		};

        /// <summary>
        /// Instance getters index the shared table with m_ID, so two instances with the same id
        /// return identical data.
        /// </summary>
        public string getName() { return s_Data[(int)m_ID].Name; }
        public eAbilityType getType() { return (eAbilityType)s_Data[(int)m_ID].Type; }
        public float getValue() { return s_Data[(int)m_ID].Value; }
        public float getRatio() { return s_Data[(int)m_ID].Ratio; }
        public static string getName(eAbility id) { return s_Data[(int)id].Name; }
        public static eAbilityType getType(eAbility id) { return (eAbilityType)s_Data[(int)id].Type; }
        public static float getValue(eAbility id) { return s_Data[(int)id].Value; }
        public static float getRatio(eAbility id) { return s_Data[(int)id].Ratio; }

        /// <summary>
        /// Public and writable, so assigning it later redirects every instance getter to another
        /// row.
        /// </summary>
        public eAbility m_ID;

        public cAbilityDB(eAbility id) {
            m_ID = id;
        }
    }
}
