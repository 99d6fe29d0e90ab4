/*
 * Single-method listener that receives the Reward list through onGetClearRewardList.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 発見報酬取得リスナー
    /// </summary>
    public interface IGetClearRewardListener
    {
        void onGetClearRewardList(List<Reward> list);
    }
}
