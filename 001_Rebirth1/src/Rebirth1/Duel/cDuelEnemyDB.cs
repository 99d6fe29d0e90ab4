/* ==============================================================================
** cDuelEnemyDB
** ------------------------------------------------------------------------------
** デュエル挑戦の敵データベースクラス
** ============================================================================*/
using System;


namespace Rebirth1.Duel
{
    // デュエル挑戦の敵データベースクラス
    public class cDuelEnemyDB
    {
        /// <summary>
        /// Answers name, number, category and type queries for duel enemies by using an eDuelEnemy
        /// value, cast to int, as an index into one static table, s_Data, of 95 cDuelEnemyData
        /// rows. The table is built once and shared by every instance, and nothing here changes it
        /// after it is built. Instance methods look up the row for the stored m_ID, and the static
        /// overloads look up the row for an id passed in. Both forms do the same array access.
        /// Neither form checks its index, so a value outside the table throws instead of returning
        /// a default.
        /// </summary>
        public eDuelEnemy           m_ID;

        /// <summary>
        /// Only stores the id. No bounds check happens here, so an id outside s_Data is accepted
        /// and fails later, on the first getter call, with an index exception.
        /// </summary>
        public cDuelEnemyDB(eDuelEnemy id)
        {
            // Nothing is copied out of s_Data at construction; every getter looks up the table
            // again through this value.
            m_ID = id;
        }


        /// <summary>
        /// 敵データ
        /// </summary>
        public class cDuelEnemyData
        {
            /// <summary>
            /// Defaults to 0, so a row that does not set Number reports 0. In the shown table every
            /// row's Number equals its own array position, from 0 to 94, so getNumber(id) gives the
            /// same value as (int)id as long as rows stay in order.
            /// </summary>
            public int Number = 0;
            /// <summary>
            /// Has no initializer and would be null for a row that omits it. Every row in the shown
            /// table sets it, so getName does not return null for any valid index.
            /// </summary>
            public String Name;
            /// <summary>
            /// Defaults to 0. Rows that share a Category differ by Type, and among rows with a
            /// non-zero Category each Category and Type pair occurs once. Category values in use
            /// are 1 to 23 and 700.
            /// </summary>
            public Int16 Category = 0;
            /// <summary>
            /// Defaults to 0. Non-zero rows use Type values 1 to 4 within their Category. For
            /// example, Category 4 holds four rows with Types 1, 2, 3 and 4, at array positions 8,
            /// 9, 24 and 25.
            /// </summary>
            public Int16 Type = 0;
        }

