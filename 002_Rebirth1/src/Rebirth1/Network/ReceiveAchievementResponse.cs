using System.Collections.Generic;
using System.Xml.Schema;

namespace Rebirth1.Network
{
	/// <summary>
	/// Claims one achievement reward and keeps the returned ap.
	/// </summary>
	public class ReceiveAchievementResponse : ResponseBase
	{
		public ReceiveAchievementResponse()
		{
		}

		public long ap { get; set; }

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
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
