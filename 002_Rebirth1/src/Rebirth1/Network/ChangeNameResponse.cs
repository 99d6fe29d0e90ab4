/*
 * Handles a successful name-change reply by replacing the global user when the reply includes one,
 * then completing through Database.Instance.execute's callback.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;


namespace Rebirth1.Network
{
    public class ChangeNameResponse : ResponseBase
    {
        public ChangeNameResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            List<string> sql = new List<string>();

            if (response.ContainsKey("user"))
            {
                UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);
            }

            // No statements are queued into sql, so complete is reached through the database
            // callback with an empty batch.
            Database.Instance.execute(sql,
                delegate()
                {
                    complete();
                });
        }
    }
}