        /// <summary>
        /// 敵データ群
        /// </summary>
        static cDuelEnemyData[] s_Data = new cDuelEnemyData[]
        {
            new   cDuelEnemyData()
            {
                // The enum value cast to int is the array position, so row order is significant.
                // Inserting or removing a row shifts every later row and makes each getter return
                // another enemy's data. This first row sets only Name and keeps the 0 defaults for
                // Number, Category and Type. The last row, at position 94, likewise has Category 0
                // and Type 0, so these two rows can be told apart only by Name and Number.
                Name = "なし",
            },

            new   cDuelEnemyData()
            {
                Number      = 1,
                Name        = "神羅隊長(緑)",
                Category    = 1,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 2,
                Name        = "神羅上級兵(赤)",
                Category    = 1,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 3,
                Name        = "神羅下級兵(黄)",
                Category    = 1,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 4,
                Name        = "ウータイ兵長",
                Category    = 2,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 5,
                Name        = "ウータイ兵督",
                Category    = 2,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 6,
                Name        = "ジェネラルタンク",
                Category    = 3,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 7,
                Name        = "グロスパンツァー",
                Category    = 3,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 8,
                Name        = "リスキーボム",
                Category    = 4,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 9,
                Name        = "グレネード",
                Category    = 4,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 10,
                Name        = "ガードスコーピオン",
                Category    = 5,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 11,
                Name        = "ガードスパイダー",
                Category    = 5,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 12,
                Name        = "ガーディアンアイズ",
                Category    = 5,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 13,
                Name        = "ガードスパイダーβ",
                Category    = 5,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 14,
                Name        = "ベヒーモス",
                Category    = 6,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 15,
                Name        = "キングベヒーモス",
                Category    = 6,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 16,
                Name        = "ジャボテンダー",
                Category    = 7,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 17,
                Name        = "イフリート",
                Category    = 8,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 18,
                Name        = "魔晄イフリート",
                Category    = 8,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 19,
                Name        = "バハムート",
                Category    = 9,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 20,
                Name        = "バハムート・烈",
                Category    = 9,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 21,
                Name        = "sA-37式",
                Category    = 700,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 22,
                Name        = "レノ",
                Category    = 10,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 23,
                Name        = "セフィロス",
                Category    = 11,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 24,
                Name        = "雷ボム",
                Category    = 4,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 25,
                Name        = "風ボム",
                Category    = 4,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 26,
                Name        = "グリフォン",
                Category    = 12,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 27,
                Name        = "ガルーダ",
                Category    = 13,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 28,
                Name        = "シムルグ",
                Category    = 13,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 29,
                Name        = "デュアルホーン",
                Category    = 14,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 30,
                Name        = "ダイン",
                Category    = 15,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 31,
                Name        = "ランドウォーム",
                Category    = 16,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 32,
                Name        = "フェニックス",
                Category    = 17,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 33,
                Name        = "オーディーン",
                Category    = 18,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 34,
                Name        = "フェンリル",
                Category    = 19,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 35,
                Name        = "ヨルムンガンド",
                Category    = 20,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 36,
                Name        = "リヴァイアサン",
                Category    = 21,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 37,
                Name        = "シヴァ",
                Category    = 22,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 38,
                Name        = "神羅軍曹",
                Category    = 1,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 39,
                Name        = "デュケラトプス",
                Category    = 14,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 40,
                Name        = "フンババ",
                Category    = 6,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 41,
                Name        = "タイクーン",
                Category    = 12,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 42,
                Name        = "ヒポグリフ",
                Category    = 12,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 43,
                Name        = "(未定:ウータイ兵003)",
                Category    = 2,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 44,
                Name        = "(未定:ウータイ兵004)",
                Category    = 2,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 45,
                Name        = "(未定:ジェネラルタンク003)",
                Category    = 3,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 46,
                Name        = "(未定:ジェネラルタンク004)",
                Category    = 3,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 47,
                Name        = "(未定:ベヒーモス004)",
                Category    = 6,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 48,
                Name        = "(未定:ジャボテンダー002)",
                Category    = 7,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 49,
                Name        = "(未定:ジャボテンダー003)",
                Category    = 7,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 50,
                Name        = "(未定:ジャボテンダー004)",
                Category    = 7,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 51,
                Name        = "(未定:イフリート003)",
                Category    = 8,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 52,
                Name        = "(未定:イフリート004)",
                Category    = 8,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 53,
                Name        = "(未定:バハムート003)",
                Category    = 9,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 54,
                Name        = "(未定:バハムート004)",
                Category    = 9,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 55,
                Name        = "(未定:レノ002)",
                Category    = 10,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 56,
                Name        = "(未定:レノ003)",
                Category    = 10,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 57,
                Name        = "(未定:レノ004)",
                Category    = 10,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 58,
                Name        = "(未定:セフィロス002)",
                Category    = 11,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 59,
                Name        = "(未定:セフィロス003)",
                Category    = 11,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 60,
                Name        = "(未定:セフィロス004)",
                Category    = 11,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 61,
                Name        = "(未定:グリフォン004)",
                Category    = 12,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 62,
                Name        = "(未定:ガルーダ003)",
                Category    = 13,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 63,
                Name        = "(未定:ガルーダ004)",
                Category    = 13,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 64,
                Name        = "(未定:デュアルホーン003)",
                Category    = 14,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 65,
                Name        = "(未定:デュアルホーン004)",
                Category    = 14,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 66,
                Name        = "(未定:ダイン002)",
                Category    = 15,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 67,
                Name        = "(未定:ダイン003)",
                Category    = 15,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 68,
                Name        = "(未定:ダイン004)",
                Category    = 15,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 69,
                Name        = "(未定:ランドウォーム002)",
                Category    = 16,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 70,
                Name        = "(未定:ランドウォーム003)",
                Category    = 16,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 71,
                Name        = "(未定:ランドウォーム004)",
                Category    = 16,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 72,
                Name        = "(未定:フェニックス002)",
                Category    = 17,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 73,
                Name        = "(未定:フェニックス003)",
                Category    = 17,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 74,
                Name        = "(未定:フェニックス004)",
                Category    = 17,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 75,
                Name        = "(未定:オーディーン002)",
                Category    = 18,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 76,
                Name        = "(未定:オーディーン003)",
                Category    = 18,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 77,
                Name        = "(未定:オーディーン004)",
                Category    = 18,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 78,
                Name        = "(未定:フェンリル002)",
                Category    = 19,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 79,
                Name        = "(未定:フェンリル003)",
                Category    = 19,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 80,
                Name        = "(未定:フェンリル004)",
                Category    = 19,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 81,
                Name        = "(未定:ヨルムンガンド002)",
                Category    = 20,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 82,
                Name        = "(未定:ヨルムンガンド003)",
                Category    = 20,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 83,
                Name        = "(未定:ヨルムンガンド004)",
                Category    = 20,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 84,
                Name        = "(未定:リヴァイアサン002)",
                Category    = 21,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 85,
                Name        = "(未定:リヴァイアサン003)",
                Category    = 21,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 86,
                Name        = "(未定:リヴァイアサン004)",
                Category    = 21,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 87,
                Name        = "(未定:シヴァ002)",
                Category    = 22,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 88,
                Name        = "(未定:シヴァ003)",
                Category    = 22,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 89,
                Name        = "(未定:シヴァ004)",
                Category    = 22,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 90,
                Name        = "プラウド・クラッド",
                Category    = 23,
                Type        =  1,
            },

            new   cDuelEnemyData()
            {
                Number      = 91,
                Name        = "(未定:プラウド・クラッド002)",
                Category    = 23,
                Type        =  2,
            },

            new   cDuelEnemyData()
            {
                Number      = 92,
                Name        = "(未定:プラウド・クラッド003)",
                Category    = 23,
                Type        =  3,
            },

            new   cDuelEnemyData()
            {
                Number      = 93,
                Name        = "(未定:プラウド・クラッド004)",
                Category    = 23,
                Type        =  4,
            },

            new   cDuelEnemyData()
            {
                Number      = 94,
                Name        = "【終端】",
            },

        };

