/*
 * Listener receiving a list of Boss models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetMissionBossListListener
    {
        void onGetMissionBossList(List<Boss> list);
    }
}
