/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * GetSupportPageUrlResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetSupportPageUrl reply, or its error code, back to the caller.
	/// </summary>
	public class GetSupportPageUrlListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetSupportPageUrl (GetSupportPageUrlResponse response);
			void onGetSupportPageUrlFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public GetSupportPageUrlListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetSupportPageUrlResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetSupportPageUrl (Response as GetSupportPageUrlResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetSupportPageUrlFailed (errorCode);
		}
	}
}
