using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetWeaponListener
	{
		public interface IEventListener{
			void onGetWeapon (Weapon weapon);
			void onGetWeaponFailed ();
		}
	}
}
