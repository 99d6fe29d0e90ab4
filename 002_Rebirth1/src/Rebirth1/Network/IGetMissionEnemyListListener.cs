/*
 * Listener receiving a list of Enemy models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetMissionEnemyListListener
    {
        void onGetMissionEnemyList(List<Enemy> list);
    }
}
