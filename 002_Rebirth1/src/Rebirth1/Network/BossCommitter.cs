using Rebirth1.Model;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Network
{
	/// <summary>
	/// Boss rows are keyed by entry_id plus mission_id. A delete must match both.
	/// </summary>
	public class BossCommitter : CommitterBase
	{
		public BossCommitter()
			: base()
		{
		}

		/// <summary>
		/// Createes the update sql.
		/// </summary>
		/// <returns>The update sql.</returns>
		/// <param name="data">Data.</param>
		public override List<string> createUpdateSql(Dictionary<string, object> data)
		{
			Boss boss = Boss.create(data);

			List<string> sqlList = new List<string>();
			sqlList.Add(SqlBuilder.replace(boss.TableName, boss.serialize().ToArray()));

			return sqlList;
		}

		/// <summary>
		/// Createes the delete sql.
		/// </summary>
		/// <returns>The delete sql.</returns>
		/// <param name="data">Data.</param>
		public override List<string> createDeleteSql(Dictionary<string, object> data)
		{
			List<string> sqlList = new List<string>();

			// The first column has no conjunction and the second joins with And, giving a two-part
			// key match.
			sqlList.Add(SqlBuilder.delete(new Boss().TableName, new Column("entry_id", ((long)data["entry_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None), new Column("mission_id", ((long)data["mission_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And)));

			return sqlList;
		}
	}
}
