using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetItemListListener
	{
		public interface IEventListener{
			void onGetItemList (List<Item> list);
		}
	}
}
