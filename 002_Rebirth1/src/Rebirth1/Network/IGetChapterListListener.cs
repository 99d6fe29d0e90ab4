/*
 * Listener receiving a list of Chapter models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetChapterListListener
    {
        void onGetChapterList(List<Chapter> list);
    }
}
