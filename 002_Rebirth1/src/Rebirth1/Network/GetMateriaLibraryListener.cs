/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * GetMateriaLibraryResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetMateriaLibrary reply, or its error code, back to the caller.
	/// </summary>
	public class GetMateriaLibraryListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetMateriaLibrary (GetMateriaLibraryResponse response);
			void onGetMateriaLibraryFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public GetMateriaLibraryListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetMateriaLibraryResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetMateriaLibrary (Response as GetMateriaLibraryResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetMateriaLibraryFailed (errorCode);
		}
	}
}
