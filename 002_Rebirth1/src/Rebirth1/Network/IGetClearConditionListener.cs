/*
 * Listener receiving a list of ClearCondition models in one callback.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetClearConditionListener
    {
        void onGetClearConditionList(List<ClearCondition> list);
    }
}
