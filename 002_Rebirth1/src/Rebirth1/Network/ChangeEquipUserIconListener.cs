using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class ChangeEquipUserIconListener
	{
		public interface IEventListener{
			void onChangeEquipUserIcon (UserIcon icon);
		}
	}
}
