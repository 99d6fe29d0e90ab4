/*
 * Maps a bike identifier to a fixed row of display name, number, category and type held in one
 * static table. Both the instance getters and the static getters cast an eDuelBike value to int
 * and use it directly as an index into that table, so the enum's integer value selects the row,
 * with no search involved. An instance only remembers the identifier given to its constructor; it
 * copies no row data, and each getter reads the table again on every call. The table is built
 * once, before the class is first used, and nothing in the class writes to it afterwards, so
 * repeated lookups for the same identifier return the same values.
 */
using UnityEngine;

namespace Rebirth1
{
	namespace Duel
	{
		/**************************************************/
		/// <summary>
		/// 簡易バイククラス
		/// </summary>
		/**************************************************/
		public class cDuelBikeDB {
		
			/// <summary>
			/// Identifier whose integer value is the row index read by every instance getter. The
			/// field is public and not readonly, so reassigning it after construction makes the
			/// next getName, getCategory, getType or getNumber call read a different row. Nothing
			/// range-checks it, so a value outside 0 to 256 only fails later, when a getter indexes
			/// the table.
			/// </summary>
			public eDuelBike m_ID;

			/**************************************************/
			/// <summary>
			/// Initializes a new instance of the <see cref="cDuelBikeDB"/> class.
			/// </summary>
			/// <param name="id">Identifier.</param>
			/**************************************************/
			public cDuelBikeDB(eDuelBike id) {
				// Stores the identifier as given, with no check against the table size.
				// Constructing with an out-of-range value succeeds, and the
				// IndexOutOfRangeException comes from the first getter call instead. For example,
				// an identifier whose integer value is 257 builds an object without error, then
				// throws on getName.
				m_ID = id;
			}

			/// <summary>
			/// One row of the table. Its fields are public and mutable, but the table array is
			/// private and the getters return only field values (ints, shorts and strings, which
			/// are immutable), so callers cannot alter a row through the getters. Fields left out
			/// of an initializer keep the C# defaults: 0 for the numbers and null for Name.
			/// </summary>
			public class cDuelBikeData {
				/// <summary>
				/// Row number. In every row of s_Data it equals the row's own index. Row 0 leaves
				/// it at its default of 0, and row 256 sets it to 256 explicitly. getNumber
				/// therefore returns the same integer as the identifier's cast for the current
				/// table.
				/// </summary>
				public int Number;
				/// <summary>
				/// Display text for the row. Every row in s_Data sets it, so getName does not
				/// return null for any index from 0 to 256.
				/// </summary>
				public string Name;
				/// <summary>
				/// Group the row belongs to. Rows use 1 or 2, with three exceptions: row 6 holds
				/// 999, and rows 0 and 256 leave it at 0. All of these fit in a short, whose
				/// maximum is 32767.
				/// </summary>
				public short Category;
				/// <summary>
				/// Position of the row within its Category. Across the table no two rows share the
				/// same Category and Type pair. Type values are not contiguous within a category,
				/// though: category 1 has no 9, 10 or 13, and category 2 has no 8 or 9. Rows 0 and
				/// 256 leave it at 0.
				/// </summary>
				public short Type;
			}

