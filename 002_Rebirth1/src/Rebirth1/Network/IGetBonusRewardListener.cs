/*
 * Listener receiving a list of Reward models through onGetBonusRewardList.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetBonusRewardListener
    {
        void onGetBonusRewardList(List<Reward> list);
    }
}
