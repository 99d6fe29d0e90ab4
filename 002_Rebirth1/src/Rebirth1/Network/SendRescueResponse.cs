/*
 * Reads the rescue title and message. From each send_rescue entry it builds a SendRescue and adds
 * the same id to MobileBackendIdList, so the two lists stay index-aligned. Both lists are
 * recreated on every call. complete runs after RequestHelper.updateTables applies the tables.
 */
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public partial class SendRescueResponse : ResponseBase
	{
		public SendRescueResponse()
		{
		}

		public string SendRescueTitle { get; set; }
		public List<SendRescue> SendRescueList { get; set; }
		public string SendRescueMessage { get; set; }
		public List<string> MobileBackendIdList { get; set; }

		public class SendRescue
		{
			public SendRescue()
			{
				this.MobileBackendId = string.Empty;
			}

			public string MobileBackendId { get; set; }
		}

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			SendRescueTitle = (string)response["send_rescue_title"];
			SendRescueMessage = (string)response["send_rescue_message"];
			SendRescueList = new List<SendRescue>();
			MobileBackendIdList = new List<string>();
			foreach (Dictionary<string, object> d in response["send_rescue"] as List<object>)
			{
				SendRescue rescue = new SendRescue();
				// mobile_backend_id must be present and hold a string or null; the direct cast
				// throws for any other type.
				rescue.MobileBackendId = (string)d["mobile_backend_id"];
				SendRescueList.Add(rescue);
				MobileBackendIdList.Add(rescue.MobileBackendId);
			}
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
			{
				complete();
			});
		}
	}
}
