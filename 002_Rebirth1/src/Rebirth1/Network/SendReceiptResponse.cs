/*
 * After a receipt is sent, replaces the shared user record when the reply includes user, then
 * waits for RequestHelper.updateTables to apply the tables before calling complete.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public partial class SendReceiptResponse : ResponseBase
	{
		public SendReceiptResponse()
		{
		}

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
