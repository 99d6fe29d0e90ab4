/*
 * After all equipped materia are removed, applies the returned tables through
 * RequestHelper.updateTables and signals complete once that finishes.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public class RemoveAllEquipMateriaResponse : ResponseBase
	{
		public RemoveAllEquipMateriaResponse()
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