        ///<summary>
        /// 名前取得
        ///</summary>
        public string getName()
        {
            // Reads the row at (int)m_ID. For example, if m_ID casts to 7, this returns
            // s_Data[7].Name, the row whose Number is 7, Category is 3 and Type is 2. A negative
            // value, or one above 94, throws IndexOutOfRangeException because the array access has
            // no guard.
            return s_Data[(int)m_ID].Name;
        }

        ///<summary>
        /// カテゴリー取得
        ///</summary>
        public Int16 getCategory()
        {
            // Same lookup as getName, but returns the Int16 Category. It gives 0 for positions 0
            // and 94. For any other position it gives the Category set in that row; for example,
            // position 14 returns 6 and position 40 also returns 6.
            return s_Data[(int)m_ID].Category;
        }

        ///<summary>
        /// タイプ取得
        ///</summary>
        public Int16 getType()
        {
            // Returns the Int16 Type of the row at (int)m_ID. Type is only distinct within a
            // Category, so callers that need to identify a single enemy should pair it with
            // getCategory. For example, positions 15 and 20 both return Type 2 but differ in
            // Category, 6 versus 9.
            return s_Data[(int)m_ID].Type;
        }

        ///<summary>
        /// 敵IDからの敵番号取得
        ///</summary>
        public int getNumber()
        {
            // Returns the stored Number of the current row, not m_ID itself. Because each shown
            // row sets Number to its own position, the result equals (int)m_ID. For example, m_ID
            // casting to 33 returns 33. A row placed out of order would break that equality.
            return s_Data[(int)m_ID].Number;
        }

        ///<summary>
        /// 敵IDから名前取得
        ///</summary>
        public static string getName(eDuelEnemy id)
        {
            // Static form of getName. It needs no instance and uses the id argument as the index
            // in place of m_ID. It goes through the same s_Data array, so for any id it returns
            // exactly what an instance built with that id would return. It throws the same way for
            // out-of-range values.
            return s_Data[(int)id].Name;
        }

        ///<summary>
        /// 敵IDからカテゴリー取得
        ///</summary>
        public static Int16 getCategory(eDuelEnemy id)
        {
            // Static form of getCategory that indexes by the id argument. For example, an id
            // casting to 21 returns 700 and one casting to 22 returns 10. Ids casting to 0 or 94
            // return 0.
            return s_Data[(int)id].Category;
        }

        ///<summary>
        /// 敵IDからタイプ取得
        ///</summary>
        public static Int16 getType(eDuelEnemy id)
        {
            // Static form of getType that indexes by the id argument. The result is 0 only for
            // positions 0 and 94, and 1 to 4 for every other row in the shown table.
            return s_Data[(int)id].Type;
        }

        ///<summary>
        /// 敵IDから敵番号取得
        ///</summary>
        public static int getNumber(eDuelEnemy id)
        {
            // Static form of getNumber that indexes by the id argument. For the shown table it
            // returns (int)id unchanged, for example 90 for an id casting to 90, because each
            // row's Number matches its position. Any id below 0 or above 94 throws before a value
            // is returned.
            return s_Data[(int)id].Number;
        }
    }
}
