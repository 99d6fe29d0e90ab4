/*
 * Stores event missions along with their progress rows. Each mission row yields its progress
 * statements first, then its own replace statement.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class EventMissionCommitter : CommitterBase{
        public EventMissionCommitter():base(){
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

            // ミッションの進捗をセット
            MissionProgressCommitter mpc = new MissionProgressCommitter();
            // event_mission_progress is read without a ContainsKey check, so a missing key throws
            // KeyNotFoundException. A value that is not a List<object> becomes null, which
            // getSql's foreach cannot iterate.
            mpc.stage(data["event_mission_progress"] as List<object>);
            sqlList.AddRange(mpc.getSql());

            Rebirth1.Model.EventMission mission = Rebirth1.Model.EventMission.createEventMission(data);

            sqlList.Add(SqlBuilder.replace(mission.TableName, mission.serialize().ToArray()));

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

            // Deletes match event_mission_id alone. The row's progress entries are not removed
            // here.
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.EventMission().TableName, new Column("event_mission_id", ((long)data["event_mission_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
