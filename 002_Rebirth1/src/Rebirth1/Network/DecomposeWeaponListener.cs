/*
 * Each instance owns a DecomposeWeaponResponse made in the constructor; the base listener fills it
 * from the reply, then success or error forwards to the caller.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the DecomposeWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class DecomposeWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onDecomposeWeapon (DecomposeWeaponResponse response);
			void onDecomposeWeaponFailed (int errorCode);
		}
		
		public DecomposeWeaponListener(IEventListener listener)
		{
			Listener = listener;
			// The base onSuccess and onError call into Response, so it has to be set here.
			Response = new DecomposeWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onDecomposeWeapon (Response as DecomposeWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onDecomposeWeaponFailed (errorCode);
		}
	}
}
