/*
 * Listener whose single callback receives a list of RescueRaid models named response.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 援軍要請リスナー
    /// </summary>
    public interface IGetRescueRaidListListener
    {
        void onGetRescueRaidList(List<RescueRaid> response);
    }
}
