/*
 * Mirrors gem_exchange rows. GemExchange.create builds the model for one replace statement, and a
 * deleted row becomes a delete keyed on id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class GemExchangeCommitter : CommitterBase{
        public GemExchangeCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // The row goes to GemExchange.create unchanged. The result's TableName and serialized
            // column array then feed SqlBuilder.replace.
            GemExchange exchange = GemExchange.create(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(exchange.TableName, exchange.serialize().ToArray()));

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

            // id must be a boxed long. For example, 7L yields the condition text "7", while an
            // int-boxed 7 throws InvalidCastException.
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.GemExchange().TableName, new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
