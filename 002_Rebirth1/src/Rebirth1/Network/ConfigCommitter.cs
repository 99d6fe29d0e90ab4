/*
 * Mirrors config key/value rows locally. Updates build a Config from the row's key and value and
 * emit one replace statement. Deletes remove the entry that matches the key.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class ConfigCommitter : CommitterBase
    {
        public ConfigCommitter()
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
            Config config = new Config();
            // Unlike most committers here, key and value are read through ToString instead of
            // being unboxed, so any boxed type is accepted and a numeric 5 is stored as "5". A
            // null value throws NullReferenceException.
            config.Key = data["key"].ToString();
            config.Value = data["value"].ToString();

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(config.TableName, config.serialize().ToArray()));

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

            // The delete condition uses the key's string form, which matches how the update path
            // stored it.
            sqlList.Add(SqlBuilder.delete(new Config().TableName, new Column("key", data["key"].ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }
    }
}
