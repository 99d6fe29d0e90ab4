/*
 * Listener receiving a list of Mission models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetMissionListListener
    {
        void onGetMissionList(List<Mission> list);
    }
}
