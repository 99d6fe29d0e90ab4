/*
 * Handles a successful self-introduction update: the global user is rebuilt when a user entry is
 * present, and complete runs from the callback of Database.Instance.execute.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeSelfIntroductionResponse : ResponseBase
    {
        public ChangeSelfIntroductionResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            // Nothing is appended to this list, so execute is called with zero statements.
            List<string> sql = new List<string>();

            if (response.ContainsKey("user"))
            {
                UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);
            }
            
            Database.Instance.execute(sql,
                delegate()
                {
                    complete();
                });
        }
    }
}
