using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the AcceptFriend reply, or its error code, back to the caller.
	/// </summary>
	public class AcceptFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onAcceptFriend (AcceptFriendResponse response);
			void onAcceptFriendFailed (int errorCode);
		}
		
		public AcceptFriendListener(IEventListener listener)
		{
			Listener = listener;
			Response = new AcceptFriendResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onAcceptFriend (Response as AcceptFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onAcceptFriendFailed (errorCode);
		}
	}
}
