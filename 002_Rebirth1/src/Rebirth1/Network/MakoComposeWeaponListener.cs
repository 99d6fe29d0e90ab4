/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * MakoComposeWeaponResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the MakoComposeWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class MakoComposeWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onMakoComposeWeapon (MakoComposeWeaponResponse response);
			void onMakoComposeWeaponFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public MakoComposeWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new MakoComposeWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onMakoComposeWeapon (Response as MakoComposeWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onMakoComposeWeaponFailed (errorCode);
		}
	}
}
