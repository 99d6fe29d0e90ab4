/*
 * Listener receiving a list of Gimmick models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetMissionGimmickListListener
    {
        void onGetMissionGimmickList(List<Gimmick> list);
    }
}
