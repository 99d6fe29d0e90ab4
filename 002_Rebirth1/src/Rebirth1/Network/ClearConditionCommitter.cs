/*
 * Mirrors clear-condition rows into the local database. Each row becomes one replace statement on
 * update, or one delete matched on three columns at once.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Network
{
    public class ClearConditionCommitter : CommitterBase
    {
        public ClearConditionCommitter()
            : base()
        {
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // ClearCondition.createClearCondition reads the whole row. The model's TableName and
            // serialized column array are then passed to SqlBuilder.replace, and the result is a
            // list with exactly one statement.
            ClearCondition cc = ClearCondition.createClearCondition(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(cc.TableName, cc.serialize().ToArray()));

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

            // A row is identified by id, type and target_id together, and all three must be
            // present as boxed longs. The first condition carries no conjunction, and the two
            // after it are marked And.
            sqlList.Add(SqlBuilder.delete(new ClearCondition().TableName, 
                                          new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None), 
                                          new Column("type", ((long)data["type"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And), 
                                          new Column("target_id", ((long)data["target_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
