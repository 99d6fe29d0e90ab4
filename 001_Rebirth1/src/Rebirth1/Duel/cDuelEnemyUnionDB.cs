/*
 * Holds a static table of per-union settings for duel enemies, looked up by casting an
 * eDuelEnemyUnion to an array index. Each static getter reads one field of that row and returns it
 * as is. getName does not use the table: it resolves the union through cDuelPrefabUnion to an
 * enemy ID and asks cDuelEnemyDB for the name. Instances only carry an ID, and every lookup is
 * static, so the table is shared and fixed once the class is loaded.
 */
namespace Rebirth1
{
	namespace Duel
	{
		/**************************************************/
		// デュエル敵ユニオンデータ
		// Row i belongs to the eDuelEnemyUnion with value i. Attack is the union's base attack
		// (cDuelPrefabUnion.getAttack steps up from it by level); EffectRedirect names the union
		// whose effect manager is used when the union has none of its own (the category's type 1);
		// MotionRedirect None means the union's own motion files.
		/**************************************************/
		public class cDuelEnemyUnionDB {

			/// <summary>
			/// Set only by the constructor; the static lookups never read it.
			/// </summary>
			public eDuelEnemyUnion m_ID;

			/// <summary>
			/// Nothing is loaded or checked here; the data stays in the static table.
			/// </summary>
			public cDuelEnemyUnionDB(eDuelEnemyUnion id) {
				m_ID = id;
			}

			/// <summary>
			/// One row of the table; any field not set by a row's initializer keeps the default
			/// given here.
			/// </summary>
			public class cDuelEnemyUnionData {
				/// <summary>
				/// Each row's Number equals its position in s_Data, from 0 for the first row up to
				/// 94 for the last.
				/// </summary>
				public int Number;
				/// <summary>
				/// Stays None unless a row sets it; rows 0, 21 and 94 keep None.
				/// </summary>
				public eDuelAttack Attack = eDuelAttack.None;
				/// <summary>
				/// None means no redirect; getEffectRedirect returns whatever is stored and does
				/// not follow one redirect on to another.
				/// </summary>
				public eDuelEnemyUnion EffectRedirect = eDuelEnemyUnion.None;
				/// <summary>
				/// No row sets this field, so getMotionRedirect returns None for every union in the
				/// table.
				/// </summary>
				public eDuelEnemyUnion MotionRedirect = eDuelEnemyUnion.None;
				/// <summary>
				/// No row overrides this, so every union reports "Hips".
				/// </summary>
				public string SeAttachNode = "Hips";
			}

