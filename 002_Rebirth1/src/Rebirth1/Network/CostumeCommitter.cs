/*
 * Mirrors user_costume rows. Each non-deleted row becomes one replace statement through
 * Costume.createCostume, and each deleted row becomes one delete keyed on id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class CostumeCommitter : CommitterBase
    {
        public CostumeCommitter()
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
            // The whole row dictionary goes to the model factory, which decides which keys it
            // reads. This method only wraps the single statement in a list.
            Costume costume = Costume.createCostume(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(costume.TableName, costume.serialize().ToArray()));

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

            // The id must be a boxed long. A new, empty Costume is created only to read its table
            // name.
            sqlList.Add(SqlBuilder.delete(new Costume().TableName, new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
