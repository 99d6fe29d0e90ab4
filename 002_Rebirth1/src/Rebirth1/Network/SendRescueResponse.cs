using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public partial class SendRescueResponse : ResponseBase
	{
		public SendRescueResponse()
		{
		}

		/// <summary>
		/// These fields are filled outside this file; success is not declared here.
		/// </summary>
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
	}
}
