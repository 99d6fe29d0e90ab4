using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetUserCostumeListListener
	{
		public interface IEventListener{
			void onGetUserCostumeList (List<Costume> list);
		}
	}
}
