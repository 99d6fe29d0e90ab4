/*
 * Turns a record of where a material can be obtained into SQL. Rows are identified by id, item_id
 * and mission_id together. An update builds the model through WayOfTakeMaterial.create and emits a
 * replace statement. A delete matches all three keys, so one item-and-mission link can be removed
 * while other links with the same id stay.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class WayOfTakeMaterialCommitter : CommitterBase
    {
        public WayOfTakeMaterialCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {

            WayOfTakeMaterial wayOfTakeMaterial = WayOfTakeMaterial.create(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(wayOfTakeMaterial.TableName, wayOfTakeMaterial.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // All three keys must be boxed Int64 values. They are joined with And, so for id 1,
            // item_id 10 and mission_id 20, only rows matching all three are removed.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new WayOfTakeMaterial().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()),
                                            new UnityLibs.Column("item_id", ((Int64)data["item_id"]).ToString(),
                                                                 UnityLibs.Column.ConditionType.Eq, UnityLibs.Column.ConjuctionType.And),
                                            new UnityLibs.Column("mission_id", ((Int64)data["mission_id"]).ToString(),
                                                                 UnityLibs.Column.ConditionType.Eq, UnityLibs.Column.ConjuctionType.And)
                                           )
            );

            return sql;
        }
    }
}
