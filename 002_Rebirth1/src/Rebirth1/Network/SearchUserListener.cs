using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SearchUser reply, or its error code, back to the caller.
	/// </summary>
	public class SearchUserListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSearchUser (SearchUserResponse response);
			void onSearchUserFailed (int errorCode);
		}
		
		public SearchUserListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SearchUserResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSearchUser (Response as SearchUserResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSearchUserFailed (errorCode);
		}
	}
}
