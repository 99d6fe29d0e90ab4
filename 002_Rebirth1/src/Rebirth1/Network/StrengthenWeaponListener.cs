/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * StrengthenWeaponResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the StrengthenWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class StrengthenWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onStrengthenWeapon (StrengthenWeaponResponse response);
			void onStrengthenWeaponFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public StrengthenWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new StrengthenWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onStrengthenWeapon (Response as StrengthenWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onStrengthenWeaponFailed (errorCode);
		}
	}
}
