/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * MakoDecomposeWeaponResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the MakoDecomposeWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class MakoDecomposeWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onMakoDecomposeWeapon (MakoDecomposeWeaponResponse response);
			void onMakoDecomposeWeaponFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public MakoDecomposeWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new MakoDecomposeWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onMakoDecomposeWeapon (Response as MakoDecomposeWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onMakoDecomposeWeaponFailed (errorCode);
		}
	}
}
