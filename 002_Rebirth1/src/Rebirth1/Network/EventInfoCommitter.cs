/*
 * Stores event rows together with their nested event missions, so one event row can produce
 * several statements.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class EventInfoCommitter : CommitterBase{
        public EventInfoCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            List<string> sqlList = new List<string>();

            // イベントミッションをセット
            if (data.ContainsKey("event_mission"))
            {
                EventMissionCommitter emc = new EventMissionCommitter();
                // The nested missions are only staged and turned into SQL, not committed on their
                // own. They therefore run in this committer's batch, ahead of the event's own row,
                // and the nested committer's Completed flag is never set.
                emc.stage(data["event_mission"] as List<object>);
                sqlList.AddRange(emc.getSql());
            }

            Rebirth1.Model.EventInfo info = Rebirth1.Model.EventInfo.createEventInfo(data);

            sqlList.Add(SqlBuilder.replace(info.TableName, info.serialize().ToArray()));

            // Updates the gv singleton as soon as the SQL is built, before the database has run
            // it. It applies only to ranking events that carry an event_quota entry, and a quota
            // that is not a dictionary is passed on as null.
            if (data.ContainsKey("event_quota") && info.IsRanking)
            {
                UniqueComponent<gv>.Instance.EventQuota = new gv.EventQuotaData(data["event_quota"] as Dictionary<string, object>);
            }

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

            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.EventInfo().TableName, new Column("event_id", ((long)data["event_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
