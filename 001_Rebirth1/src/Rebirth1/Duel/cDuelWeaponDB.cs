/*
 * Maps each duel weapon ID to one fixed row of number, name, category and type, all held in a
 * single static table. The enum value is cast to int and used directly as the array index, so the
 * order of rows in the table is the lookup key and nothing ever searches by Number. A caller can
 * wrap an ID in an instance and use the parameterless getters, which read the stored ID. Or it can
 * call the static overloads and pass the ID each time. Both paths read the same shared table and
 * return the same value for the same ID. No call order is needed, because a static field
 * initializer builds the table before any getter can read it.
 */
namespace Rebirth1.Duel
{
	/// <summary>
	/// 決闘の武器データベース
	/// </summary>
	public class cDuelWeaponDB
	{
		/// <summary>
		/// Identifies the weapon this instance describes. Every parameterless getter casts it to
		/// int and indexes the table with it. The field is public and writable, so assigning a new
		/// value later makes the same instance report a different row without any further call. Any
		/// enum value is accepted. Only values whose int form lies between 0 and 258 reach a row;
		/// which weapons those are depends on the int values that eDuelWeapon assigns.
		/// </summary>
		public eDuelWeapon m_ID;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="id">ID</param>
		public cDuelWeaponDB(eDuelWeapon id)
		{
			// Stores the ID as given, with no range check. An ID whose int value is outside 0 to
			// 258 still builds an instance without error, but the first getter call on that
			// instance throws IndexOutOfRangeException. The table is static and is not copied per
			// instance, so each object holds only this one field and creating many instances costs
			// little.
			m_ID = id;
		}


		#region 定義
		/// <summary>
		/// These are plain public fields with no validation. Category and Type are short, so values
		/// must fit from -32768 to 32767. The Type values of rows 39 to 255 stay within that range.
		/// </summary>
		public class cDuelWeaponData
		{
			/// <summary>
			/// 番号
			/// </summary>
			public int Number;

			/// <summary>
			/// 名前
			/// </summary>
			public string Name;

			/// <summary>
			/// カテゴリ
			/// </summary>
			public short Category;

			/// <summary>
			/// タイプ
			/// </summary>
			public short Type;

		}//public class cDuelWeaponData

		#endregion

		#region static変数

