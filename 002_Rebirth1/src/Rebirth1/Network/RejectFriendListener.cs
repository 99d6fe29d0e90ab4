using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RejectFriend reply, or its error code, back to the caller.
	/// </summary>
	public class RejectFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRejectFriend (RejectFriendResponse response);
			void onRejectFriendFailed (int errorCode);
		}
		
		public RejectFriendListener(IEventListener listener, Friend rejectFriend)
		{
			Listener = listener;
			RejectFriendResponse response = new RejectFriendResponse();
			// The name is kept for the screen's confirmation message.
			response.rejectFriendName = rejectFriend.Name;
			Response = response;
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRejectFriend (Response as RejectFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRejectFriendFailed (errorCode);
		}
	}
}
