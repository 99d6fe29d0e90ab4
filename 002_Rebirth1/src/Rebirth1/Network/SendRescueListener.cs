using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SendRescue reply, or its error code, back to the caller.
	/// </summary>
	public class SendRescueListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSendRescue (SendRescueResponse response);
			void onSendRescueFailed (int errorCode);
		}
		
		public SendRescueListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SendRescueResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSendRescue (Response as SendRescueResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSendRescueFailed (errorCode);
		}
	}
}
