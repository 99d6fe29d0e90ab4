/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * GetDeveloperPayloadResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetDeveloperPayload reply, or its error code, back to the caller.
	/// </summary>
	public class GetDeveloperPayloadListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetDeveloperPayload (GetDeveloperPayloadResponse response);
			void onGetDeveloperPayloadFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public GetDeveloperPayloadListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetDeveloperPayloadResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetDeveloperPayload (Response as GetDeveloperPayloadResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetDeveloperPayloadFailed (errorCode);
		}
	}
}
