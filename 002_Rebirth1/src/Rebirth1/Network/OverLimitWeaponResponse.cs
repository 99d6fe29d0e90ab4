/*
 * Handles the reply to a weapon over-limit request. It replaces the shared user record and sets
 * IsGreatSuccess when quality equals 1. It refreshes fever time only when fever_time is sent, and
 * keeps the first over_limit_weapon entry as OverLimitWeapon. complete runs only after
 * RequestHelper.updateTables has applied the returned tables.
 */
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class OverLimitWeaponResponse : ResponseBase
	{
		public OverLimitWeaponResponse()
		{
		}

		public Weapon OverLimitWeapon { get; set; }

		private void createFeverInfoData(Dictionary<string, object> feverInfo)
		{
			UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			UniqueComponent<gv>.Instance.IsGreatSuccess = (long)response["quality"] == 1;

			if (response.ContainsKey("fever_time")) {
				createFeverInfoData(response["fever_time"] as Dictionary<string, object>);
			}

			List<object> weaponList = response["over_limit_weapon"] as List<object>;
			// Only the first entry of the list is read; an empty list makes the index throw.
			this.OverLimitWeapon = Weapon.createWeapon(weaponList[0] as Dictionary<string, object>);
			
			RequestHelper.updateTables(
				response["tables"] as Dictionary<string, object>,
				delegate()
				{
					complete();
				}
			);
		}
	}
}
