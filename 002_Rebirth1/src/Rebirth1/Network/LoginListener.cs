/*
 * Bridges the base listener's callbacks to a typed IEventListener, handing over the LoginResponse
 * made in the constructor, the error code, or each progress value.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the Login reply, or its error code, back to the caller.
	/// </summary>
	public class LoginListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onLogin (LoginResponse response);
			void onLoginFailed (int errorCode);
			void onLoginProgress (float progress);
		}
		
		/// <summary>
		/// The listener is stored unchecked, so a null one fails only when a callback runs.
		/// </summary>
		public LoginListener(IEventListener listener)
		{
			Listener = listener;
			Response = new LoginResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onLogin (Response as LoginResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onLoginFailed (errorCode);
		}
		
		protected override void progress (float progress)
		{
			Listener.onLoginProgress (progress);
		}
	}
}
