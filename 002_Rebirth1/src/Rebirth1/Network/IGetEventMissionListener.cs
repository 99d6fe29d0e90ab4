/*
 * Listener receiving a single EventMission model through onGetEventMission.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public interface IGetEventMissionListener
    {
        void onGetEventMission(EventMission eventMission);
    }
}
