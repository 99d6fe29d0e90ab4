/*
 * Handles a successful accept-friend reply by applying its required tables map through
 * RequestHelper.updateTables and calling complete only from that update's callback.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class AcceptFriendResponse : ResponseBase
    {
        public AcceptFriendResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
