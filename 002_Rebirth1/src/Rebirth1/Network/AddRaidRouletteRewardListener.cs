/*
 * Bridges the base listener's success and error callbacks to a typed IEventListener, handing over
 * the AddRaidRouletteRewardResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the AddRaidRouletteReward reply, or its error code, back to the caller.
	/// </summary>
	public class AddRaidRouletteRewardListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onAddRaidRouletteReward (AddRaidRouletteRewardResponse response);
			void onAddRaidRouletteRewardFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is stored unchecked, so a null one fails only when success or error runs.
		/// </summary>
		public AddRaidRouletteRewardListener(IEventListener listener)
		{
			Listener = listener;
			Response = new AddRaidRouletteRewardResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onAddRaidRouletteReward (Response as AddRaidRouletteRewardResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onAddRaidRouletteRewardFailed (errorCode);
		}
	}
}
