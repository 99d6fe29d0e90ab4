using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RequestFriend reply, or its error code, back to the caller.
	/// </summary>
	public class RequestFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRequestFriend (RequestFriendResponse response);
			void onRequestFriendFailed (int errorCode);
		}
		
		public RequestFriendListener(IEventListener listener)
		{
			Listener = listener;
			Response = new RequestFriendResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRequestFriend (Response as RequestFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRequestFriendFailed (errorCode);
		}
	}
}