			/// <summary>
			/// Every getter indexes this array with (int)id, so a value outside 0 to 94 throws
			/// IndexOutOfRangeException; row 0 is all defaults. Rows that share an attack often
			/// redirect their effects to a single union, as Numbers 2, 3 and 38 share ShinraSoldier
			/// and all redirect to ue001001002004601001, but some shared-attack rows, such as
			/// Numbers 8 and 9 with Bomb, have no redirect.
			/// </summary>
			private static cDuelEnemyUnionData[] s_Data = {
				new cDuelEnemyUnionData(),
				new cDuelEnemyUnionData() { Number = 1, Attack = eDuelAttack.ShinraSoldier }, // ue001001002004601001
				new cDuelEnemyUnionData() { Number = 2, Attack = eDuelAttack.ShinraSoldier, EffectRedirect = eDuelEnemyUnion.ue001001002004601001 }, // ue001002002005601001
				new cDuelEnemyUnionData() { Number = 3, Attack = eDuelAttack.ShinraSoldier, EffectRedirect = eDuelEnemyUnion.ue001001002004601001 }, // ue001003002006601001
				new cDuelEnemyUnionData() { Number = 4, Attack = eDuelAttack.WutaiSoldier }, // ue002001001007000000
				new cDuelEnemyUnionData() { Number = 5, Attack = eDuelAttack.WutaiSoldier, EffectRedirect = eDuelEnemyUnion.ue002001001007000000 }, // ue002002001008000000
				new cDuelEnemyUnionData() { Number = 6, Attack = eDuelAttack.GeneralTank }, // ue003001000000000000
				new cDuelEnemyUnionData() { Number = 7, Attack = eDuelAttack.GeneralTank, EffectRedirect = eDuelEnemyUnion.ue003001000000000000 }, // ue003002000000000000
				new cDuelEnemyUnionData() { Number = 8, Attack = eDuelAttack.Bomb }, // ue004001000000000000
				new cDuelEnemyUnionData() { Number = 9, Attack = eDuelAttack.Bomb }, // ue004002000000000000
				new cDuelEnemyUnionData() { Number = 10, Attack = eDuelAttack.GuardScorpion }, // ue005001000000000000
				new cDuelEnemyUnionData() { Number = 11, Attack = eDuelAttack.GuardSpider }, // ue005002000000000000
				new cDuelEnemyUnionData() { Number = 12, Attack = eDuelAttack.GuardScorpion, EffectRedirect = eDuelEnemyUnion.ue005001000000000000 }, // ue005003000000000000
				new cDuelEnemyUnionData() { Number = 13, Attack = eDuelAttack.GuardSpider, EffectRedirect = eDuelEnemyUnion.ue005001000000000000 }, // ue005004000000000000
				new cDuelEnemyUnionData() { Number = 14, Attack = eDuelAttack.Behemoth }, // ue006001000000000000
				new cDuelEnemyUnionData() { Number = 15, Attack = eDuelAttack.Behemoth, EffectRedirect = eDuelEnemyUnion.ue006001000000000000 }, // ue006002000000000000
				new cDuelEnemyUnionData() { Number = 16, Attack = eDuelAttack.JumboCactuer }, // ue007001000000000000
				new cDuelEnemyUnionData() { Number = 17, Attack = eDuelAttack.Ifrit }, // ue008001000000000000
				new cDuelEnemyUnionData() { Number = 18, Attack = eDuelAttack.Ifrit, EffectRedirect = eDuelEnemyUnion.ue008001000000000000 }, // ue008002000000000000
				new cDuelEnemyUnionData() { Number = 19, Attack = eDuelAttack.Bahamut }, // ue009001000000000000
				new cDuelEnemyUnionData() { Number = 20, Attack = eDuelAttack.BahamutFury }, // ue009002000000000000
				new cDuelEnemyUnionData() { Number = 21 }, // ue700001000000000000
				new cDuelEnemyUnionData() { Number = 22, Attack = eDuelAttack.Reno }, // ue010001001005000000
				new cDuelEnemyUnionData() { Number = 23, Attack = eDuelAttack.Sephiroth }, // ue011001000000000000
				new cDuelEnemyUnionData() { Number = 24, Attack = eDuelAttack.Bomb }, // ue004003000000000000
				new cDuelEnemyUnionData() { Number = 25, Attack = eDuelAttack.Bomb }, // ue004004000000000000
				new cDuelEnemyUnionData() { Number = 26, Attack = eDuelAttack.Griffin }, // ue012001000000000000
				new cDuelEnemyUnionData() { Number = 27, Attack = eDuelAttack.Garuda }, // ue013001000000000000
				new cDuelEnemyUnionData() { Number = 28, Attack = eDuelAttack.Garuda }, // ue013002000000000000
				new cDuelEnemyUnionData() { Number = 29, Attack = eDuelAttack.DualHorn }, // ue014001000000000000
				new cDuelEnemyUnionData() { Number = 30, Attack = eDuelAttack.Dyne }, // ue015001002011000000
				new cDuelEnemyUnionData() { Number = 31, Attack = eDuelAttack.LandWorm }, // ue016001000000000000
				new cDuelEnemyUnionData() { Number = 32, Attack = eDuelAttack.Phoenix }, // ue017001000000000000
				new cDuelEnemyUnionData() { Number = 33, Attack = eDuelAttack.Odin }, // ue018001000000000000
				new cDuelEnemyUnionData() { Number = 34, Attack = eDuelAttack.Fenrir }, // ue019001000000000000
				new cDuelEnemyUnionData() { Number = 35, Attack = eDuelAttack.Jormungand }, // ue020001000000000000
				new cDuelEnemyUnionData() { Number = 36, Attack = eDuelAttack.Leviathan }, // ue021001000000000000
				new cDuelEnemyUnionData() { Number = 37, Attack = eDuelAttack.Shiva }, // ue022001000000000000
				new cDuelEnemyUnionData() { Number = 38, Attack = eDuelAttack.ShinraSoldier, EffectRedirect = eDuelEnemyUnion.ue001001002004601001 }, // ue001004000000000000
				new cDuelEnemyUnionData() { Number = 39, Attack = eDuelAttack.DualHorn, EffectRedirect = eDuelEnemyUnion.ue014001000000000000 }, // ue014002000000000000
				new cDuelEnemyUnionData() { Number = 40, Attack = eDuelAttack.Behemoth, EffectRedirect = eDuelEnemyUnion.ue006001000000000000 }, // ue006003000000000000
				new cDuelEnemyUnionData() { Number = 41, Attack = eDuelAttack.Griffin }, // ue012002000000000000
				new cDuelEnemyUnionData() { Number = 42, Attack = eDuelAttack.Griffin, EffectRedirect = eDuelEnemyUnion.ue012001000000000000 }, // ue012003000000000000
				new cDuelEnemyUnionData() { Number = 43, Attack = eDuelAttack.WutaiSoldier, EffectRedirect = eDuelEnemyUnion.ue002001001007000000 }, // ue002003000000000000
				new cDuelEnemyUnionData() { Number = 44, Attack = eDuelAttack.WutaiSoldier, EffectRedirect = eDuelEnemyUnion.ue002001001007000000 }, // ue002004000000000000
				new cDuelEnemyUnionData() { Number = 45, Attack = eDuelAttack.GeneralTank, EffectRedirect = eDuelEnemyUnion.ue003001000000000000 }, // ue003003000000000000
				new cDuelEnemyUnionData() { Number = 46, Attack = eDuelAttack.GeneralTank, EffectRedirect = eDuelEnemyUnion.ue003001000000000000 }, // ue003004000000000000
				new cDuelEnemyUnionData() { Number = 47, Attack = eDuelAttack.Behemoth, EffectRedirect = eDuelEnemyUnion.ue006001000000000000 }, // ue006004000000000000
				new cDuelEnemyUnionData() { Number = 48, Attack = eDuelAttack.JumboCactuer, EffectRedirect = eDuelEnemyUnion.ue007001000000000000 }, // ue007002000000000000
				new cDuelEnemyUnionData() { Number = 49, Attack = eDuelAttack.JumboCactuer, EffectRedirect = eDuelEnemyUnion.ue007001000000000000 }, // ue007003000000000000
				new cDuelEnemyUnionData() { Number = 50, Attack = eDuelAttack.JumboCactuer, EffectRedirect = eDuelEnemyUnion.ue007001000000000000 }, // ue007004000000000000
				new cDuelEnemyUnionData() { Number = 51, Attack = eDuelAttack.Ifrit, EffectRedirect = eDuelEnemyUnion.ue008001000000000000 }, // ue008003000000000000
				new cDuelEnemyUnionData() { Number = 52, Attack = eDuelAttack.Ifrit, EffectRedirect = eDuelEnemyUnion.ue008001000000000000 }, // ue008004000000000000
				new cDuelEnemyUnionData() { Number = 53, Attack = eDuelAttack.Bahamut, EffectRedirect = eDuelEnemyUnion.ue009001000000000000 }, // ue009003000000000000
				new cDuelEnemyUnionData() { Number = 54, Attack = eDuelAttack.Bahamut, EffectRedirect = eDuelEnemyUnion.ue009001000000000000 }, // ue009004000000000000
				new cDuelEnemyUnionData() { Number = 55, Attack = eDuelAttack.Reno, EffectRedirect = eDuelEnemyUnion.ue010001001005000000 }, // ue010002000000000000
				new cDuelEnemyUnionData() { Number = 56, Attack = eDuelAttack.Reno, EffectRedirect = eDuelEnemyUnion.ue010001001005000000 }, // ue010003000000000000
				new cDuelEnemyUnionData() { Number = 57, Attack = eDuelAttack.Reno, EffectRedirect = eDuelEnemyUnion.ue010001001005000000 }, // ue010004000000000000
				new cDuelEnemyUnionData() { Number = 58, Attack = eDuelAttack.Sephiroth, EffectRedirect = eDuelEnemyUnion.ue011001000000000000 }, // ue011002000000000000
				new cDuelEnemyUnionData() { Number = 59, Attack = eDuelAttack.Sephiroth, EffectRedirect = eDuelEnemyUnion.ue011001000000000000 }, // ue011003000000000000
				new cDuelEnemyUnionData() { Number = 60, Attack = eDuelAttack.Sephiroth, EffectRedirect = eDuelEnemyUnion.ue011001000000000000 }, // ue011004000000000000
				new cDuelEnemyUnionData() { Number = 61, Attack = eDuelAttack.Griffin, EffectRedirect = eDuelEnemyUnion.ue012001000000000000 }, // ue012004000000000000
				new cDuelEnemyUnionData() { Number = 62, Attack = eDuelAttack.Garuda, EffectRedirect = eDuelEnemyUnion.ue013001000000000000 }, // ue013003000000000000
				new cDuelEnemyUnionData() { Number = 63, Attack = eDuelAttack.Garuda, EffectRedirect = eDuelEnemyUnion.ue013001000000000000 }, // ue013004000000000000
				new cDuelEnemyUnionData() { Number = 64, Attack = eDuelAttack.DualHorn, EffectRedirect = eDuelEnemyUnion.ue014001000000000000 }, // ue014003000000000000
				new cDuelEnemyUnionData() { Number = 65, Attack = eDuelAttack.DualHorn, EffectRedirect = eDuelEnemyUnion.ue014001000000000000 }, // ue014004000000000000
				new cDuelEnemyUnionData() { Number = 66, Attack = eDuelAttack.Dyne, EffectRedirect = eDuelEnemyUnion.ue015001002011000000 }, // ue015002000000000000
				new cDuelEnemyUnionData() { Number = 67, Attack = eDuelAttack.Dyne, EffectRedirect = eDuelEnemyUnion.ue015001002011000000 }, // ue015003000000000000
				new cDuelEnemyUnionData() { Number = 68, Attack = eDuelAttack.Dyne, EffectRedirect = eDuelEnemyUnion.ue015001002011000000 }, // ue015004000000000000
				new cDuelEnemyUnionData() { Number = 69, Attack = eDuelAttack.LandWorm, EffectRedirect = eDuelEnemyUnion.ue016001000000000000 }, // ue016002000000000000
				new cDuelEnemyUnionData() { Number = 70, Attack = eDuelAttack.LandWorm, EffectRedirect = eDuelEnemyUnion.ue016001000000000000 }, // ue016003000000000000
				new cDuelEnemyUnionData() { Number = 71, Attack = eDuelAttack.LandWorm, EffectRedirect = eDuelEnemyUnion.ue016001000000000000 }, // ue016004000000000000
				new cDuelEnemyUnionData() { Number = 72, Attack = eDuelAttack.Phoenix, EffectRedirect = eDuelEnemyUnion.ue017001000000000000 }, // ue017002000000000000
				new cDuelEnemyUnionData() { Number = 73, Attack = eDuelAttack.Phoenix, EffectRedirect = eDuelEnemyUnion.ue017001000000000000 }, // ue017003000000000000
				new cDuelEnemyUnionData() { Number = 74, Attack = eDuelAttack.Phoenix, EffectRedirect = eDuelEnemyUnion.ue017001000000000000 }, // ue017004000000000000
				new cDuelEnemyUnionData() { Number = 75, Attack = eDuelAttack.Odin, EffectRedirect = eDuelEnemyUnion.ue018001000000000000 }, // ue018002000000000000
				new cDuelEnemyUnionData() { Number = 76, Attack = eDuelAttack.Odin, EffectRedirect = eDuelEnemyUnion.ue018001000000000000 }, // ue018003000000000000
				new cDuelEnemyUnionData() { Number = 77, Attack = eDuelAttack.Odin, EffectRedirect = eDuelEnemyUnion.ue018001000000000000 }, // ue018004000000000000
				new cDuelEnemyUnionData() { Number = 78, Attack = eDuelAttack.Fenrir, EffectRedirect = eDuelEnemyUnion.ue019001000000000000 }, // ue019002000000000000
				new cDuelEnemyUnionData() { Number = 79, Attack = eDuelAttack.Fenrir, EffectRedirect = eDuelEnemyUnion.ue019001000000000000 }, // ue019003000000000000
				new cDuelEnemyUnionData() { Number = 80, Attack = eDuelAttack.Fenrir, EffectRedirect = eDuelEnemyUnion.ue019001000000000000 }, // ue019004000000000000
				new cDuelEnemyUnionData() { Number = 81, Attack = eDuelAttack.Jormungand, EffectRedirect = eDuelEnemyUnion.ue020001000000000000 }, // ue020002000000000000
				new cDuelEnemyUnionData() { Number = 82, Attack = eDuelAttack.Jormungand, EffectRedirect = eDuelEnemyUnion.ue020001000000000000 }, // ue020003000000000000
				new cDuelEnemyUnionData() { Number = 83, Attack = eDuelAttack.Jormungand, EffectRedirect = eDuelEnemyUnion.ue020001000000000000 }, // ue020004000000000000
				new cDuelEnemyUnionData() { Number = 84, Attack = eDuelAttack.Leviathan, EffectRedirect = eDuelEnemyUnion.ue021001000000000000 }, // ue021002000000000000
				new cDuelEnemyUnionData() { Number = 85, Attack = eDuelAttack.Leviathan, EffectRedirect = eDuelEnemyUnion.ue021001000000000000 }, // ue021003000000000000
				new cDuelEnemyUnionData() { Number = 86, Attack = eDuelAttack.Leviathan, EffectRedirect = eDuelEnemyUnion.ue021001000000000000 }, // ue021004000000000000
				new cDuelEnemyUnionData() { Number = 87, Attack = eDuelAttack.Shiva, EffectRedirect = eDuelEnemyUnion.ue022001000000000000 }, // ue022002000000000000
				new cDuelEnemyUnionData() { Number = 88, Attack = eDuelAttack.Shiva, EffectRedirect = eDuelEnemyUnion.ue022001000000000000 }, // ue022003000000000000
				new cDuelEnemyUnionData() { Number = 89, Attack = eDuelAttack.Shiva, EffectRedirect = eDuelEnemyUnion.ue022001000000000000 }, // ue022004000000000000
				new cDuelEnemyUnionData() { Number = 90, Attack = eDuelAttack.ProudClod }, // ue023001000000000000
				new cDuelEnemyUnionData() { Number = 91, Attack = eDuelAttack.ProudClod, EffectRedirect = eDuelEnemyUnion.ue023001000000000000 }, // ue023002000000000000
				new cDuelEnemyUnionData() { Number = 92, Attack = eDuelAttack.ProudClod, EffectRedirect = eDuelEnemyUnion.ue023001000000000000 }, // ue023003000000000000
				new cDuelEnemyUnionData() { Number = 93, Attack = eDuelAttack.ProudClod, EffectRedirect = eDuelEnemyUnion.ue023001000000000000 }, // ue023004000000000000
				new cDuelEnemyUnionData() { Number = 94 },
			};

