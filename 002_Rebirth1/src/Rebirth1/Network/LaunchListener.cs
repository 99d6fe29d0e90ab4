using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the Launch reply, or its error code, back to the caller.
	/// </summary>
	public class LaunchListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onLaunch (LaunchResponse response);
			void onLaunchFailed (int errorCode);
		}
		
		public LaunchListener(IEventListener listener)
		{
			Listener = listener;
			Response = new LaunchResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onLaunch (Response as LaunchResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onLaunchFailed (errorCode);
		}
	}
}
