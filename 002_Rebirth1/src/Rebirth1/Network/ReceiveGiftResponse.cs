/*
 * Handles a gift-receive reply by storing received_count, then waiting for
 * RequestHelper.updateTables to apply the returned tables before calling complete. UserGil and
 * UserCrystal are not set by success and stay 0.
 */
using System.Xml.Schema;
using System.Collections.Generic;

using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Keeps how many of the gifts sent were received; the list properties are never filled here.
	/// </summary>
	public class ReceiveGiftResponse : ResponseBase
	{
		public ReceiveGiftResponse()
		{
		}

		public long ReceivedCount { get; set; }
		public long UserGil { get; set; }
		public long UserCrystal { get; set; }
		public List<Costume> UserCostume { get; set; }
		public List<Materia> UserMateria { get; set; }
		public List<Bike> UserBike { get; set; }
		public List<Weapon> UserWeapon { get; set; }
		public List<Item> UserItem { get; set; }
		public List<UserIcon> UserIcon { get; set; }
		public List<Supporter> UserSupporter { get; set; }
		public List<Item> UserMaterial { get; set; }
		public List<UnlockWeapon> UserUnlockeWeapon { get; set; }
		public List<UnlockBike> UserUnlockBike { get; set; }

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			// received_count must be present and boxed as a long; the direct unboxing throws
			// otherwise.
			this.ReceivedCount = (long)response["received_count"];
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
			{
				complete();
			});
		}
	}
}
