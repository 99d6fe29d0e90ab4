/*
 * Looks up fixed data for each duel attack from one static table, indexed by the integer value of
 * an eDuelAttack. An instance stores one ID and reads its row through the instance getters. The
 * static getters read the same row for an ID passed in, so no object is needed. The table is
 * shared by every instance and built once by the static initializer. An ID whose integer value is
 * outside 0 to 39 makes every getter throw IndexOutOfRangeException.
 */
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	//*************************
	//決闘攻撃データ
	//*************************
	public class cDuelAttackDB
	{
		//コンストラクタ
		public cDuelAttackDB( eDuelAttack id )
		{
			// The ID is stored without a range check, so an invalid value only fails when a getter
			// first indexes the table.
			m_ID = id;
		}

		//ID
		public eDuelAttack m_ID;

		/// <summary>
		/// Returns the Level of the row at the ID's integer position; across the table these levels
		/// run from 3 to 99, and index 0 holds 7.
		/// </summary>
		public sbyte getLevel()
		{
			return s_Data[ (int)m_ID ].Level;
		}

		/// <summary>
		/// Returns the stored string as is; nothing in this class parses or checks its contents.
		/// </summary>
		public string getDamageNumber()
		{
			return s_Data[ (int)m_ID ].DamageNumber;
		}
		/// <summary>
		/// In this table each row's Number equals its own index, so for a valid ID this returns the
		/// same value as (int)m_ID.
		/// </summary>
		public int getNumber()
		{
			return s_Data[ (int)m_ID ].Number;
		}

		/// <summary>
		/// Static twin of the instance getter, for callers that hold only an eDuelAttack and no
		/// cDuelAttackDB.
		/// </summary>
		public static sbyte getLevel( eDuelAttack id )
		{
			return s_Data[ (int)id ].Level;
		}

		public static string getDamageNumber( eDuelAttack id )
		{
			return s_Data[ (int)id ].DamageNumber;
		}

		public static int getNumber( eDuelAttack id )
		{
			return s_Data[ (int)id ].Number;
		}

		/// <summary>
		/// One row of the table; its fields are public and mutable, so a caller that reaches a row
		/// could change it for every user of the table.
		/// </summary>
		public class cDuelAttackData
		{
			/// <summary>
			/// Left unset in the first row, so that row's Number is the default 0, which keeps
			/// Number equal to the index in every row.
			/// </summary>
			public int Number;
			/// <summary>
			/// Stored as sbyte, so a level can only range from -128 to 127; the largest level used
			/// here is 99.
			/// </summary>
			public sbyte Level;
			public string DamageNumber;
		}

		/// <summary>
		/// Rows are found only by position, so inserting, removing or reordering a row shifts the
		/// data for every later ID. The trailing comments name the attack each row is meant for;
		/// rows 15 to 39 carry no name.
		/// </summary>
		private static cDuelAttackData[] s_Data = new cDuelAttackData[] 
		{
			new cDuelAttackData(){ Level = 7, DamageNumber = "up001001001001001001" }, //none
			new cDuelAttackData(){ Number = 1, Level = 3, DamageNumber = "up001001001001001001" }, //AttackSmall_1111RL
			new cDuelAttackData(){ Number = 2, Level = 5, DamageNumber = "up001001001001001001" }, //AttackMiddle_1221RL
			new cDuelAttackData(){ Number = 3, Level = 7, DamageNumber = "up001001001001001001" }, //AttackLarge_1331RL
			new cDuelAttackData(){ Number = 4, Level = 16, DamageNumber = "up001001001001001001" }, //AttackStorn_1431RL
			new cDuelAttackData(){ Number = 5, Level = 16, DamageNumber = "up002001001001001001" }, //Kick4_2112R
			new cDuelAttackData(){ Number = 6, Level = 16, DamageNumber = "up001001001001001001" }, //Kick5_2312R
			new cDuelAttackData(){ Number = 7, Level = 16, DamageNumber = "up001001001001001001" }, //Kick4_1112R
			new cDuelAttackData(){ Number = 8, Level = 16, DamageNumber = "up001001001001001001" }, //Kick5_1212R
			new cDuelAttackData(){ Number = 9, Level = 16, DamageNumber = "up001001001001001001" }, //Kick6_1312R
			new cDuelAttackData(){ Number = 10, Level = 16, DamageNumber = "up001001001001001001" }, //Kick7_1412R
			new cDuelAttackData(){ Number = 11, Level = 16, DamageNumber = "up001001001001001001" }, //DashAttack
			new cDuelAttackData(){ Number = 12, Level = 16, DamageNumber = "up001001001001001001" }, //CancelAttack_MiddleSlash
			new cDuelAttackData(){ Number = 13, Level = 16, DamageNumber = "up001001001001001001" }, //CancelAttack_Kick
			new cDuelAttackData(){ Number = 14, Level = 7, DamageNumber = "ue001001002004601001" }, //GuardBreak
			new cDuelAttackData(){ Number = 15, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 16, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 17, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 18, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 19, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 20, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 21, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 22, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 23, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 24, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 25, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 26, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 27, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 28, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 29, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 30, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 31, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 32, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 33, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 34, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 35, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 36, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 37, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 38, Level = 7, DamageNumber = "up001001001001001001" },
			new cDuelAttackData(){ Number = 39, Level = 99, DamageNumber = "up001001001001001001" },
		};
	}
}
