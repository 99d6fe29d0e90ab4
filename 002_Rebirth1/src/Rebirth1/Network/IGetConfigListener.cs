/*
 * Listener receiving a single Config model rather than a list.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public interface IGetConfigListener
    {
        void onGetConfig(Config config);
    }
}
