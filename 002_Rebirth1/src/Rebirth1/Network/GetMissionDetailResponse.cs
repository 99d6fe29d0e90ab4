/*
 * Builds the detail lists for one mission from a reply: three reward lists tagged with the reply's
 * mission id, plus boss and enemy lists built through Boss.create and Enemy.createEnemy. All six
 * keys are required. A missing key throws KeyNotFoundException, a non-list value makes its foreach
 * throw, and in either case complete is never called.
 */
using System.Collections.Generic;

using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class GetMissionDetailResponse : ResponseBase
    {
        public List<Reward> FirstRankRewardList { get; set; }
        public List<Reward> BonusRewardList { get; set; }
        public List<Reward> ClearRewardList { get; set; }
        public List<Boss> MissionBossList { get; set; }
        public List<Enemy> MissionEnemyList { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // The reward rows carry no mission id of their own, so it comes with the reply.
            string missionId = response["mission_id"].ToString();
            // All five lists are recreated before any parsing, so if a later array fails, the
            // earlier lists already hold partial data from this reply.
            FirstRankRewardList = new List<Reward>();
            BonusRewardList = new List<Reward>();
            ClearRewardList = new List<Reward>();
            MissionBossList = new List<Boss>();
            MissionEnemyList = new List<Enemy>();
            // Each reward array's elements must be dictionaries, because the typed foreach casts
            // each one.
            foreach (Dictionary<string, object> d in response["first_rank_reward"] as List<object>)
            {
                FirstRankRewardList.Add(new Reward(d, missionId));
            }
            foreach (Dictionary<string, object> d in response["bonus_reward"] as List<object>)
            {
                BonusRewardList.Add(new Reward(d, missionId));
            }
            foreach (Dictionary<string, object> d in response["clear_reward"] as List<object>)
            {
                ClearRewardList.Add(new Reward(d, missionId));
            }
            // Bosses and enemies go through their own factories and, unlike rewards, take no
            // mission id.
            foreach (Dictionary<string, object> d in response["boss"] as List<object>)
            {
                MissionBossList.Add(Boss.create(d));
            }
            foreach (Dictionary<string, object> d in response["enemy"] as List<object>)
            {
                MissionEnemyList.Add(Enemy.createEnemy(d));
            }
            complete();
        }
    }
}