		/// <summary>
		/// Holds 259 rows, indexes 0 to 258, and each row's Number equals its index. Rows 1 to 255
		/// have Category 1 and a Type equal to the index. Rows 256 and 257 use Categories 601 and
		/// 602, each with Type 1, so Type alone does not separate rows: indexes 1, 256 and 257 all
		/// report Type 1. Every row sets Name, so no getter returns a null name for a valid ID.
		/// Inserting or removing a row shifts every later index, which changes the row that each
		/// enum value reads.
		/// </summary>
		private static cDuelWeaponData[] s_Data = new cDuelWeaponData[]
		{
			new cDuelWeaponData()
			{
				// Row 0 sets only Name, so Number, Category and Type keep the default value 0. Row
				// 258, at the end of the table, is built the same way. As a result, the pair
				// Category 0 and Type 0 belongs to these two rows and to no others. A caller that
				// must tell the two apart has to compare Number or Name, because Category and Type
				// are identical for both.
				Name = "なし",
			},
			new cDuelWeaponData()
			{
				Number = 1,
				Name = "バスターソード",
				Category = 1,
				Type = 1,
			},
			new cDuelWeaponData()
			{
				Number = 2,
				Name = "バスターソード改",
				Category = 1,
				Type = 2,
			},
			new cDuelWeaponData()
			{
				Number = 3,
				Name = "バタフライエッジ",
				Category = 1,
				Type = 3,
			},
			new cDuelWeaponData()
			{
				Number = 4,
				Name = "バタフライエッジ改",
				Category = 1,
				Type = 4,
			},
			new cDuelWeaponData()
			{
				Number = 5,
				Name = "村雨",
				Category = 1,
				Type = 5,
			},
			new cDuelWeaponData()
			{
				Number = 6,
				Name = "村雨改",
				Category = 1,
				Type = 6,
			},
			new cDuelWeaponData()
			{
				Number = 7,
				Name = "ルーンブレイド",
				Category = 1,
				Type = 7,
			},
			new cDuelWeaponData()
			{
				Number = 8,
				Name = "ルーンブレイド改",
				Category = 1,
				Type = 8,
			},
			new cDuelWeaponData()
			{
				Number = 9,
				Name = "釘バット",
				Category = 1,
				Type = 9,
			},
			new cDuelWeaponData()
			{
				Number = 10,
				Name = "釘バット改",
				Category = 1,
				Type = 10,
			},
			new cDuelWeaponData()
			{
				Number = 11,
				Name = "アポカリプス",
				Category = 1,
				Type = 11,
			},
			new cDuelWeaponData()
			{
				Number = 12,
				Name = "アポカリプス改",
				Category = 1,
				Type = 12,
			},
			new cDuelWeaponData()
			{
				Number = 13,
				Name = "ラグナロク",
				Category = 1,
				Type = 13,
			},
			new cDuelWeaponData()
			{
				Number = 14,
				Name = "ラグナロク改",
				Category = 1,
				Type = 14,
			},
			new cDuelWeaponData()
			{
				Number = 15,
				Name = "ハードブレイカー",
				Category = 1,
				Type = 15,
			},
			new cDuelWeaponData()
			{
				Number = 16,
				Name = "ハードブレイカー改",
				Category = 1,
				Type = 16,
			},
			new cDuelWeaponData()
			{
				Number = 17,
				Name = "イフリート",
				Category = 1,
				Type = 17,
			},
			new cDuelWeaponData()
			{
				Number = 18,
				Name = "イフリート改",
				Category = 1,
				Type = 18,
			},
			new cDuelWeaponData()
			{
				Number = 19,
				Name = "フォースイーター",
				Category = 1,
				Type = 19,
			},
			new cDuelWeaponData()
			{
				Number = 20,
				Name = "フォースイーター改",
				Category = 1,
				Type = 20,
			},
			new cDuelWeaponData()
			{
				Number = 21,
				Name = "マサムネブレード",
				Category = 1,
				Type = 21,
			},
			new cDuelWeaponData()
			{
				Number = 22,
				Name = "阿修羅",
				Category = 1,
				Type = 22,
			},
			new cDuelWeaponData()
			{
				Number = 23,
				Name = "ミスリルセイバー",
				Category = 1,
				Type = 23,
			},
			new cDuelWeaponData()
			{
				Number = 24,
				Name = "古代の剣",
				Category = 1,
				Type = 24,
			},
			new cDuelWeaponData()
			{
				Number = 25,
				Name = "ストーンブレイド",
				Category = 1,
				Type = 25,
			},
			new cDuelWeaponData()
			{
				Number = 26,
				Name = "アイスブランド",
				Category = 1,
				Type = 26,
			},
			new cDuelWeaponData()
			{
				Number = 27,
				Name = "珊瑚の剣",
				Category = 1,
				Type = 27,
			},
			new cDuelWeaponData()
			{
				Number = 28,
				Name = "風切りの刃",
				Category = 1,
				Type = 28,
			},
			new cDuelWeaponData()
			{
				Number = 29,
				Name = "グレートソード",
				Category = 1,
				Type = 29,
			},
			new cDuelWeaponData()
			{
				Number = 30,
				Name = "エンハンスソード",
				Category = 1,
				Type = 30,
			},
			new cDuelWeaponData()
			{
				Number = 31,
				Name = "＊欠番＊",
				Category = 1,
				Type = 31,
			},
			new cDuelWeaponData()
			{
				Number = 32,
				Name = "ブラッドソード",
				Category = 1,
				Type = 32,
			},
			new cDuelWeaponData()
			{
				Number = 33,
				Name = "クリスタルソード",
				Category = 1,
				Type = 33,
			},
			new cDuelWeaponData()
			{
				Number = 34,
				Name = "虎徹",
				Category = 1,
				Type = 34,
			},
			new cDuelWeaponData()
			{
				Number = 35,
				Name = "陸奥守吉行",
				Category = 1,
				Type = 35,
			},
			new cDuelWeaponData()
			{
				Number = 36,
				Name = "氷剣ヒムロ",
				Category = 1,
				Type = 36,
			},
			new cDuelWeaponData()
			{
				Number = 37,
				Name = "オーガニクス",
				Category = 1,
				Type = 37,
			},
			new cDuelWeaponData()
			{
				Number = 38,
				Name = "フランベルジュ",
				Category = 1,
				Type = 38,
			},

			new cDuelWeaponData()
			{
				Number = 39,
				Name = "未定:39",
				Category = 1,
				Type = 39,
			},
			new cDuelWeaponData()
			{
				Number = 40,
				Name = "未定:40",
				Category = 1,
				Type = 40,
			},
			new cDuelWeaponData()
			{
				Number = 41,
				Name = "未定:41",
				Category = 1,
				Type = 41,
			},
			new cDuelWeaponData()
			{
				Number = 42,
				Name = "未定:42",
				Category = 1,
				Type = 42,
			},
			new cDuelWeaponData()
			{
				Number = 43,
				Name = "未定:43",
				Category = 1,
				Type = 43,
			},
			new cDuelWeaponData()
			{
				Number = 44,
				Name = "未定:44",
				Category = 1,
				Type = 44,
			},
			new cDuelWeaponData()
			{
				Number = 45,
				Name = "未定:45",
				Category = 1,
				Type = 45,
			},
			new cDuelWeaponData()
			{
				Number = 46,
				Name = "未定:46",
				Category = 1,
				Type = 46,
			},
			new cDuelWeaponData()
			{
				Number = 47,
				Name = "未定:47",
				Category = 1,
				Type = 47,
			},
			new cDuelWeaponData()
			{
				Number = 48,
				Name = "未定:48",
				Category = 1,
				Type = 48,
			},
			new cDuelWeaponData()
			{
				Number = 49,
				Name = "未定:49",
				Category = 1,
				Type = 49,
			},
			new cDuelWeaponData()
			{
				Number = 50,
				Name = "未定:50",
				Category = 1,
				Type = 50,
			},
			new cDuelWeaponData()
			{
				Number = 51,
				Name = "未定:51",
				Category = 1,
				Type = 51,
			},
			new cDuelWeaponData()
			{
				Number = 52,
				Name = "未定:52",
				Category = 1,
				Type = 52,
			},
			new cDuelWeaponData()
			{
				Number = 53,
				Name = "未定:53",
				Category = 1,
				Type = 53,
			},
			new cDuelWeaponData()
			{
				Number = 54,
				Name = "未定:54",
				Category = 1,
				Type = 54,
			},
			new cDuelWeaponData()
			{
				Number = 55,
				Name = "未定:55",
				Category = 1,
				Type = 55,
			},
			new cDuelWeaponData()
			{
				Number = 56,
				Name = "未定:56",
				Category = 1,
				Type = 56,
			},
			new cDuelWeaponData()
			{
				Number = 57,
				Name = "未定:57",
				Category = 1,
				Type = 57,
			},
			new cDuelWeaponData()
			{
				Number = 58,
				Name = "未定:58",
				Category = 1,
				Type = 58,
			},
			new cDuelWeaponData()
			{
				Number = 59,
				Name = "未定:59",
				Category = 1,
				Type = 59,
			},
			new cDuelWeaponData()
			{
				Number = 60,
				Name = "未定:60",
				Category = 1,
				Type = 60,
			},
			new cDuelWeaponData()
			{
				Number = 61,
				Name = "未定:61",
				Category = 1,
				Type = 61,
			},
			new cDuelWeaponData()
			{
				Number = 62,
				Name = "未定:62",
				Category = 1,
				Type = 62,
			},
			new cDuelWeaponData()
			{
				Number = 63,
				Name = "未定:63",
				Category = 1,
				Type = 63,
			},
			new cDuelWeaponData()
			{
				Number = 64,
				Name = "未定:64",
				Category = 1,
				Type = 64,
			},
			new cDuelWeaponData()
			{
				Number = 65,
				Name = "未定:65",
				Category = 1,
				Type = 65,
			},
			new cDuelWeaponData()
			{
				Number = 66,
				Name = "未定:66",
				Category = 1,
				Type = 66,
			},
			new cDuelWeaponData()
			{
				Number = 67,
				Name = "未定:67",
				Category = 1,
				Type = 67,
			},
			new cDuelWeaponData()
			{
				Number = 68,
				Name = "未定:68",
				Category = 1,
				Type = 68,
			},
			new cDuelWeaponData()
			{
				Number = 69,
				Name = "未定:69",
				Category = 1,
				Type = 69,
			},
			new cDuelWeaponData()
			{
				Number = 70,
				Name = "未定:70",
				Category = 1,
				Type = 70,
			},
			new cDuelWeaponData()
			{
				Number = 71,
				Name = "未定:71",
				Category = 1,
				Type = 71,
			},
			new cDuelWeaponData()
			{
				Number = 72,
				Name = "未定:72",
				Category = 1,
				Type = 72,
			},
			new cDuelWeaponData()
			{
				Number = 73,
				Name = "未定:73",
				Category = 1,
				Type = 73,
			},
			new cDuelWeaponData()
			{
				Number = 74,
				Name = "未定:74",
				Category = 1,
				Type = 74,
			},
			new cDuelWeaponData()
			{
				Number = 75,
				Name = "未定:75",
				Category = 1,
				Type = 75,
			},
			new cDuelWeaponData()
			{
				Number = 76,
				Name = "未定:76",
				Category = 1,
				Type = 76,
			},
			new cDuelWeaponData()
			{
				Number = 77,
				Name = "未定:77",
				Category = 1,
				Type = 77,
			},
			new cDuelWeaponData()
			{
				Number = 78,
				Name = "未定:78",
				Category = 1,
				Type = 78,
			},
			new cDuelWeaponData()
			{
				Number = 79,
				Name = "未定:79",
				Category = 1,
				Type = 79,
			},
			new cDuelWeaponData()
			{
				Number = 80,
				Name = "未定:80",
				Category = 1,
				Type = 80,
			},
			new cDuelWeaponData()
			{
				Number = 81,
				Name = "未定:81",
				Category = 1,
				Type = 81,
			},
			new cDuelWeaponData()
			{
				Number = 82,
				Name = "未定:82",
				Category = 1,
				Type = 82,
			},
			new cDuelWeaponData()
			{
				Number = 83,
				Name = "未定:83",
				Category = 1,
				Type = 83,
			},
			new cDuelWeaponData()
			{
				Number = 84,
				Name = "未定:84",
				Category = 1,
				Type = 84,
			},
			new cDuelWeaponData()
			{
				Number = 85,
				Name = "未定:85",
				Category = 1,
				Type = 85,
			},
			new cDuelWeaponData()
			{
				Number = 86,
				Name = "未定:86",
				Category = 1,
				Type = 86,
			},
			new cDuelWeaponData()
			{
				Number = 87,
				Name = "未定:87",
				Category = 1,
				Type = 87,
			},
			new cDuelWeaponData()
			{
				Number = 88,
				Name = "未定:88",
				Category = 1,
				Type = 88,
			},
			new cDuelWeaponData()
			{
				Number = 89,
				Name = "未定:89",
				Category = 1,
				Type = 89,
			},
			new cDuelWeaponData()
			{
				Number = 90,
				Name = "未定:90",
				Category = 1,
				Type = 90,
			},
			new cDuelWeaponData()
			{
				Number = 91,
				Name = "未定:91",
				Category = 1,
				Type = 91,
			},
			new cDuelWeaponData()
			{
				Number = 92,
				Name = "未定:92",
				Category = 1,
				Type = 92,
			},
			new cDuelWeaponData()
			{
				Number = 93,
				Name = "未定:93",
				Category = 1,
				Type = 93,
			},
			new cDuelWeaponData()
			{
				Number = 94,
				Name = "未定:94",
				Category = 1,
				Type = 94,
			},
			new cDuelWeaponData()
			{
				Number = 95,
				Name = "未定:95",
				Category = 1,
				Type = 95,
			},
			new cDuelWeaponData()
			{
				Number = 96,
				Name = "未定:96",
				Category = 1,
				Type = 96,
			},
			new cDuelWeaponData()
			{
				Number = 97,
				Name = "未定:97",
				Category = 1,
				Type = 97,
			},
			new cDuelWeaponData()
			{
				Number = 98,
				Name = "未定:98",
				Category = 1,
				Type = 98,
			},
			new cDuelWeaponData()
			{
				Number = 99,
				Name = "未定:99",
				Category = 1,
				Type = 99,
			},
			new cDuelWeaponData()
			{
				Number = 100,
				Name = "未定:100",
				Category = 1,
				Type = 100,
			},
			new cDuelWeaponData()
			{
				Number = 101,
				Name = "未定:101",
				Category = 1,
				Type = 101,
			},
			new cDuelWeaponData()
			{
				Number = 102,
				Name = "未定:102",
				Category = 1,
				Type = 102,
			},
			new cDuelWeaponData()
			{
				Number = 103,
				Name = "未定:103",
				Category = 1,
				Type = 103,
			},
			new cDuelWeaponData()
			{
				Number = 104,
				Name = "未定:104",
				Category = 1,
				Type = 104,
			},
			new cDuelWeaponData()
			{
				Number = 105,
				Name = "未定:105",
				Category = 1,
				Type = 105,
			},
			new cDuelWeaponData()
			{
				Number = 106,
				Name = "未定:106",
				Category = 1,
				Type = 106,
			},
			new cDuelWeaponData()
			{
				Number = 107,
				Name = "未定:107",
				Category = 1,
				Type = 107,
			},
			new cDuelWeaponData()
			{
				Number = 108,
				Name = "未定:108",
				Category = 1,
				Type = 108,
			},
			new cDuelWeaponData()
			{
				Number = 109,
				Name = "未定:109",
				Category = 1,
				Type = 109,
			},
			new cDuelWeaponData()
			{
				Number = 110,
				Name = "未定:110",
				Category = 1,
				Type = 110,
			},
			new cDuelWeaponData()
			{
				Number = 111,
				Name = "未定:111",
				Category = 1,
				Type = 111,
			},
			new cDuelWeaponData()
			{
				Number = 112,
				Name = "未定:112",
				Category = 1,
				Type = 112,
			},
			new cDuelWeaponData()
			{
				Number = 113,
				Name = "未定:113",
				Category = 1,
				Type = 113,
			},
			new cDuelWeaponData()
			{
				Number = 114,
				Name = "未定:114",
				Category = 1,
				Type = 114,
			},
			new cDuelWeaponData()
			{
				Number = 115,
				Name = "未定:115",
				Category = 1,
				Type = 115,
			},
			new cDuelWeaponData()
			{
				Number = 116,
				Name = "未定:116",
				Category = 1,
				Type = 116,
			},
			new cDuelWeaponData()
			{
				Number = 117,
				Name = "未定:117",
				Category = 1,
				Type = 117,
			},
			new cDuelWeaponData()
			{
				Number = 118,
				Name = "未定:118",
				Category = 1,
				Type = 118,
			},
			new cDuelWeaponData()
			{
				Number = 119,
				Name = "未定:119",
				Category = 1,
				Type = 119,
			},
			new cDuelWeaponData()
			{
				Number = 120,
				Name = "未定:120",
				Category = 1,
				Type = 120,
			},
			new cDuelWeaponData()
			{
				Number = 121,
				Name = "未定:121",
				Category = 1,
				Type = 121,
			},
			new cDuelWeaponData()
			{
				Number = 122,
				Name = "未定:122",
				Category = 1,
				Type = 122,
			},
			new cDuelWeaponData()
			{
				Number = 123,
				Name = "未定:123",
				Category = 1,
				Type = 123,
			},
			new cDuelWeaponData()
			{
				Number = 124,
				Name = "未定:124",
				Category = 1,
				Type = 124,
			},
			new cDuelWeaponData()
			{
				Number = 125,
				Name = "未定:125",
				Category = 1,
				Type = 125,
			},
			new cDuelWeaponData()
			{
				Number = 126,
				Name = "未定:126",
				Category = 1,
				Type = 126,
			},
			new cDuelWeaponData()
			{
				Number = 127,
				Name = "未定:127",
				Category = 1,
				Type = 127,
			},
			new cDuelWeaponData()
			{
				Number = 128,
				Name = "未定:128",
				Category = 1,
				Type = 128,
			},
			new cDuelWeaponData()
			{
				Number = 129,
				Name = "未定:129",
				Category = 1,
				Type = 129,
			},
			new cDuelWeaponData()
			{
				Number = 130,
				Name = "未定:130",
				Category = 1,
				Type = 130,
			},
			new cDuelWeaponData()
			{
				Number = 131,
				Name = "未定:131",
				Category = 1,
				Type = 131,
			},
			new cDuelWeaponData()
			{
				Number = 132,
				Name = "未定:132",
				Category = 1,
				Type = 132,
			},
			new cDuelWeaponData()
			{
				Number = 133,
				Name = "未定:133",
				Category = 1,
				Type = 133,
			},
			new cDuelWeaponData()
			{
				Number = 134,
				Name = "未定:134",
				Category = 1,
				Type = 134,
			},
			new cDuelWeaponData()
			{
				Number = 135,
				Name = "未定:135",
				Category = 1,
				Type = 135,
			},
			new cDuelWeaponData()
			{
				Number = 136,
				Name = "未定:136",
				Category = 1,
				Type = 136,
			},
			new cDuelWeaponData()
			{
				Number = 137,
				Name = "未定:137",
				Category = 1,
				Type = 137,
			},
			new cDuelWeaponData()
			{
				Number = 138,
				Name = "未定:138",
				Category = 1,
				Type = 138,
			},
			new cDuelWeaponData()
			{
				Number = 139,
				Name = "未定:139",
				Category = 1,
				Type = 139,
			},
			new cDuelWeaponData()
			{
				Number = 140,
				Name = "未定:140",
				Category = 1,
				Type = 140,
			},
			new cDuelWeaponData()
			{
				Number = 141,
				Name = "未定:141",
				Category = 1,
				Type = 141,
			},
			new cDuelWeaponData()
			{
				Number = 142,
				Name = "未定:142",
				Category = 1,
				Type = 142,
			},
			new cDuelWeaponData()
			{
				Number = 143,
				Name = "未定:143",
				Category = 1,
				Type = 143,
			},
			new cDuelWeaponData()
			{
				Number = 144,
				Name = "未定:144",
				Category = 1,
				Type = 144,
			},
			new cDuelWeaponData()
			{
				Number = 145,
				Name = "未定:145",
				Category = 1,
				Type = 145,
			},
			new cDuelWeaponData()
			{
				Number = 146,
				Name = "未定:146",
				Category = 1,
				Type = 146,
			},
			new cDuelWeaponData()
			{
				Number = 147,
				Name = "未定:147",
				Category = 1,
				Type = 147,
			},
			new cDuelWeaponData()
			{
				Number = 148,
				Name = "未定:148",
				Category = 1,
				Type = 148,
			},
			new cDuelWeaponData()
			{
				Number = 149,
				Name = "未定:149",
				Category = 1,
				Type = 149,
			},
			new cDuelWeaponData()
			{
				Number = 150,
				Name = "未定:150",
				Category = 1,
				Type = 150,
			},
			new cDuelWeaponData()
			{
				Number = 151,
				Name = "未定:151",
				Category = 1,
				Type = 151,
			},
			new cDuelWeaponData()
			{
				Number = 152,
				Name = "未定:152",
				Category = 1,
				Type = 152,
			},
			new cDuelWeaponData()
			{
				Number = 153,
				Name = "未定:153",
				Category = 1,
				Type = 153,
			},
			new cDuelWeaponData()
			{
				Number = 154,
				Name = "未定:154",
				Category = 1,
				Type = 154,
			},
			new cDuelWeaponData()
			{
				Number = 155,
				Name = "未定:155",
				Category = 1,
				Type = 155,
			},
			new cDuelWeaponData()
			{
				Number = 156,
				Name = "未定:156",
				Category = 1,
				Type = 156,
			},
			new cDuelWeaponData()
			{
				Number = 157,
				Name = "未定:157",
				Category = 1,
				Type = 157,
			},
			new cDuelWeaponData()
			{
				Number = 158,
				Name = "未定:158",
				Category = 1,
				Type = 158,
			},
			new cDuelWeaponData()
			{
				Number = 159,
				Name = "未定:159",
				Category = 1,
				Type = 159,
			},
			new cDuelWeaponData()
			{
				Number = 160,
				Name = "未定:160",
				Category = 1,
				Type = 160,
			},
			new cDuelWeaponData()
			{
				Number = 161,
				Name = "未定:161",
				Category = 1,
				Type = 161,
			},
			new cDuelWeaponData()
			{
				Number = 162,
				Name = "未定:162",
				Category = 1,
				Type = 162,
			},
			new cDuelWeaponData()
			{
				Number = 163,
				Name = "未定:163",
				Category = 1,
				Type = 163,
			},
			new cDuelWeaponData()
			{
				Number = 164,
				Name = "未定:164",
				Category = 1,
				Type = 164,
			},
			new cDuelWeaponData()
			{
				Number = 165,
				Name = "未定:165",
				Category = 1,
				Type = 165,
			},
			new cDuelWeaponData()
			{
				Number = 166,
				Name = "未定:166",
				Category = 1,
				Type = 166,
			},
			new cDuelWeaponData()
			{
				Number = 167,
				Name = "未定:167",
				Category = 1,
				Type = 167,
			},
			new cDuelWeaponData()
			{
				Number = 168,
				Name = "未定:168",
				Category = 1,
				Type = 168,
			},
			new cDuelWeaponData()
			{
				Number = 169,
				Name = "未定:169",
				Category = 1,
				Type = 169,
			},
			new cDuelWeaponData()
			{
				Number = 170,
				Name = "未定:170",
				Category = 1,
				Type = 170,
			},
			new cDuelWeaponData()
			{
				Number = 171,
				Name = "未定:171",
				Category = 1,
				Type = 171,
			},
			new cDuelWeaponData()
			{
				Number = 172,
				Name = "未定:172",
				Category = 1,
				Type = 172,
			},
			new cDuelWeaponData()
			{
				Number = 173,
				Name = "未定:173",
				Category = 1,
				Type = 173,
			},
			new cDuelWeaponData()
			{
				Number = 174,
				Name = "未定:174",
				Category = 1,
				Type = 174,
			},
			new cDuelWeaponData()
			{
				Number = 175,
				Name = "未定:175",
				Category = 1,
				Type = 175,
			},
			new cDuelWeaponData()
			{
				Number = 176,
				Name = "未定:176",
				Category = 1,
				Type = 176,
			},
			new cDuelWeaponData()
			{
				Number = 177,
				Name = "未定:177",
				Category = 1,
				Type = 177,
			},
			new cDuelWeaponData()
			{
				Number = 178,
				Name = "未定:178",
				Category = 1,
				Type = 178,
			},
			new cDuelWeaponData()
			{
				Number = 179,
				Name = "未定:179",
				Category = 1,
				Type = 179,
			},
			new cDuelWeaponData()
			{
				Number = 180,
				Name = "未定:180",
				Category = 1,
				Type = 180,
			},
			new cDuelWeaponData()
			{
				Number = 181,
				Name = "未定:181",
				Category = 1,
				Type = 181,
			},
			new cDuelWeaponData()
			{
				Number = 182,
				Name = "未定:182",
				Category = 1,
				Type = 182,
			},
			new cDuelWeaponData()
			{
				Number = 183,
				Name = "未定:183",
				Category = 1,
				Type = 183,
			},
			new cDuelWeaponData()
			{
				Number = 184,
				Name = "未定:184",
				Category = 1,
				Type = 184,
			},
			new cDuelWeaponData()
			{
				Number = 185,
				Name = "未定:185",
				Category = 1,
				Type = 185,
			},
			new cDuelWeaponData()
			{
				Number = 186,
				Name = "未定:186",
				Category = 1,
				Type = 186,
			},
			new cDuelWeaponData()
			{
				Number = 187,
				Name = "未定:187",
				Category = 1,
				Type = 187,
			},
			new cDuelWeaponData()
			{
				Number = 188,
				Name = "未定:188",
				Category = 1,
				Type = 188,
			},
			new cDuelWeaponData()
			{
				Number = 189,
				Name = "未定:189",
				Category = 1,
				Type = 189,
			},
			new cDuelWeaponData()
			{
				Number = 190,
				Name = "未定:190",
				Category = 1,
				Type = 190,
			},
			new cDuelWeaponData()
			{
				Number = 191,
				Name = "未定:191",
				Category = 1,
				Type = 191,
			},
			new cDuelWeaponData()
			{
				Number = 192,
				Name = "未定:192",
				Category = 1,
				Type = 192,
			},
			new cDuelWeaponData()
			{
				Number = 193,
				Name = "未定:193",
				Category = 1,
				Type = 193,
			},
			new cDuelWeaponData()
			{
				Number = 194,
				Name = "未定:194",
				Category = 1,
				Type = 194,
			},
			new cDuelWeaponData()
			{
				Number = 195,
				Name = "未定:195",
				Category = 1,
				Type = 195,
			},
			new cDuelWeaponData()
			{
				Number = 196,
				Name = "未定:196",
				Category = 1,
				Type = 196,
			},
			new cDuelWeaponData()
			{
				Number = 197,
				Name = "未定:197",
				Category = 1,
				Type = 197,
			},
			new cDuelWeaponData()
			{
				Number = 198,
				Name = "未定:198",
				Category = 1,
				Type = 198,
			},
			new cDuelWeaponData()
			{
				Number = 199,
				Name = "未定:199",
				Category = 1,
				Type = 199,
			},
			new cDuelWeaponData()
			{
				Number = 200,
				Name = "未定:200",
				Category = 1,
				Type = 200,
			},
			new cDuelWeaponData()
			{
				Number = 201,
				Name = "未定:201",
				Category = 1,
				Type = 201,
			},
			new cDuelWeaponData()
			{
				Number = 202,
				Name = "未定:202",
				Category = 1,
				Type = 202,
			},
			new cDuelWeaponData()
			{
				Number = 203,
				Name = "未定:203",
				Category = 1,
				Type = 203,
			},
			new cDuelWeaponData()
			{
				Number = 204,
				Name = "未定:204",
				Category = 1,
				Type = 204,
			},
			new cDuelWeaponData()
			{
				Number = 205,
				Name = "未定:205",
				Category = 1,
				Type = 205,
			},
			new cDuelWeaponData()
			{
				Number = 206,
				Name = "未定:206",
				Category = 1,
				Type = 206,
			},
			new cDuelWeaponData()
			{
				Number = 207,
				Name = "未定:207",
				Category = 1,
				Type = 207,
			},
			new cDuelWeaponData()
			{
				Number = 208,
				Name = "未定:208",
				Category = 1,
				Type = 208,
			},
			new cDuelWeaponData()
			{
				Number = 209,
				Name = "未定:209",
				Category = 1,
				Type = 209,
			},
			new cDuelWeaponData()
			{
				Number = 210,
				Name = "未定:210",
				Category = 1,
				Type = 210,
			},
			new cDuelWeaponData()
			{
				Number = 211,
				Name = "未定:211",
				Category = 1,
				Type = 211,
			},
			new cDuelWeaponData()
			{
				Number = 212,
				Name = "未定:212",
				Category = 1,
				Type = 212,
			},
			new cDuelWeaponData()
			{
				Number = 213,
				Name = "未定:213",
				Category = 1,
				Type = 213,
			},
			new cDuelWeaponData()
			{
				Number = 214,
				Name = "未定:214",
				Category = 1,
				Type = 214,
			},
			new cDuelWeaponData()
			{
				Number = 215,
				Name = "未定:215",
				Category = 1,
				Type = 215,
			},
			new cDuelWeaponData()
			{
				Number = 216,
				Name = "未定:216",
				Category = 1,
				Type = 216,
			},
			new cDuelWeaponData()
			{
				Number = 217,
				Name = "未定:217",
				Category = 1,
				Type = 217,
			},
			new cDuelWeaponData()
			{
				Number = 218,
				Name = "未定:218",
				Category = 1,
				Type = 218,
			},
			new cDuelWeaponData()
			{
				Number = 219,
				Name = "未定:219",
				Category = 1,
				Type = 219,
			},
			new cDuelWeaponData()
			{
				Number = 220,
				Name = "未定:220",
				Category = 1,
				Type = 220,
			},
			new cDuelWeaponData()
			{
				Number = 221,
				Name = "未定:221",
				Category = 1,
				Type = 221,
			},
			new cDuelWeaponData()
			{
				Number = 222,
				Name = "未定:222",
				Category = 1,
				Type = 222,
			},
			new cDuelWeaponData()
			{
				Number = 223,
				Name = "未定:223",
				Category = 1,
				Type = 223,
			},
			new cDuelWeaponData()
			{
				Number = 224,
				Name = "未定:224",
				Category = 1,
				Type = 224,
			},
			new cDuelWeaponData()
			{
				Number = 225,
				Name = "未定:225",
				Category = 1,
				Type = 225,
			},
			new cDuelWeaponData()
			{
				Number = 226,
				Name = "未定:226",
				Category = 1,
				Type = 226,
			},
			new cDuelWeaponData()
			{
				Number = 227,
				Name = "未定:227",
				Category = 1,
				Type = 227,
			},
			new cDuelWeaponData()
			{
				Number = 228,
				Name = "未定:228",
				Category = 1,
				Type = 228,
			},
			new cDuelWeaponData()
			{
				Number = 229,
				Name = "未定:229",
				Category = 1,
				Type = 229,
			},
			new cDuelWeaponData()
			{
				Number = 230,
				Name = "未定:230",
				Category = 1,
				Type = 230,
			},
			new cDuelWeaponData()
			{
				Number = 231,
				Name = "未定:231",
				Category = 1,
				Type = 231,
			},
			new cDuelWeaponData()
			{
				Number = 232,
				Name = "未定:232",
				Category = 1,
				Type = 232,
			},
			new cDuelWeaponData()
			{
				Number = 233,
				Name = "未定:233",
				Category = 1,
				Type = 233,
			},
			new cDuelWeaponData()
			{
				Number = 234,
				Name = "未定:234",
				Category = 1,
				Type = 234,
			},
			new cDuelWeaponData()
			{
				Number = 235,
				Name = "未定:235",
				Category = 1,
				Type = 235,
			},
			new cDuelWeaponData()
			{
				Number = 236,
				Name = "未定:236",
				Category = 1,
				Type = 236,
			},
			new cDuelWeaponData()
			{
				Number = 237,
				Name = "未定:237",
				Category = 1,
				Type = 237,
			},
			new cDuelWeaponData()
			{
				Number = 238,
				Name = "未定:238",
				Category = 1,
				Type = 238,
			},
			new cDuelWeaponData()
			{
				Number = 239,
				Name = "未定:239",
				Category = 1,
				Type = 239,
			},
			new cDuelWeaponData()
			{
				Number = 240,
				Name = "未定:240",
				Category = 1,
				Type = 240,
			},
			new cDuelWeaponData()
			{
				Number = 241,
				Name = "未定:241",
				Category = 1,
				Type = 241,
			},
			new cDuelWeaponData()
			{
				Number = 242,
				Name = "未定:242",
				Category = 1,
				Type = 242,
			},
			new cDuelWeaponData()
			{
				Number = 243,
				Name = "未定:243",
				Category = 1,
				Type = 243,
			},
			new cDuelWeaponData()
			{
				Number = 244,
				Name = "未定:244",
				Category = 1,
				Type = 244,
			},
			new cDuelWeaponData()
			{
				Number = 245,
				Name = "未定:245",
				Category = 1,
				Type = 245,
			},
			new cDuelWeaponData()
			{
				Number = 246,
				Name = "未定:246",
				Category = 1,
				Type = 246,
			},
			new cDuelWeaponData()
			{
				Number = 247,
				Name = "未定:247",
				Category = 1,
				Type = 247,
			},
			new cDuelWeaponData()
			{
				Number = 248,
				Name = "未定:248",
				Category = 1,
				Type = 248,
			},
			new cDuelWeaponData()
			{
				Number = 249,
				Name = "未定:249",
				Category = 1,
				Type = 249,
			},
			new cDuelWeaponData()
			{
				Number = 250,
				Name = "未定:250",
				Category = 1,
				Type = 250,
			},
			new cDuelWeaponData()
			{
				Number = 251,
				Name = "未定:251",
				Category = 1,
				Type = 251,
			},
			new cDuelWeaponData()
			{
				Number = 252,
				Name = "未定:252",
				Category = 1,
				Type = 252,
			},
			new cDuelWeaponData()
			{
				Number = 253,
				Name = "未定:253",
				Category = 1,
				Type = 253,
			},
			new cDuelWeaponData()
			{
				Number = 254,
				Name = "未定:254",
				Category = 1,
				Type = 254,
			},
			new cDuelWeaponData()
			{
				Number = 255,
				Name = "未定:255",
				Category = 1,
				Type = 255,
			},
			new cDuelWeaponData()
			{
				Number = 256,
				Name = "神羅銃",
				Category = 601,
				Type = 1,
			},
			new cDuelWeaponData()
			{
				Number = 257,
				Name = "電磁ロッド",
				Category = 602,
				Type = 1,
			},
			new cDuelWeaponData()
			{
				Number = 258,
				Name = "【終端】",
			},
		};


