/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * GetWeaponLibraryResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetWeaponLibrary reply, or its error code, back to the caller.
	/// </summary>
	public class GetWeaponLibraryListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetWeaponLibrary (GetWeaponLibraryResponse response);
			void onGetWeaponLibraryFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public GetWeaponLibraryListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetWeaponLibraryResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetWeaponLibrary (Response as GetWeaponLibraryResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetWeaponLibraryFailed (errorCode);
		}
	}
}
