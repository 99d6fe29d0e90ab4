/*
 * Holds per-union battle settings in a static table indexed by the eDuelPlayerUnion value: the
 * attack a union uses, and which union it borrows effects and motions from. getName ignores that
 * table. It asks cDuelPrefabUnion for the union's player, bike and weapon, then joins their names
 * from cDuelPlayerDB, cDuelBikeDB and cDuelWeaponDB. Every static getter takes the id directly and
 * indexes without a range check.
 */
namespace Rebirth1
{
	namespace Duel
	{
		/**************************************************/
		// デュエルプレイヤーユニオンデータ
		// Row i belongs to the eDuelPlayerUnion with value i. Character category 1 fights with the
		// Cloud attacks; categories 2..10 are the supports, whose assists eDuelAttack lists in the
		// same order. Only up001001001001001001 has effect managers, so the other category 1
		// unions redirect their effects to it; MotionRedirect None means the union's own motions.
		/**************************************************/
		public class cDuelPlayerUnionDB {

			public eDuelPlayerUnion m_ID;

			public cDuelPlayerUnionDB(eDuelPlayerUnion id) {
				m_ID = id;
			}

			/// <summary>
			/// Fields left out of an initializer keep these defaults, so a row that sets only
			/// Number has no attack and uses its own effects and motions.
			/// </summary>
			public class cDuelPlayerUnionData {
				public int Number;
				public eDuelAttack Attack = eDuelAttack.None;
				/// <summary>
				/// None means the union plays its own effects; any other value names the union
				/// whose effects are loaded in its place.
				/// </summary>
				public eDuelPlayerUnion EffectRedirect = eDuelPlayerUnion.None;
				/// <summary>
				/// No row in s_Data sets this field, so getMotionRedirect returns None for every
				/// id.
				/// </summary>
				public eDuelPlayerUnion MotionRedirect = eDuelPlayerUnion.None;
			}

