/*
 * Marks the birth year and month as set on the shared state and copies is_display_purchase_amount,
 * using false when the key is absent. complete is then called at once, with no table update.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public class SetBirthdayResponse : ResponseBase
	{
		public SetBirthdayResponse()
		{
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
		        Dictionary<string, object> response)
		{
			UniqueComponent<gv>.Instance.IsBirthYearMonth = true;
			if (response.ContainsKey("is_display_purchase_amount")) {
				UniqueComponent<gv>.Instance.IsDisplayPurchaseAmount = (bool) response["is_display_purchase_amount"];
			} else {
				UniqueComponent<gv>.Instance.IsDisplayPurchaseAmount = false;
			}
			
			complete();
		}
	}
}
