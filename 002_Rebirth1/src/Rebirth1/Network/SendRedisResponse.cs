/*
 * success reads nothing from the reply, stores nothing and does not call complete.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public class SendRedisResponse : ResponseBase
	{
		public SendRedisResponse()
		{
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
		}
	}
}