		#endregion

		#region メソッド

		/// <summary>
		/// 名前取得
		/// </summary>
		/// <returns></returns>
		public string getName()
		{
			// Reads the name from the row for the stored ID, so the result follows any later
			// reassignment of m_ID. The getter applies no filtering or formatting. Every row's
			// text comes back exactly as written, including ＊欠番＊ at index 31 and the 未定:N forms at
			// indexes 39 to 255. The return value is a reference to an immutable string, so a
			// caller cannot alter the table through it.
			return s_Data[(int)m_ID].Name;
		}

		/// <summary>
		/// カテゴリ取得
		/// </summary>
		/// <returns>カテゴリ</returns>
		public short getCategory()
		{
			// Returns the Category from the same row that getName reads. For the stored ID, the
			// value is 1 for indexes 1 to 255, 601 at index 256, 602 at index 257, and 0 at
			// indexes 0 and 258. For example, if m_ID casts to 257, the getter reads
			// s_Data[257].Category and returns 602. The result is a short copied out of the row,
			// so changing it does not affect the table.
			return s_Data[(int)m_ID].Category;
		}

		/// <summary>
		/// タイプ取得
		/// </summary>
		/// <returns>タイプ</returns>
		public short getType()
		{
			// Returns the row's Type exactly as stored. For indexes 1 to 255 the Type equals the
			// index, so an ID that casts to 200 yields 200. Beyond that range the link to the
			// index no longer holds: index 256 yields 1, not 256. Code that needs a unique key
			// should pair this result with getCategory rather than rely on Type alone.
			return s_Data[(int)m_ID].Type;
		}

