/*
 * Listener receiving a list of EventMission models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetEventMissionListListener
    {
        void onGetEventMissionList(List<EventMission> list);
    }
}