			/**************************************************/
			// 名前は敵データから (ユニオンのキャラ番号の敵名).
			/**************************************************/
			public static string getName(eDuelEnemyUnion id) {
				// None is handled before any prefab lookup and returns a fixed placeholder string;
				// every other value goes through cDuelPrefabUnion.
				if (id == eDuelEnemyUnion.None) {
					return "なし";
				}
				// The name comes from the enemy data rather than this table, and a new
				// cDuelPrefabUnion is built on every call to find the enemy ID.
				return cDuelEnemyDB.getName(new cDuelPrefabUnion(id).getEnemyID());
			}

			public static eDuelAttack getAttack(eDuelEnemyUnion id) {
				// Returns None for rows without an attack, such as Numbers 0, 21 and 94.
				return s_Data[(int)id].Attack;
			}

			public static eDuelEnemyUnion getEffectRedirect(eDuelEnemyUnion id) {
				// A single-step lookup: the returned union is not looked up again here, so a
				// caller that needs the final target must do that itself.
				return s_Data[(int)id].EffectRedirect;
			}

			public static eDuelEnemyUnion getMotionRedirect(eDuelEnemyUnion id) {
				// None for every row in this table.
				return s_Data[(int)id].MotionRedirect;
			}

			public static string getSeAttachNode(eDuelEnemyUnion id) {
				// "Hips" for every row in this table.
				return s_Data[(int)id].SeAttachNode;
			}
		}
	}
}