		/// <summary>
		/// 番号取得
		/// </summary>
		/// <returns>番号</returns>
		public int getNumber()
		{
			// Because every row's Number equals its index, this returns the int value of m_ID for
			// any ID from 0 to 258. For example, an ID that casts to 42 returns 42. Row 0 gets its
			// 0 from the field default, not from an explicit assignment. An ID outside 0 to 258
			// throws IndexOutOfRangeException before any value is returned. Number is an int,
			// unlike the short Category and Type fields.
			return s_Data[(int)m_ID].Number;
		}

		/// <summary>
		/// 名前取得
		/// </summary>
		/// <param name="id">武器ID</param>
		/// <returns>武器名</returns>
		public static string getName(eDuelWeapon id)
		{
			// Works like the instance getName but needs no object. It reads the row for the passed
			// ID through the same cast and index, so getName(id) and new
			// cDuelWeaponDB(id).getName() return the same string. Both overloads can exist side by
			// side because their parameter lists differ. A negative ID, or one whose int value is
			// above 258, throws IndexOutOfRangeException.
			return s_Data[(int)id].Name;
		}

		/// <summary>
		/// カテゴリ取得
		/// </summary>
		/// <param name="id">武器ID</param>
		/// <returns>カテゴリ</returns>
		public static short getCategory(eDuelWeapon id)
		{
			// Reads the Category for the passed ID without storing anything. For example, an ID
			// that casts to 256 reads s_Data[256] and returns 601, while an ID that casts to 10
			// returns 1, as every index from 1 to 255 does. Since no other row has Category 1,
			// comparing the result to 1 is enough to test whether an ID falls in that block of
			// rows.
			return s_Data[(int)id].Category;
		}

		/// <summary>
		/// タイプ取得
		/// </summary>
		/// <param name="id">武器ID</param>
		/// <returns>タイプ</returns>
		public static short getType(eDuelWeapon id)
		{
			// Reads the Type for the passed ID. Indexes 1, 256 and 257 all return 1, and indexes 0
			// and 258 both return 0, so a Type value is distinct only within a single Category.
			// For example, an ID that casts to 38 reads the row at index 38 and returns 38. The
			// value comes back as a short, so a caller storing it in an int widens it without
			// loss.
			return s_Data[(int)id].Type;
		}

		/// <summary>
		/// 番号取得
		/// </summary>
		/// <param name="id">武器ID</param>
		/// <returns>番号</returns>
		public static int getNumber(eDuelWeapon id)
		{
			// Returns the row's Number for the passed ID. Since Number matches the index, the call
			// gives back the same int that the cast produces, for example 258 for the last row.
			// The table is never searched by Number, so this class offers no reverse lookup from a
			// number back to an ID. Out-of-range IDs throw IndexOutOfRangeException, just as the
			// other getters do.
			return s_Data[(int)id].Number;
		}


		#endregion
	}//public class cDuelWeaponDB

}//namespace Rebirth1.Duel
