/*
 * Maps each eDuelPlayer value to a display name through a static table indexed by the enum's
 * integer value. An instance wraps one id for the instance getName, and the static overload serves
 * callers that only hold the id, such as cDuelPlayerUnionDB.getName.
 */
namespace Rebirth1
{
	namespace Duel
	{
		/**************************************************/
		// デュエルプレイヤーキャラデータ
		// Row i belongs to the eDuelPlayer with value i. The names follow eDuelAttack: category 1
		// is Cloud, categories 2..10 the supports in the order of their assists.
		/**************************************************/
		public class cDuelPlayerDB {

			/// <summary>
			/// Id whose row the instance getName reads; only the constructor sets it.
			/// </summary>
			public eDuelPlayer m_ID;

			public cDuelPlayerDB(eDuelPlayer id) {
				m_ID = id;
			}

			public class cDuelPlayerData {
				public int Number;
				public string Name;
			}

			/// <summary>
			/// Lookup is positional, so rows must stay in eDuelPlayer order: inserting a row shifts
			/// every later name onto the wrong id. Number equals the row index in every row, but
			/// neither getter reads it. Only Name is returned.
			/// </summary>
			private static cDuelPlayerData[] s_Data = {
				new cDuelPlayerData { Name = "なし" },
				new cDuelPlayerData { Number = 1, Name = "Cloud001" },
				new cDuelPlayerData { Number = 2, Name = "Cloud002" },
				new cDuelPlayerData { Number = 3, Name = "Cloud003" },
				new cDuelPlayerData { Number = 4, Name = "Cloud004" },
				new cDuelPlayerData { Number = 5, Name = "Cloud005" },
				new cDuelPlayerData { Number = 6, Name = "Cloud006" },
				new cDuelPlayerData { Number = 7, Name = "Cloud007" },
				new cDuelPlayerData { Number = 8, Name = "Tifa" },
				new cDuelPlayerData { Number = 9, Name = "Aerith" },
				new cDuelPlayerData { Number = 10, Name = "Cid" },
				new cDuelPlayerData { Number = 11, Name = "Yuffie" },
				new cDuelPlayerData { Number = 12, Name = "Barrett" },
				new cDuelPlayerData { Number = 13, Name = "Vincent" },
				new cDuelPlayerData { Number = 14, Name = "CaitSith" },
				new cDuelPlayerData { Number = 15, Name = "Red13" },
				new cDuelPlayerData { Number = 16, Name = "Zack" },
				new cDuelPlayerData { Number = 17, Name = "【終端】" },
			};

			public string getName() {
				// Nothing checks the range, so a value outside 0..17 throws
				// IndexOutOfRangeException.
				return s_Data[(int)m_ID].Name;
			}

			public static string getName(eDuelPlayer id) {
				return s_Data[(int)id].Name;
			}
		}
	}
}
