/*
 * Listener receiving a single Mission model through onGetMission.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public interface IGetMissionListener
    {
        void onGetMission(Mission mission);
    }
}
