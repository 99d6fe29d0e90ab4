/*
 * Maps each duel boss id to an enemy-union number using a static table indexed by the id's integer
 * value. An instance wraps one id, and the static overload takes the id directly. Both read the
 * same row and cast its EnemyUnion int to eDuelEnemyUnion. Inside this class the name
 * cDuelBossData resolves to the nested one-field class, not to the top-level cDuelBossData that
 * holds names.
 */
using Rebirth1.Duel;

namespace Rebirth1.GM
{
	/// <summary> 決戦　Boss のデータベース </summary>
	public class cDuelBossDB
	{
		/// <summary>
		/// Public and writable, so changing it after construction changes which row the instance
		/// getEnemyUnion reads.
		/// </summary>
		public eDuelBoss m_ID;

		/// <summary> コンストラクタ </summary>
		public cDuelBossDB(eDuelBoss id)
		{
			// No range check is made here: any id is accepted, and a bad one only fails later when
			// getEnemyUnion indexes the table.
			m_ID = id;
			
		}






		/// <summary>
		/// DuelBoss ShortData.
		/// </summary>
		private static cDuelBossData[] s_Data = new cDuelBossData[]
		{
			//============= ZERO
			new cDuelBossData{},

			//============= field
			new cDuelBossData{ EnemyUnion = 1, },
			new cDuelBossData{ EnemyUnion = 2, },		//決戦No.2
			new cDuelBossData{ EnemyUnion = 4, },
			new cDuelBossData{ EnemyUnion = 5, },
			new cDuelBossData{ EnemyUnion = 6, },
			new cDuelBossData{ EnemyUnion = 7, },
			new cDuelBossData{ EnemyUnion = 8, },
			new cDuelBossData{ EnemyUnion = 9, },
			new cDuelBossData{ EnemyUnion = 10, },
			new cDuelBossData{ EnemyUnion = 11, },
			new cDuelBossData{ EnemyUnion = 12, },

			new cDuelBossData{ EnemyUnion = 14, },
			new cDuelBossData{ EnemyUnion = 15, },
			new cDuelBossData{ EnemyUnion = 16, },
			new cDuelBossData{ EnemyUnion = 17, },
			new cDuelBossData{ EnemyUnion = 18, },
			new cDuelBossData{ EnemyUnion = 19, },
			new cDuelBossData{ EnemyUnion = 20, },
			new cDuelBossData{ EnemyUnion = 3, },
			new cDuelBossData{ EnemyUnion = 13, },   //	< mission 102

			new cDuelBossData{ EnemyUnion = 22, },
			new cDuelBossData{ EnemyUnion = 23, },
			new cDuelBossData{ EnemyUnion = 24, },
			new cDuelBossData{ EnemyUnion = 26, },
			new cDuelBossData{ EnemyUnion = 27, },
			new cDuelBossData{ EnemyUnion = 38, },
			new cDuelBossData{ EnemyUnion = 43, },
			new cDuelBossData{ EnemyUnion = 44, },
			new cDuelBossData{ EnemyUnion = 45, },
			new cDuelBossData{ EnemyUnion = 46, },

			new cDuelBossData{ EnemyUnion = 25, },
			new cDuelBossData{ EnemyUnion = 40, },
			new cDuelBossData{ EnemyUnion = 47, },
			new cDuelBossData{ EnemyUnion = 48, },
			new cDuelBossData{ EnemyUnion = 49, },
			new cDuelBossData{ EnemyUnion = 50, },
			new cDuelBossData{ EnemyUnion = 51, },
			new cDuelBossData{ EnemyUnion = 52, },
			new cDuelBossData{ EnemyUnion = 53, },
			new cDuelBossData{ EnemyUnion = 54, },
			new cDuelBossData{ EnemyUnion = 55, },
			new cDuelBossData{ EnemyUnion = 56, },
			new cDuelBossData{ EnemyUnion = 57, },
			new cDuelBossData{ EnemyUnion = 58, },
			new cDuelBossData{ EnemyUnion = 59, },
			new cDuelBossData{ EnemyUnion = 60, },
			new cDuelBossData{ EnemyUnion = 41, },
			new cDuelBossData{ EnemyUnion = 42, },
			new cDuelBossData{ EnemyUnion = 61, },

			new cDuelBossData{ EnemyUnion = 28, },
			new cDuelBossData{ EnemyUnion = 62, },
			new cDuelBossData{ EnemyUnion = 63, },
			new cDuelBossData{ EnemyUnion = 29, },
			new cDuelBossData{ EnemyUnion = 39, },
			new cDuelBossData{ EnemyUnion = 64, },
			new cDuelBossData{ EnemyUnion = 65, },

			new cDuelBossData{ EnemyUnion = 30, },
			new cDuelBossData{ EnemyUnion = 66, },
			new cDuelBossData{ EnemyUnion = 67, },
			new cDuelBossData{ EnemyUnion = 68, },

			new cDuelBossData{ EnemyUnion = 31, },
			new cDuelBossData{ EnemyUnion = 69, },
			new cDuelBossData{ EnemyUnion = 70, },
			new cDuelBossData{ EnemyUnion = 71, },

			new cDuelBossData{ EnemyUnion = 32, },
			new cDuelBossData{ EnemyUnion = 72, },
			new cDuelBossData{ EnemyUnion = 73, },
			new cDuelBossData{ EnemyUnion = 74, },

			new cDuelBossData{ EnemyUnion = 33, },
			new cDuelBossData{ EnemyUnion = 75, },
			new cDuelBossData{ EnemyUnion = 76, },
			new cDuelBossData{ EnemyUnion = 77, },

			new cDuelBossData{ EnemyUnion = 34, },
			new cDuelBossData{ EnemyUnion = 78, },
			new cDuelBossData{ EnemyUnion = 79, },
			new cDuelBossData{ EnemyUnion = 80, },

			new cDuelBossData{ EnemyUnion = 35, },
			new cDuelBossData{ EnemyUnion = 81, },
			new cDuelBossData{ EnemyUnion = 82, },
			new cDuelBossData{ EnemyUnion = 83, },

			new cDuelBossData{ EnemyUnion = 36, },
			new cDuelBossData{ EnemyUnion = 84, },
			new cDuelBossData{ EnemyUnion = 85, },
			new cDuelBossData{ EnemyUnion = 86, },

			new cDuelBossData{ EnemyUnion = 37, },
			new cDuelBossData{ EnemyUnion = 87, },
			new cDuelBossData{ EnemyUnion = 88, },
			new cDuelBossData{ EnemyUnion = 89, },

			new cDuelBossData{ EnemyUnion = 90, },

			new cDuelBossData{ EnemyUnion = 91, },
			new cDuelBossData{ EnemyUnion = 92, },
			new cDuelBossData{ EnemyUnion = 93, },
			new cDuelBossData{ EnemyUnion = 94, },


		};
		/// <summary>
		/// The row index is (int)m_ID with no bounds check. The table has 94 rows (0 to 93), so any
		/// other value throws IndexOutOfRangeException. Rows are not in union order: id 1 reads 1,
		/// id 12 reads 14, id 19 reads 3 and id 20 reads 13. Row 0 yields 0 because its initializer
		/// is empty. A new boss needs its row placed at the position equal to its enum value, or
		/// every later id shifts.
		/// </summary>
		public Rebirth1.Duel.eDuelEnemyUnion getEnemyUnion() { return (Rebirth1.Duel.eDuelEnemyUnion)s_Data[(int)this.m_ID].EnemyUnion; }
		/// <summary> 短縮 </summary>
		public static Rebirth1.Duel.eDuelEnemyUnion getEnemyUnion( eDuelBoss id ) { return (Rebirth1.Duel.eDuelEnemyUnion)s_Data[(int)id].EnemyUnion; }

		/// <summary> 短縮データのクラス </summary>
		public class cDuelBossData
		{
			/// <summary>
			/// A plain int, so a row that omits it keeps 0; that is the value the ZERO row returns.
			/// </summary>
			public int EnemyUnion;
		}
	}
}
