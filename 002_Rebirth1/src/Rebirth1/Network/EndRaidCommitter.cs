/*
 * Mirrors end_user_raid rows. An EndRaid built from the row becomes one replace statement, and a
 * deleted row becomes a delete matched on user_raid_id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class EndRaidCommitter : CommitterBase{
        public EndRaidCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Here the model is built through its dictionary constructor instead of a static
            // factory. The replace statement uses its TableName and serialized columns.
            Rebirth1.Model.EndRaid end = new Rebirth1.Model.EndRaid(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(end.TableName, end.serialize().ToArray()));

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

            // user_raid_id must be present as a boxed long. Otherwise the lookup or cast throws,
            // and the exception leaves commit before any SQL in the batch is executed.
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.EndRaid().TableName, new Column("user_raid_id", ((long)data["user_raid_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