			/// <summary>
			/// Row order must match the enum values, and the trailing comment on each row names the
			/// value it belongs to. Row 0 (None) and the last row (48) carry only defaults besides
			/// Number. Rows 1–31 and 41–47 are category 1 unions on CloudL3, and all of them except
			/// row 1 redirect effects to row 1. Rows 32–40 are the nine supports, each with its own
			/// assist and no redirect. For example, id value 33 gives getAttack AerithAssist and
			/// getEffectRedirect None.
			/// </summary>
			private static cDuelPlayerUnionData[] s_Data = {
				new cDuelPlayerUnionData(),
				new cDuelPlayerUnionData() { Number = 1, Attack = eDuelAttack.CloudL3 }, // up001001001001001001
				new cDuelPlayerUnionData() { Number = 2, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001002001001
				new cDuelPlayerUnionData() { Number = 3, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001003001001
				new cDuelPlayerUnionData() { Number = 4, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001002001001001
				new cDuelPlayerUnionData() { Number = 5, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001004001001
				new cDuelPlayerUnionData() { Number = 6, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001002003001001
				new cDuelPlayerUnionData() { Number = 7, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001002004001001
				new cDuelPlayerUnionData() { Number = 8, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001002
				new cDuelPlayerUnionData() { Number = 9, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001003
				new cDuelPlayerUnionData() { Number = 10, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001004
				new cDuelPlayerUnionData() { Number = 11, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001005
				new cDuelPlayerUnionData() { Number = 12, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001006
				new cDuelPlayerUnionData() { Number = 13, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001007
				new cDuelPlayerUnionData() { Number = 14, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001008
				new cDuelPlayerUnionData() { Number = 15, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001009
				new cDuelPlayerUnionData() { Number = 16, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001010
				new cDuelPlayerUnionData() { Number = 17, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001011
				new cDuelPlayerUnionData() { Number = 18, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001012
				new cDuelPlayerUnionData() { Number = 19, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001013
				new cDuelPlayerUnionData() { Number = 20, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001014
				new cDuelPlayerUnionData() { Number = 21, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001017
				new cDuelPlayerUnionData() { Number = 22, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001002001001001001
				new cDuelPlayerUnionData() { Number = 23, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001002002001001001
				new cDuelPlayerUnionData() { Number = 24, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001003001001001001
				new cDuelPlayerUnionData() { Number = 25, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001003002001001001
				new cDuelPlayerUnionData() { Number = 26, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001005001001001001
				new cDuelPlayerUnionData() { Number = 27, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001005002001001001
				new cDuelPlayerUnionData() { Number = 28, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001006001001001001
				new cDuelPlayerUnionData() { Number = 29, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001006002001001001
				new cDuelPlayerUnionData() { Number = 30, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001007001001001001
				new cDuelPlayerUnionData() { Number = 31, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001007002001001001
				new cDuelPlayerUnionData() { Number = 32, Attack = eDuelAttack.TifaAssist }, // up002001000000000000
				new cDuelPlayerUnionData() { Number = 33, Attack = eDuelAttack.AerithAssist }, // up003001000000000000
				new cDuelPlayerUnionData() { Number = 34, Attack = eDuelAttack.CidAssist }, // up004001000000000000
				new cDuelPlayerUnionData() { Number = 35, Attack = eDuelAttack.YuffieAssist }, // up005001000000000000
				new cDuelPlayerUnionData() { Number = 36, Attack = eDuelAttack.BarrettAssist }, // up006001000000000000
				new cDuelPlayerUnionData() { Number = 37, Attack = eDuelAttack.VincentAssist }, // up007001000000000000
				new cDuelPlayerUnionData() { Number = 38, Attack = eDuelAttack.CaitSithAssist }, // up008001000000000000
				new cDuelPlayerUnionData() { Number = 39, Attack = eDuelAttack.Red13Assist }, // up009001000000000000
				new cDuelPlayerUnionData() { Number = 40, Attack = eDuelAttack.ZackAssist }, // up010001000000000000
				new cDuelPlayerUnionData() { Number = 41, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001019
				new cDuelPlayerUnionData() { Number = 42, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001020
				new cDuelPlayerUnionData() { Number = 43, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001021
				new cDuelPlayerUnionData() { Number = 44, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001002007001021
				new cDuelPlayerUnionData() { Number = 45, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001005001001
				new cDuelPlayerUnionData() { Number = 46, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001011001010
				new cDuelPlayerUnionData() { Number = 47, Attack = eDuelAttack.CloudL3, EffectRedirect = eDuelPlayerUnion.up001001001001001001 }, // up001001001001001015
				new cDuelPlayerUnionData() { Number = 48 },
			};

			/**************************************************/
			// 名前はキャラ・バイク・武器の名前から.
			/**************************************************/
			public static string getName(eDuelPlayerUnion id) {
				// Returns early for None, so no cDuelPrefabUnion is built for the empty union.
				if (id == eDuelPlayerUnion.None) {
					return "なし";
				}
				cDuelPrefabUnion union = new cDuelPrefabUnion(id);
				// The player name always comes first. Bike and weapon names are appended with "/"
				// only when they are not None, so a union with a bike and no weapon reads
				// "Player/Bike".
				string name = cDuelPlayerDB.getName(union.getPlayerID());
				// getBike and getWeapon are each called twice on the same union object, once for
				// the None test and once for the name.
				if (union.getBike() != eDuelBike.None) {
					name += "/" + cDuelBikeDB.getName(union.getBike());
				}
				if (union.getWeapon() != eDuelWeapon.None) {
					name += "/" + cDuelWeaponDB.getName(union.getWeapon());
				}
				return name;
			}

			public static eDuelAttack getAttack(eDuelPlayerUnion id) {
				// Row 0 holds defaults, so getAttack(None) returns eDuelAttack.None rather than
				// throwing. Values outside 0..48 throw IndexOutOfRangeException.
				return s_Data[(int)id].Attack;
			}

			public static eDuelPlayerUnion getEffectRedirect(eDuelPlayerUnion id) {
				// Callers get back one union id, and only row 1 is ever returned as a redirect
				// target in the current table.
				return s_Data[(int)id].EffectRedirect;
			}

			public static eDuelPlayerUnion getMotionRedirect(eDuelPlayerUnion id) {
				return s_Data[(int)id].MotionRedirect;
			}
		}
	}
}
