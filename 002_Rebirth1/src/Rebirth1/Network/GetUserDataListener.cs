using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper hands it the current user from gv.
	/// </summary>
	public class GetUserDataListener
	{
		public interface IEventListener{
			void onGetUserData (gv.User user);
		}
	}
}
