/*
 * Handles a successful continue-mission reply: optionally replaces the global user and fever-time
 * state, records the raid boss's current HP when sent, then applies the required tables and calls
 * complete afterwards.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ContinueMissionResponse : ResponseBase
    {
        private void createFeverInfoData(DCEntry feverInfo)
        {
            UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        public long RaidBossNowHp { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("fever_info"))
            {
                createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("raid_boss_now_hp"))
            {
                // Unboxing needs a boxed long; an int or double value throws InvalidCastException.
                // Without the key, RaidBossNowHp keeps its earlier value, 0 on a new object.
                RaidBossNowHp = (long)response["raid_boss_now_hp"];
            }
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
