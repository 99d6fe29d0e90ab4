/*
 * Applies the tables returned with a friend-reject reply through RequestHelper.updateTables and
 * calls complete only once they are applied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;

namespace Rebirth1.Network
{
	public class RejectFriendResponse : ResponseBase
	{
		public RejectFriendResponse()
		{
		}

		public String rejectFriendName;

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate() {
				complete();
			});
		}
	}
}
