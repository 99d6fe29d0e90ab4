/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * RequestRejectFriendResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RequestRejectFriend reply, or its error code, back to the caller.
	/// </summary>
	public class RequestRejectFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRequestRejectFriend (RequestRejectFriendResponse response);
			void onRequestRejectFriendFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public RequestRejectFriendListener(IEventListener listener, FriendRequest rejectRequest)
		{
			Listener = listener;
			Response = new RequestRejectFriendResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRequestRejectFriend (Response as RequestRejectFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRequestRejectFriendFailed (errorCode);
		}
	}
}
