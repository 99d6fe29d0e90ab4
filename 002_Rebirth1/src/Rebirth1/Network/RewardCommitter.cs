/*
 * Expands mission records into reward rows and clear conditions. getSql walks each staged mission
 * and pulls out its id and reward_items. It hands each clear, first-rank and bonus reward group to
 * a fresh sub-committer that carries that id, then stages the mission's clear_condition with a
 * ClearConditionCommitter, and concatenates all of their SQL. commit sends that whole list to
 * Database.Instance in a single call.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class RewardCommitter : CommitterBase
    {
        /// <summary>
        /// Update SQL comes from the getSql override instead, so the per-record update here is
        /// empty.
        /// </summary>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            return new List<string>();
        }


        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A reward row is identified by six columns together. The first has no conjunction and
            // the rest are joined with And. is_first and is_bonus are passed as long values, while
            // the other four are converted to text.
            sql.Add(
                SqlBuilder.delete(
                    new Reward().TableName,
                    new Column("item_id", ((long)data["item_id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None),
                    new Column("mission_id", ((long)data["mission_id"]).ToString(),
                               Column.ConditionType.Eq,
                               Column.ConjuctionType.And),
                    new Column("rank", ((long)data["rank"]).ToString(),
                               Column.ConditionType.Eq,
                               Column.ConjuctionType.And),
                    new Column("is_first", (long)data["is_first"],
                               Column.ConditionType.Eq,
                               Column.ConjuctionType.And),
                    new Column("is_bonus", (long)data["is_bonus"],
                               Column.ConditionType.Eq,
                               Column.ConjuctionType.And),
                    new Column("pocket_index", ((long)data["pocket_index"]).ToString(),
                               Column.ConditionType.Eq,
                               Column.ConjuctionType.And)
                )
            );
            return sql;
        }


        /// <summary>
        /// complete is passed as the callback of the execute call rather than being invoked here.
        /// </summary>
        public override void commit()
        {
            Database.Instance.execute(this.getSql(), complete);
        }


        public override List<string> getSql()
        {
            List<string> list = new List<string>();
            for (int i = 0; i < Data.Count; i++)
            {
                // Each entry of Data must be a dictionary, and reward_items is a nested dictionary
                // that holds the three reward groups.
                Dictionary<string, object> rewardItems = (Data[i] as Dictionary<string, object>)["reward_items"] as Dictionary<string, object>;

                // The mission's numeric id is turned into a string, so 12L gives "12", and it is
                // passed to every sub-committer for this mission.
                string missionId = ((long)(Data[i] as Dictionary<string, object>)["id"]).ToString();


                // Each element of clear_reward is itself a list and is staged as a separate batch,
                // so three elements create three ClearRewardCommitter instances.
                List<object> clear = rewardItems["clear_reward"] as List<object>;
                for (int j = 0; j < clear.Count; j++)
                {
                    ClearRewardCommitter committer = new ClearRewardCommitter(missionId);
                    committer.stage(clear[j] as List<object>);
                    list.AddRange(committer.getSql());
                }


                List<object> first = rewardItems["first_rank_reward"] as List<object>;
                for (int j = 0; j < first.Count; j++)
                {
                    FirstRewardCommitter committer = new FirstRewardCommitter(missionId);
                    committer.stage(first[j] as List<object>);
                    list.AddRange(committer.getSql());
                }


                List<object> bonus = rewardItems["item_bonus"] as List<object>;
                for (int j = 0; j < bonus.Count; j++)
                {
                    BonusRewardCommitter committer = new BonusRewardCommitter(missionId);
                    committer.stage(bonus[j] as List<object>);
                    list.AddRange(committer.getSql());
                }


                // Clear conditions come after all of the rewards for the same mission. The list
                // order is therefore clear, first-rank, bonus, then conditions, repeated mission
                // by mission.
                ClearConditionCommitter ccm = new ClearConditionCommitter();
                ccm.stage((Data[i] as Dictionary<string, object>)["clear_condition"] as List<object>);
                list.AddRange(ccm.getSql());
            }
            return list;
        }

    }
}
