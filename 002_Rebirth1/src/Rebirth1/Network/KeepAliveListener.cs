using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the keep-alive reply, or its error code, back to the caller; the reply itself is
	/// applied by KeepAliveResponse.
	/// </summary>
	public class KeepAliveListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onKeepAlive ();
			void onKeepAliveFailed (int errorCode);
		}
		
		public KeepAliveListener(IEventListener listener)
		{
			Listener = listener;
			Response = new KeepAliveResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onKeepAlive ();
		}
		
		protected override void error (int errorCode)
		{
			Listener.onKeepAliveFailed (errorCode);
		}
	}
}
