/*
 * Applies an invite-code reply. It replaces gv.Instance.My from the required "user" object and
 * replaces gv.Instance.InviteInfo only when "invite_info" is present. It then passes the required
 * "tables" to RequestHelper.updateTables and calls complete from that call's callback.
 */
using System.Collections.Generic;

using Model = Rebirth1.Model;
using CommitBarrier = Rebirth1.Network.CommitBarrier;

namespace Rebirth1.Network
{
    public class InputInviteCodeResponse : ResponseBase
    {
        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            gv.Instance.My = new gv.User((Dictionary<string, object>)response["user"]);

			if (response.ContainsKey("invite_info"))
			{
                gv.Instance.InviteInfo = new gv.InviteInfoData((Dictionary<string, object>)response["invite_info"]);
			}

            // A missing "tables" key throws here, after the user and invite info have already been
            // replaced.
            Dictionary<string, object> tableData = (Dictionary<string, object>)response["tables"];
            
			RequestHelper.updateTables(tableData, new CommitBarrier.CompleteCallback(() =>
			{
				complete();
			}));
        }
    }
}
