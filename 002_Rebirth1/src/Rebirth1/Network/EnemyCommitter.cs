/*
 * Mirrors enemy rows. Updates emit one replace statement from Enemy.createEnemy, and deletes
 * remove the row that matches both entry_id and mission_id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Network
{
	public class EnemyCommitter : CommitterBase
	{
		public EnemyCommitter()
			: base()
		{
		}

		public override List<string> createUpdateSql(Dictionary<string, object> data)
		{
			Enemy enemy = Enemy.createEnemy(data);

			List<string> sqlList = new List<string>();
			sqlList.Add(SqlBuilder.replace(enemy.TableName, enemy.serialize().ToArray()));

			return sqlList;
		}

		public override List<string> createDeleteSql(Dictionary<string, object> data)
		{
			List<string> sqlList = new List<string>();

			// Both ids must be boxed longs. The first condition has no conjunction and the second
			// is marked And.
			sqlList.Add(SqlBuilder.delete(new Enemy().TableName, new Column("entry_id", ((long)data["entry_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None), new Column("mission_id", ((long)data["mission_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And)));

			return sqlList;
		}
	}
}
