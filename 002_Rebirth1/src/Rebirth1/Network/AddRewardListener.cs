using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the AddReward reply, or its error code, back to the caller.
	/// </summary>
	public class AddRewardListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onAddReward (AddRewardResponse response);
			void onAddRewardFailed (int errorCode);
		}
		
		public AddRewardListener(IEventListener listener)
		{
			Listener = listener;
			Response = new AddRewardResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onAddReward (Response as AddRewardResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onAddRewardFailed (errorCode);
		}
	}
}
