/*
 * After materials are sold, hands the returned tables to RequestHelper.updateTables and calls
 * complete only when that update finishes.
 */
using System.Collections.Generic;
using System.Xml.Schema;

namespace Rebirth1.Network
{
	public class SellMaterialResponse : ResponseBase
	{
		public SellMaterialResponse()
		{
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
			{
				complete();
			});
		}
	}
}
