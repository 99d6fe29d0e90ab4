/*
 * Listener receiving a Reward list, the same element type as the clear and bonus listeners.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 初回討伐数報酬リスナー
    /// </summary>
    public interface IGetFirstRankRewardListener
    {
        void onGetFirstRankRewardList(List<Reward> list);
    }
}
