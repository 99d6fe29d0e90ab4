/*
 * Listener whose single callback receives a list of EndRaid models named response.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 追加記念品（終了済みイベント）リスナー
    /// </summary>
    public interface IGetEndRaidListListener
    {
        void onGetEndRaidList(List<EndRaid> response);
    }
}
