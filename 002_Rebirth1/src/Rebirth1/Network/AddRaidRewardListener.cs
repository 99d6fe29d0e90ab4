using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the AddRaidReward reply, or its error code, back to the caller.
	/// </summary>
	public class AddRaidRewardListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onAddRaidReward (AddRaidRewardResponse response);
			void onAddRaidRewardFailed (int errorCode);
		}
		
		public AddRaidRewardListener(IEventListener listener)
		{
			Listener = listener;
			Response = new AddRaidRewardResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onAddRaidReward (Response as AddRaidRewardResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onAddRaidRewardFailed (errorCode);
		}
	}
}
