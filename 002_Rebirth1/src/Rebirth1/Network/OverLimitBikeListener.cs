using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the OverLimitBike reply, or its error code, back to the caller.
	/// </summary>
	public class OverLimitBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onOverLimitBike (OverLimitBikeResponse response);
			void onOverLimitBikeFailed (int errorCode);
		}
		
		public OverLimitBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new OverLimitBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onOverLimitBike (Response as OverLimitBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onOverLimitBikeFailed (errorCode);
		}
	}
}
