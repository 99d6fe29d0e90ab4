/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * RequestCancelFriendResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RequestCancelFriend reply, or its error code, back to the caller.
	/// </summary>
	public class RequestCancelFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRequestCancelFriend (RequestCancelFriendResponse response);
			void onRequestCancelFriendFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public RequestCancelFriendListener(IEventListener listener, FriendRequest cancelRequest)
		{
			Listener = listener;
			Response = new RequestCancelFriendResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRequestCancelFriend (Response as RequestCancelFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRequestCancelFriendFailed (errorCode);
		}
	}
}
