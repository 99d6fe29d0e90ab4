using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetFriendListListener
	{
		public interface IEventListener{
			void onGetFriendList (List<Friend> result);
		}
	}
}