			/// <summary>
			/// Shared lookup table of 257 rows, valid indices 0 through 256, indexed by the integer
			/// value of eDuelBike. Because position is the key, rows must stay in this order.
			/// Inserting or removing one would shift every later row, change what each later
			/// identifier returns, and stop Number from matching its index. Row 0 sets only Name,
			/// and row 256 sets only Name and Number, so both read category and type 0. Rows 1 to
			/// 255 come in runs by category: for example, rows 22 to 38 and 64 to 159 are category
			/// 1, while rows 39 to 63 and 160 to 255 are category 2.
			/// </summary>
			private static cDuelBikeData[] s_Data = {
				new cDuelBikeData { Name = "なし" },
				new cDuelBikeData { Number = 1, Name = "ハーディ＝デイトナ", Category = 1, Type = 1 },
				new cDuelBikeData { Number = 2, Name = "フェニックス", Category = 1, Type = 2 },
				new cDuelBikeData { Number = 3, Name = "シヴァ", Category = 1, Type = 3 },
				new cDuelBikeData { Number = 4, Name = "ウータイ兵バイク", Category = 1, Type = 4 },
				new cDuelBikeData { Number = 5, Name = "フェンリル", Category = 2, Type = 1 },
				new cDuelBikeData { Number = 6, Name = "＜欠番＞", Category = 999, Type = 999 },
				new cDuelBikeData { Number = 7, Name = "バハムート", Category = 2, Type = 3 },
				new cDuelBikeData { Number = 8, Name = "神羅兵バイク(緑)", Category = 2, Type = 4 },
				new cDuelBikeData { Number = 9, Name = "神羅兵バイク(赤)", Category = 2, Type = 5 },
				new cDuelBikeData { Number = 10, Name = "神羅兵バイク(黄)", Category = 2, Type = 6 },
				new cDuelBikeData { Number = 11, Name = "レノバイク", Category = 1, Type = 5 },
				new cDuelBikeData { Number = 12, Name = "オーディーン", Category = 2, Type = 7 },
				new cDuelBikeData { Number = 13, Name = "神羅兵バイク(紺)", Category = 2, Type = 2 },
				new cDuelBikeData { Number = 14, Name = "ウータイバイク(橙)", Category = 1, Type = 6 },
				new cDuelBikeData { Number = 15, Name = "ウータイバイク(紫)", Category = 1, Type = 7 },
				new cDuelBikeData { Number = 16, Name = "ウータイバイク(黄赤)", Category = 1, Type = 8 },
				new cDuelBikeData { Number = 17, Name = "レノバイク(黄)", Category = 1, Type = 11 },
				new cDuelBikeData { Number = 18, Name = "ウータイバイク(水)", Category = 1, Type = 12 },
				new cDuelBikeData { Number = 19, Name = "リヴァイアサン", Category = 2, Type = 10 },
				new cDuelBikeData { Number = 20, Name = "＜欠番＞001014", Category = 1, Type = 14 },
				new cDuelBikeData { Number = 21, Name = "＜欠番＞001015", Category = 1, Type = 15 },
				new cDuelBikeData { Number = 22, Name = "未定ハーディ系016", Category = 1, Type = 16 },
				new cDuelBikeData { Number = 23, Name = "未定ハーディ系017", Category = 1, Type = 17 },
				new cDuelBikeData { Number = 24, Name = "未定ハーディ系018", Category = 1, Type = 18 },
				new cDuelBikeData { Number = 25, Name = "未定ハーディ系019", Category = 1, Type = 19 },
				new cDuelBikeData { Number = 26, Name = "未定ハーディ系020", Category = 1, Type = 20 },
				new cDuelBikeData { Number = 27, Name = "未定ハーディ系021", Category = 1, Type = 21 },
				new cDuelBikeData { Number = 28, Name = "未定ハーディ系022", Category = 1, Type = 22 },
				new cDuelBikeData { Number = 29, Name = "未定ハーディ系023", Category = 1, Type = 23 },
				new cDuelBikeData { Number = 30, Name = "未定ハーディ系024", Category = 1, Type = 24 },
				new cDuelBikeData { Number = 31, Name = "未定ハーディ系025", Category = 1, Type = 25 },
				new cDuelBikeData { Number = 32, Name = "未定ハーディ系026", Category = 1, Type = 26 },
				new cDuelBikeData { Number = 33, Name = "未定ハーディ系027", Category = 1, Type = 27 },
				new cDuelBikeData { Number = 34, Name = "未定ハーディ系028", Category = 1, Type = 28 },
				new cDuelBikeData { Number = 35, Name = "未定ハーディ系029", Category = 1, Type = 29 },
				new cDuelBikeData { Number = 36, Name = "未定ハーディ系030", Category = 1, Type = 30 },
				new cDuelBikeData { Number = 37, Name = "未定ハーディ系031", Category = 1, Type = 31 },
				new cDuelBikeData { Number = 38, Name = "未定ハーディ系032", Category = 1, Type = 32 },
				new cDuelBikeData { Number = 39, Name = "ダイン用バイク", Category = 2, Type = 11 },
				new cDuelBikeData { Number = 40, Name = "バンディット用バイク", Category = 2, Type = 12 },
				new cDuelBikeData { Number = 41, Name = "＜欠番＞002013", Category = 2, Type = 13 },
				new cDuelBikeData { Number = 42, Name = "未定フェンリル系014", Category = 2, Type = 14 },
				new cDuelBikeData { Number = 43, Name = "未定フェンリル系015", Category = 2, Type = 15 },
				new cDuelBikeData { Number = 44, Name = "未定フェンリル系016", Category = 2, Type = 16 },
				new cDuelBikeData { Number = 45, Name = "未定フェンリル系017", Category = 2, Type = 17 },
				new cDuelBikeData { Number = 46, Name = "未定フェンリル系018", Category = 2, Type = 18 },
				new cDuelBikeData { Number = 47, Name = "未定フェンリル系019", Category = 2, Type = 19 },
				new cDuelBikeData { Number = 48, Name = "未定フェンリル系020", Category = 2, Type = 20 },
				new cDuelBikeData { Number = 49, Name = "未定フェンリル系021", Category = 2, Type = 21 },
				new cDuelBikeData { Number = 50, Name = "未定フェンリル系022", Category = 2, Type = 22 },
				new cDuelBikeData { Number = 51, Name = "未定フェンリル系023", Category = 2, Type = 23 },
				new cDuelBikeData { Number = 52, Name = "未定フェンリル系024", Category = 2, Type = 24 },
				new cDuelBikeData { Number = 53, Name = "未定フェンリル系025", Category = 2, Type = 25 },
				new cDuelBikeData { Number = 54, Name = "未定フェンリル系026", Category = 2, Type = 26 },
				new cDuelBikeData { Number = 55, Name = "未定フェンリル系027", Category = 2, Type = 27 },
				new cDuelBikeData { Number = 56, Name = "未定フェンリル系028", Category = 2, Type = 28 },
				new cDuelBikeData { Number = 57, Name = "未定フェンリル系029", Category = 2, Type = 29 },
				new cDuelBikeData { Number = 58, Name = "未定フェンリル系030", Category = 2, Type = 30 },
				new cDuelBikeData { Number = 59, Name = "未定フェンリル系031", Category = 2, Type = 31 },
				new cDuelBikeData { Number = 60, Name = "未定フェンリル系032", Category = 2, Type = 32 },
				new cDuelBikeData { Number = 61, Name = "未定フェンリル系033", Category = 2, Type = 33 },
				new cDuelBikeData { Number = 62, Name = "未定フェンリル系034", Category = 2, Type = 34 },
				new cDuelBikeData { Number = 63, Name = "未定フェンリル系035", Category = 2, Type = 35 },
				new cDuelBikeData { Number = 64, Name = "未定ハーディ系033", Category = 1, Type = 33 },
				new cDuelBikeData { Number = 65, Name = "未定ハーディ系034", Category = 1, Type = 34 },
				new cDuelBikeData { Number = 66, Name = "未定ハーディ系035", Category = 1, Type = 35 },
				new cDuelBikeData { Number = 67, Name = "未定ハーディ系036", Category = 1, Type = 36 },
				new cDuelBikeData { Number = 68, Name = "未定ハーディ系037", Category = 1, Type = 37 },
				new cDuelBikeData { Number = 69, Name = "未定ハーディ系038", Category = 1, Type = 38 },
				new cDuelBikeData { Number = 70, Name = "未定ハーディ系039", Category = 1, Type = 39 },
				new cDuelBikeData { Number = 71, Name = "未定ハーディ系040", Category = 1, Type = 40 },
				new cDuelBikeData { Number = 72, Name = "未定ハーディ系041", Category = 1, Type = 41 },
				new cDuelBikeData { Number = 73, Name = "未定ハーディ系042", Category = 1, Type = 42 },
				new cDuelBikeData { Number = 74, Name = "未定ハーディ系043", Category = 1, Type = 43 },
				new cDuelBikeData { Number = 75, Name = "未定ハーディ系044", Category = 1, Type = 44 },
				new cDuelBikeData { Number = 76, Name = "未定ハーディ系045", Category = 1, Type = 45 },
				new cDuelBikeData { Number = 77, Name = "未定ハーディ系046", Category = 1, Type = 46 },
				new cDuelBikeData { Number = 78, Name = "未定ハーディ系047", Category = 1, Type = 47 },
				new cDuelBikeData { Number = 79, Name = "未定ハーディ系048", Category = 1, Type = 48 },
				new cDuelBikeData { Number = 80, Name = "未定ハーディ系049", Category = 1, Type = 49 },
				new cDuelBikeData { Number = 81, Name = "未定ハーディ系050", Category = 1, Type = 50 },
				new cDuelBikeData { Number = 82, Name = "未定ハーディ系051", Category = 1, Type = 51 },
				new cDuelBikeData { Number = 83, Name = "未定ハーディ系052", Category = 1, Type = 52 },
				new cDuelBikeData { Number = 84, Name = "未定ハーディ系053", Category = 1, Type = 53 },
				new cDuelBikeData { Number = 85, Name = "未定ハーディ系054", Category = 1, Type = 54 },
				new cDuelBikeData { Number = 86, Name = "未定ハーディ系055", Category = 1, Type = 55 },
				new cDuelBikeData { Number = 87, Name = "未定ハーディ系056", Category = 1, Type = 56 },
				new cDuelBikeData { Number = 88, Name = "未定ハーディ系057", Category = 1, Type = 57 },
				new cDuelBikeData { Number = 89, Name = "未定ハーディ系058", Category = 1, Type = 58 },
				new cDuelBikeData { Number = 90, Name = "未定ハーディ系059", Category = 1, Type = 59 },
				new cDuelBikeData { Number = 91, Name = "未定ハーディ系060", Category = 1, Type = 60 },
				new cDuelBikeData { Number = 92, Name = "未定ハーディ系061", Category = 1, Type = 61 },
				new cDuelBikeData { Number = 93, Name = "未定ハーディ系062", Category = 1, Type = 62 },
				new cDuelBikeData { Number = 94, Name = "未定ハーディ系063", Category = 1, Type = 63 },
				new cDuelBikeData { Number = 95, Name = "未定ハーディ系064", Category = 1, Type = 64 },
				new cDuelBikeData { Number = 96, Name = "未定ハーディ系065", Category = 1, Type = 65 },
				new cDuelBikeData { Number = 97, Name = "未定ハーディ系066", Category = 1, Type = 66 },
				new cDuelBikeData { Number = 98, Name = "未定ハーディ系067", Category = 1, Type = 67 },
				new cDuelBikeData { Number = 99, Name = "未定ハーディ系068", Category = 1, Type = 68 },
				new cDuelBikeData { Number = 100, Name = "未定ハーディ系069", Category = 1, Type = 69 },
				new cDuelBikeData { Number = 101, Name = "未定ハーディ系070", Category = 1, Type = 70 },
				new cDuelBikeData { Number = 102, Name = "未定ハーディ系071", Category = 1, Type = 71 },
				new cDuelBikeData { Number = 103, Name = "未定ハーディ系072", Category = 1, Type = 72 },
				new cDuelBikeData { Number = 104, Name = "未定ハーディ系073", Category = 1, Type = 73 },
				new cDuelBikeData { Number = 105, Name = "未定ハーディ系074", Category = 1, Type = 74 },
				new cDuelBikeData { Number = 106, Name = "未定ハーディ系075", Category = 1, Type = 75 },
				new cDuelBikeData { Number = 107, Name = "未定ハーディ系076", Category = 1, Type = 76 },
				new cDuelBikeData { Number = 108, Name = "未定ハーディ系077", Category = 1, Type = 77 },
				new cDuelBikeData { Number = 109, Name = "未定ハーディ系078", Category = 1, Type = 78 },
				new cDuelBikeData { Number = 110, Name = "未定ハーディ系079", Category = 1, Type = 79 },
				new cDuelBikeData { Number = 111, Name = "未定ハーディ系080", Category = 1, Type = 80 },
				new cDuelBikeData { Number = 112, Name = "未定ハーディ系081", Category = 1, Type = 81 },
				new cDuelBikeData { Number = 113, Name = "未定ハーディ系082", Category = 1, Type = 82 },
				new cDuelBikeData { Number = 114, Name = "未定ハーディ系083", Category = 1, Type = 83 },
				new cDuelBikeData { Number = 115, Name = "未定ハーディ系084", Category = 1, Type = 84 },
				new cDuelBikeData { Number = 116, Name = "未定ハーディ系085", Category = 1, Type = 85 },
				new cDuelBikeData { Number = 117, Name = "未定ハーディ系086", Category = 1, Type = 86 },
				new cDuelBikeData { Number = 118, Name = "未定ハーディ系087", Category = 1, Type = 87 },
				new cDuelBikeData { Number = 119, Name = "未定ハーディ系088", Category = 1, Type = 88 },
				new cDuelBikeData { Number = 120, Name = "未定ハーディ系089", Category = 1, Type = 89 },
				new cDuelBikeData { Number = 121, Name = "未定ハーディ系090", Category = 1, Type = 90 },
				new cDuelBikeData { Number = 122, Name = "未定ハーディ系091", Category = 1, Type = 91 },
				new cDuelBikeData { Number = 123, Name = "未定ハーディ系092", Category = 1, Type = 92 },
				new cDuelBikeData { Number = 124, Name = "未定ハーディ系093", Category = 1, Type = 93 },
				new cDuelBikeData { Number = 125, Name = "未定ハーディ系094", Category = 1, Type = 94 },
				new cDuelBikeData { Number = 126, Name = "未定ハーディ系095", Category = 1, Type = 95 },
				new cDuelBikeData { Number = 127, Name = "未定ハーディ系096", Category = 1, Type = 96 },
				new cDuelBikeData { Number = 128, Name = "未定ハーディ系097", Category = 1, Type = 97 },
				new cDuelBikeData { Number = 129, Name = "未定ハーディ系098", Category = 1, Type = 98 },
				new cDuelBikeData { Number = 130, Name = "未定ハーディ系099", Category = 1, Type = 99 },
				new cDuelBikeData { Number = 131, Name = "未定ハーディ系100", Category = 1, Type = 100 },
				new cDuelBikeData { Number = 132, Name = "未定ハーディ系101", Category = 1, Type = 101 },
				new cDuelBikeData { Number = 133, Name = "未定ハーディ系102", Category = 1, Type = 102 },
				new cDuelBikeData { Number = 134, Name = "未定ハーディ系103", Category = 1, Type = 103 },
				new cDuelBikeData { Number = 135, Name = "未定ハーディ系104", Category = 1, Type = 104 },
				new cDuelBikeData { Number = 136, Name = "未定ハーディ系105", Category = 1, Type = 105 },
				new cDuelBikeData { Number = 137, Name = "未定ハーディ系106", Category = 1, Type = 106 },
				new cDuelBikeData { Number = 138, Name = "未定ハーディ系107", Category = 1, Type = 107 },
				new cDuelBikeData { Number = 139, Name = "未定ハーディ系108", Category = 1, Type = 108 },
				new cDuelBikeData { Number = 140, Name = "未定ハーディ系109", Category = 1, Type = 109 },
				new cDuelBikeData { Number = 141, Name = "未定ハーディ系110", Category = 1, Type = 110 },
				new cDuelBikeData { Number = 142, Name = "未定ハーディ系111", Category = 1, Type = 111 },
				new cDuelBikeData { Number = 143, Name = "未定ハーディ系112", Category = 1, Type = 112 },
				new cDuelBikeData { Number = 144, Name = "未定ハーディ系113", Category = 1, Type = 113 },
				new cDuelBikeData { Number = 145, Name = "未定ハーディ系114", Category = 1, Type = 114 },
				new cDuelBikeData { Number = 146, Name = "未定ハーディ系115", Category = 1, Type = 115 },
				new cDuelBikeData { Number = 147, Name = "未定ハーディ系116", Category = 1, Type = 116 },
				new cDuelBikeData { Number = 148, Name = "未定ハーディ系117", Category = 1, Type = 117 },
				new cDuelBikeData { Number = 149, Name = "未定ハーディ系118", Category = 1, Type = 118 },
				new cDuelBikeData { Number = 150, Name = "未定ハーディ系119", Category = 1, Type = 119 },
				new cDuelBikeData { Number = 151, Name = "未定ハーディ系120", Category = 1, Type = 120 },
				new cDuelBikeData { Number = 152, Name = "未定ハーディ系121", Category = 1, Type = 121 },
				new cDuelBikeData { Number = 153, Name = "未定ハーディ系122", Category = 1, Type = 122 },
				new cDuelBikeData { Number = 154, Name = "未定ハーディ系123", Category = 1, Type = 123 },
				new cDuelBikeData { Number = 155, Name = "未定ハーディ系124", Category = 1, Type = 124 },
				new cDuelBikeData { Number = 156, Name = "未定ハーディ系125", Category = 1, Type = 125 },
				new cDuelBikeData { Number = 157, Name = "未定ハーディ系126", Category = 1, Type = 126 },
				new cDuelBikeData { Number = 158, Name = "未定ハーディ系127", Category = 1, Type = 127 },
				new cDuelBikeData { Number = 159, Name = "未定ハーディ系128", Category = 1, Type = 128 },
				new cDuelBikeData { Number = 160, Name = "未定フェンリル系036", Category = 2, Type = 36 },
				new cDuelBikeData { Number = 161, Name = "未定フェンリル系037", Category = 2, Type = 37 },
				new cDuelBikeData { Number = 162, Name = "未定フェンリル系038", Category = 2, Type = 38 },
				new cDuelBikeData { Number = 163, Name = "未定フェンリル系039", Category = 2, Type = 39 },
				new cDuelBikeData { Number = 164, Name = "未定フェンリル系040", Category = 2, Type = 40 },
				new cDuelBikeData { Number = 165, Name = "未定フェンリル系041", Category = 2, Type = 41 },
				new cDuelBikeData { Number = 166, Name = "未定フェンリル系042", Category = 2, Type = 42 },
				new cDuelBikeData { Number = 167, Name = "未定フェンリル系043", Category = 2, Type = 43 },
				new cDuelBikeData { Number = 168, Name = "未定フェンリル系044", Category = 2, Type = 44 },
				new cDuelBikeData { Number = 169, Name = "未定フェンリル系045", Category = 2, Type = 45 },
				new cDuelBikeData { Number = 170, Name = "未定フェンリル系046", Category = 2, Type = 46 },
				new cDuelBikeData { Number = 171, Name = "未定フェンリル系047", Category = 2, Type = 47 },
				new cDuelBikeData { Number = 172, Name = "未定フェンリル系048", Category = 2, Type = 48 },
				new cDuelBikeData { Number = 173, Name = "未定フェンリル系049", Category = 2, Type = 49 },
				new cDuelBikeData { Number = 174, Name = "未定フェンリル系050", Category = 2, Type = 50 },
				new cDuelBikeData { Number = 175, Name = "未定フェンリル系051", Category = 2, Type = 51 },
				new cDuelBikeData { Number = 176, Name = "未定フェンリル系052", Category = 2, Type = 52 },
				new cDuelBikeData { Number = 177, Name = "未定フェンリル系053", Category = 2, Type = 53 },
				new cDuelBikeData { Number = 178, Name = "未定フェンリル系054", Category = 2, Type = 54 },
				new cDuelBikeData { Number = 179, Name = "未定フェンリル系055", Category = 2, Type = 55 },
				new cDuelBikeData { Number = 180, Name = "未定フェンリル系056", Category = 2, Type = 56 },
				new cDuelBikeData { Number = 181, Name = "未定フェンリル系057", Category = 2, Type = 57 },
				new cDuelBikeData { Number = 182, Name = "未定フェンリル系058", Category = 2, Type = 58 },
				new cDuelBikeData { Number = 183, Name = "未定フェンリル系059", Category = 2, Type = 59 },
				new cDuelBikeData { Number = 184, Name = "未定フェンリル系060", Category = 2, Type = 60 },
				new cDuelBikeData { Number = 185, Name = "未定フェンリル系061", Category = 2, Type = 61 },
				new cDuelBikeData { Number = 186, Name = "未定フェンリル系062", Category = 2, Type = 62 },
				new cDuelBikeData { Number = 187, Name = "未定フェンリル系063", Category = 2, Type = 63 },
				new cDuelBikeData { Number = 188, Name = "未定フェンリル系064", Category = 2, Type = 64 },
				new cDuelBikeData { Number = 189, Name = "未定フェンリル系065", Category = 2, Type = 65 },
				new cDuelBikeData { Number = 190, Name = "未定フェンリル系066", Category = 2, Type = 66 },
				new cDuelBikeData { Number = 191, Name = "未定フェンリル系067", Category = 2, Type = 67 },
				new cDuelBikeData { Number = 192, Name = "未定フェンリル系068", Category = 2, Type = 68 },
				new cDuelBikeData { Number = 193, Name = "未定フェンリル系069", Category = 2, Type = 69 },
				new cDuelBikeData { Number = 194, Name = "未定フェンリル系070", Category = 2, Type = 70 },
				new cDuelBikeData { Number = 195, Name = "未定フェンリル系071", Category = 2, Type = 71 },
				new cDuelBikeData { Number = 196, Name = "未定フェンリル系072", Category = 2, Type = 72 },
				new cDuelBikeData { Number = 197, Name = "未定フェンリル系073", Category = 2, Type = 73 },
				new cDuelBikeData { Number = 198, Name = "未定フェンリル系074", Category = 2, Type = 74 },
				new cDuelBikeData { Number = 199, Name = "未定フェンリル系075", Category = 2, Type = 75 },
				new cDuelBikeData { Number = 200, Name = "未定フェンリル系076", Category = 2, Type = 76 },
				new cDuelBikeData { Number = 201, Name = "未定フェンリル系077", Category = 2, Type = 77 },
				new cDuelBikeData { Number = 202, Name = "未定フェンリル系078", Category = 2, Type = 78 },
				new cDuelBikeData { Number = 203, Name = "未定フェンリル系079", Category = 2, Type = 79 },
				new cDuelBikeData { Number = 204, Name = "未定フェンリル系080", Category = 2, Type = 80 },
				new cDuelBikeData { Number = 205, Name = "未定フェンリル系081", Category = 2, Type = 81 },
				new cDuelBikeData { Number = 206, Name = "未定フェンリル系082", Category = 2, Type = 82 },
				new cDuelBikeData { Number = 207, Name = "未定フェンリル系083", Category = 2, Type = 83 },
				new cDuelBikeData { Number = 208, Name = "未定フェンリル系084", Category = 2, Type = 84 },
				new cDuelBikeData { Number = 209, Name = "未定フェンリル系085", Category = 2, Type = 85 },
				new cDuelBikeData { Number = 210, Name = "未定フェンリル系086", Category = 2, Type = 86 },
				new cDuelBikeData { Number = 211, Name = "未定フェンリル系087", Category = 2, Type = 87 },
				new cDuelBikeData { Number = 212, Name = "未定フェンリル系088", Category = 2, Type = 88 },
				new cDuelBikeData { Number = 213, Name = "未定フェンリル系089", Category = 2, Type = 89 },
				new cDuelBikeData { Number = 214, Name = "未定フェンリル系090", Category = 2, Type = 90 },
				new cDuelBikeData { Number = 215, Name = "未定フェンリル系091", Category = 2, Type = 91 },
				new cDuelBikeData { Number = 216, Name = "未定フェンリル系092", Category = 2, Type = 92 },
				new cDuelBikeData { Number = 217, Name = "未定フェンリル系093", Category = 2, Type = 93 },
				new cDuelBikeData { Number = 218, Name = "未定フェンリル系094", Category = 2, Type = 94 },
				new cDuelBikeData { Number = 219, Name = "未定フェンリル系095", Category = 2, Type = 95 },
				new cDuelBikeData { Number = 220, Name = "未定フェンリル系096", Category = 2, Type = 96 },
				new cDuelBikeData { Number = 221, Name = "未定フェンリル系097", Category = 2, Type = 97 },
				new cDuelBikeData { Number = 222, Name = "未定フェンリル系098", Category = 2, Type = 98 },
				new cDuelBikeData { Number = 223, Name = "未定フェンリル系099", Category = 2, Type = 99 },
				new cDuelBikeData { Number = 224, Name = "未定フェンリル系100", Category = 2, Type = 100 },
				new cDuelBikeData { Number = 225, Name = "未定フェンリル系101", Category = 2, Type = 101 },
				new cDuelBikeData { Number = 226, Name = "未定フェンリル系102", Category = 2, Type = 102 },
				new cDuelBikeData { Number = 227, Name = "未定フェンリル系103", Category = 2, Type = 103 },
				new cDuelBikeData { Number = 228, Name = "未定フェンリル系104", Category = 2, Type = 104 },
				new cDuelBikeData { Number = 229, Name = "未定フェンリル系105", Category = 2, Type = 105 },
				new cDuelBikeData { Number = 230, Name = "未定フェンリル系106", Category = 2, Type = 106 },
				new cDuelBikeData { Number = 231, Name = "未定フェンリル系107", Category = 2, Type = 107 },
				new cDuelBikeData { Number = 232, Name = "未定フェンリル系108", Category = 2, Type = 108 },
				new cDuelBikeData { Number = 233, Name = "未定フェンリル系109", Category = 2, Type = 109 },
				new cDuelBikeData { Number = 234, Name = "未定フェンリル系110", Category = 2, Type = 110 },
				new cDuelBikeData { Number = 235, Name = "未定フェンリル系111", Category = 2, Type = 111 },
				new cDuelBikeData { Number = 236, Name = "未定フェンリル系112", Category = 2, Type = 112 },
				new cDuelBikeData { Number = 237, Name = "未定フェンリル系113", Category = 2, Type = 113 },
				new cDuelBikeData { Number = 238, Name = "未定フェンリル系114", Category = 2, Type = 114 },
				new cDuelBikeData { Number = 239, Name = "未定フェンリル系115", Category = 2, Type = 115 },
				new cDuelBikeData { Number = 240, Name = "未定フェンリル系116", Category = 2, Type = 116 },
				new cDuelBikeData { Number = 241, Name = "未定フェンリル系117", Category = 2, Type = 117 },
				new cDuelBikeData { Number = 242, Name = "未定フェンリル系118", Category = 2, Type = 118 },
				new cDuelBikeData { Number = 243, Name = "未定フェンリル系119", Category = 2, Type = 119 },
				new cDuelBikeData { Number = 244, Name = "未定フェンリル系120", Category = 2, Type = 120 },
				new cDuelBikeData { Number = 245, Name = "未定フェンリル系121", Category = 2, Type = 121 },
				new cDuelBikeData { Number = 246, Name = "未定フェンリル系122", Category = 2, Type = 122 },
				new cDuelBikeData { Number = 247, Name = "未定フェンリル系123", Category = 2, Type = 123 },
				new cDuelBikeData { Number = 248, Name = "未定フェンリル系124", Category = 2, Type = 124 },
				new cDuelBikeData { Number = 249, Name = "未定フェンリル系125", Category = 2, Type = 125 },
				new cDuelBikeData { Number = 250, Name = "未定フェンリル系126", Category = 2, Type = 126 },
				new cDuelBikeData { Number = 251, Name = "未定フェンリル系127", Category = 2, Type = 127 },
				new cDuelBikeData { Number = 252, Name = "未定フェンリル系128", Category = 2, Type = 128 },
				new cDuelBikeData { Number = 253, Name = "未定フェンリル系129", Category = 2, Type = 129 },
				new cDuelBikeData { Number = 254, Name = "未定フェンリル系130", Category = 2, Type = 130 },
				new cDuelBikeData { Number = 255, Name = "未定フェンリル系131", Category = 2, Type = 131 },
				new cDuelBikeData { Number = 256, Name = "【終端】" },
			};
	
