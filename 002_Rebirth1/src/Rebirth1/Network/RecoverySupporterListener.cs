/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * RecoverySupporterResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RecoverySupporter reply, or its error code, back to the caller.
	/// </summary>
	public class RecoverySupporterListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRecoverySupporter (RecoverySupporterResponse response);
			void onRecoverySupporterFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public RecoverySupporterListener(IEventListener listener)
		{
			Listener = listener;
			Response = new RecoverySupporterResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRecoverySupporter (Response as RecoverySupporterResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRecoverySupporterFailed (errorCode);
		}
	}
}
