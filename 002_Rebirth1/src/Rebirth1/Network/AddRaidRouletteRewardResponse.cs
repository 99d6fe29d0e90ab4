/*
 * Handles a successful raid-roulette reward reply: replaces the global user only when a user entry
 * is sent, then applies the required tables map and calls complete after that update finishes.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class AddRaidRouletteRewardResponse : ResponseBase
    {
        public AddRaidRouletteRewardResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
