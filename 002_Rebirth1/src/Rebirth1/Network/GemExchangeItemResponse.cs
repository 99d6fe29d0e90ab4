/*
 * Handles a successful reply by replacing gv.Instance.My when the reply has a "user" object, then
 * passing "tables" to RequestHelper.updateTables and calling complete only from that call's
 * callback.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GemExchangeItemResponse : ResponseBase
    {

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
