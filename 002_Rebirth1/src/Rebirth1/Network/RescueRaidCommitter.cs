/*
 * Turns a rescue raid record into SQL and keeps the selected raid in global state current. An
 * update builds a RescueRaid and swaps it into gv.Instance when its UserRaidId matches the current
 * selection. It then emits a replace statement. A delete removes the row by "user_raid_id".
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

namespace Rebirth1.Network
{
    public class RescueRaidCommitter : CommitterBase
    {
        public RescueRaidCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            RescueRaid model = new RescueRaid(data);

            // The null check comes before the comparison, so no raid being selected skips the
            // refresh without error.
            if (gv.Instance.SelectedRescueRaidData != null
                && gv.Instance.SelectedRescueRaidData.UserRaidId == model.UserRaidId)
            {
                // The held selection is replaced by the new model object, so screens reading
                // gv.Instance see the updated values.
                gv.Instance.SelectedRescueRaidData = model;
            }

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(model.TableName, model.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // The row is matched on user_raid_id rather than id. The selection in gv.Instance is
            // left unchanged.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new RescueRaid().TableName,
                                            new UnityLibs.Column("user_raid_id", ((Int64)data["user_raid_id"]).ToString()))
            );

            return sql;
        }
    }
}
