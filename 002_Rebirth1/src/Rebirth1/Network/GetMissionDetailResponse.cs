using System.Collections.Generic;

using Rebirth1.Model;

namespace Rebirth1.Network
{
    /// <summary>
    /// Holds the mission's reward, boss and enemy lists; it adds no parsing of its own.
    /// </summary>
    public class GetMissionDetailResponse : ResponseBase
    {
        public List<Reward> FirstRankRewardList { get; set; }
        public List<Reward> BonusRewardList { get; set; }
        public List<Reward> ClearRewardList { get; set; }
        public List<Boss> MissionBossList { get; set; }
        public List<Enemy> MissionEnemyList { get; set; }
    }
}
