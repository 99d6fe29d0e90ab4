/*
 * Builds one replace statement on the Reward table for each staged clear-reward record, stamping
 * it with the mission id given at construction; a delete request produces an empty list, so
 * nothing is removed.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;
namespace Rebirth1.Network
{
    public class ClearRewardCommitter : CommitterBase
    {
        public ClearRewardCommitter(string missionId)
        {
            MissionId = missionId;
        }


        /// <summary>
        /// Holds the parent mission's id as a string, for example "12" for a mission whose id field
        /// is 12.
        /// </summary>
        private string MissionId { get; set; }


        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // The table name and the serialized column values both come from this Reward, so the
            // replace targets whatever table Reward reports.
            Reward reward = new Reward(data, MissionId);
            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(reward.TableName, reward.serialize().ToArray(), null));
            return list;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            return new List<string>();
        }
    }
}
