/*
 * Builds the SQL for a mission record and its nested clear conditions. An update first stages the
 * "clear_condition" list on a child ClearConditionCommitter and takes its statements. Only then
 * does it add the replace statement for the mission row. A delete removes only the mission row by
 * id; clear-condition rows are not touched.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using GameEnum;

namespace Rebirth1.Network
{
    public class MissionCommitter : CommitterBase
    {
        public MissionCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();

            //関連するミッションクリア条件を作成
            ClearConditionCommitter clearConditionCommitter = new ClearConditionCommitter();
            // The "as" cast yields null instead of throwing when "clear_condition" is not a
            // List<object>.
            clearConditionCommitter.stage(data["clear_condition"] as List<object>);
            // The condition statements go first, so the returned list runs them before the mission
            // replace.
            sql.AddRange(clearConditionCommitter.getSql());

            //ミッションデータを作成
            Mission mission = new Mission(data);
            sql.Add(UnityLibs.SqlBuilder.replace(mission.TableName, mission.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // Only the mission table is affected here. Any clear conditions tied to the mission
            // stay in place.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Mission().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
