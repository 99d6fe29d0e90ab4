/*
 * Holds an OverLimitWeaponResponse created per listener; the base listener lets it process the
 * reply, then success or error passes the outcome to the caller's IEventListener.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the OverLimitWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class OverLimitWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onOverLimitWeapon (OverLimitWeaponResponse response);
			void onOverLimitWeaponFailed (int errorCode);
		}
		
		public OverLimitWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new OverLimitWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onOverLimitWeapon (Response as OverLimitWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			// Any result_code other than Error_None arrives here, after Response.error has run.
			Listener.onOverLimitWeaponFailed (errorCode);
		}
	}
}
