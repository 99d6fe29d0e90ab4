/*
 * Listener receiving a single EventInfo model through onGetEventInfo.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public interface IGetEventInfoListener
    {
        void onGetEventInfo(EventInfo eventInfo);
    }
}
