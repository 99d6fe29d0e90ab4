/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * ChangeEquipWeaponResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeEquipWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeEquipWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeEquipWeapon (ChangeEquipWeaponResponse response);
			void onChangeEquipWeaponFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public ChangeEquipWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeEquipWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeEquipWeapon (Response as ChangeEquipWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeEquipWeaponFailed (errorCode);
		}
	}
}