			/**************************************************/
			/// <summary>
			/// 名前を取得
			/// </summary>
			/// <returns>
			/// 名前
			/// </returns>
			/**************************************************/
			public string getName() {
				// Reads the row at the stored identifier's index and returns its Name. With m_ID
				// at integer value 3, the call reads s_Data[3] and returns that row's name. With
				// value 0 it returns the first row's text, a row whose category and type are 0. No
				// bounds check precedes the array access, so an m_ID outside 0 to 256 throws
				// IndexOutOfRangeException here.
				return s_Data[(int)m_ID].Name;
			}

			/**************************************************/
			/// <summary>
			/// カテゴリを取得する
			/// </summary>
			/// <returns>
			/// カテゴリを返す
			/// </returns>
			/**************************************************/
			public short getCategory() {
				// Returns the Category of the row at m_ID's index. With m_ID at integer value 5,
				// this reads s_Data[5] and returns 2. At value 4 it returns 1, and at value 6 it
				// returns 999. The result is 0 for values 0 and 256, since those rows leave
				// Category unset.
				return s_Data[(int)m_ID].Category;
			}


			/**************************************************/
			/// <summary>
			///  種別を取得する
			/// </summary>
			/// <returns>
			/// 種別
			/// </returns>
			/**************************************************/
			public short getType() {
				// Returns the Type of the row at m_ID's index. Type alone repeats across
				// categories, so a caller that needs a unique key must combine it with
				// getCategory. For example, values 1 and 5 both return Type 1, in categories 1 and
				// 2 respectively, while value 13 returns Type 2 in category 2.
				return s_Data[(int)m_ID].Type;
			}
		
