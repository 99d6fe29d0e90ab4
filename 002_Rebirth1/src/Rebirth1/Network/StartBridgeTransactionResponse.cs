/*
 * Stores the bridge_trans_id string as BridgeTransId and calls complete immediately; the key must
 * be present and hold a string.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public partial class StartBridgeTransactionResponse : ResponseBase
	{
		public StartBridgeTransactionResponse()
		{
		}

		public string BridgeTransId { get; set; }

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			BridgeTransId = (string)response["bridge_trans_id"];
			complete();
		}
	}
}
