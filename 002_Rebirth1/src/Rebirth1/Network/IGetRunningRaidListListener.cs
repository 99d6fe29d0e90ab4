/*
 * Listener whose single callback receives a list of RunningRaid models named response.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 援軍要請リスナー
    /// </summary>
    public interface IGetRunningRaidListListener
    {
        void onGetRunningRaidList(List<RunningRaid> response);
    }
}