			/**************************************************/
			/// <summary>
			/// バイク番
			/// </summary>
			/// <returns>
			/// The number.
			/// </returns>
			/**************************************************/
			public int getNumber() {
				// Returns the row's Number as an int, unlike Category and Type, which are shorts.
				// With the current table this equals (int)m_ID for every valid value: value 40
				// returns 40 and value 256 returns 256. The two stay equal only while each row's
				// Number matches its position in s_Data.
				return s_Data[(int)m_ID].Number;
			}

		
			// Static versions

			/**************************************************/
			/// <summary>
			/// 名前を取得
			/// </summary>
			/// <returns>
			/// 名前
			/// </returns>
			/**************************************************/
			public static string getName(eDuelBike id) {
				// Static counterpart of the instance getName. It indexes s_Data with the id
				// argument instead of m_ID, so it needs no object. For the same identifier both
				// versions return the same string, because both read the same shared row. An id
				// outside 0 to 256 throws IndexOutOfRangeException.
				return s_Data[(int)id].Name;
			}

			/**************************************************/
			/// <summary>
			/// カテゴリを取得する
			/// </summary>
			/// <returns>
			/// カテゴリを返す
			/// </returns>
			/**************************************************/
			public static short getCategory(eDuelBike id) {
				// Static form of getCategory, reading s_Data at the index given by the id
				// argument. An id with integer value 19 returns 2, and value 17 returns 1. As with
				// the instance form, values 0 and 256 return 0, and an index below 0 or above 256
				// throws.
				return s_Data[(int)id].Category;
			}


			/**************************************************/
			/// <summary>
			///  種別を取得する
			/// </summary>
			/// <returns>
			/// 種別
			/// </returns>
			/**************************************************/
			public static short getType(eDuelBike id) {
				// Static form of getType, returning the Type field of s_Data at the id's integer
				// value. An id of value 7 returns 3 in category 2, and value 3 also returns 3, in
				// category 1. Pair this result with getCategory(id) to tell such rows apart.
				return s_Data[(int)id].Type;
			}
		
			/**************************************************/
			/// <summary>
			/// バイク番
			/// </summary>
			/// <returns>
			/// The number.
			/// </returns>
			/**************************************************/
			public static int getNumber(eDuelBike id) {
				// Static form of getNumber, returning the row's Number as an int. With the current
				// table this equals the id's own integer value: 255 for the last category 2 row
				// and 256 for the final row. The cast and this result can stand in for each other
				// only while every row's Number matches its index.
				return s_Data[(int)id].Number;
			}
		
		}
	}
}
