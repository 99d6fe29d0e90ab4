using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetShopItemListener
	{
		public interface IEventListener{
			void onGetShopItem (ShopItem result, string receipt, string purchaseInfo, string signature);
		}
	}
}
