using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SendReceipt reply, or its error code, back to the caller.
	/// </summary>
	public class SendReceiptListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSendReceipt (SendReceiptResponse response);
			void onSendReceiptFailed (int errorCode);
		}
		
		public SendReceiptListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SendReceiptResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSendReceipt (Response as SendReceiptResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSendReceiptFailed (errorCode);
		}
	}
}
