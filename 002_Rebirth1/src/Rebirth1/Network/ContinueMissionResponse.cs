using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ContinueMissionResponse : ResponseBase
    {
        private void createFeverInfoData(DCEntry feverInfo)
        {
            // Replaces the cached fever info with a new instance built from the reply entry.
            UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        public long RaidBossNowHp { get; set; }
    }
}
