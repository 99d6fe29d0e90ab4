/*
 * Reads the count and ap values from an achievement reply and replaces the shared user when user
 * is sent. It then calls complete once RequestHelper.updateTables has applied the tables. count
 * and ap are unboxed as long, so both keys must be present.
 */
using System.Collections.Generic;
using System.Xml.Schema;

namespace Rebirth1.Network
{
	public class ReceiveAchievementAllResponse : ResponseBase
	{
		public ReceiveAchievementAllResponse()
		{
		}

		public long count { get; set; }
		public long ap { get; set; }

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			this.count = (long)response["count"];
			this.ap = (long)response["ap"];
			// The user after the reward: the screen shows its points and gems before and after.
			if (response.ContainsKey("user")) {
				gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			}

			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate() {
				complete();
			});
		}
	}
}
