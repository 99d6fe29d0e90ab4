/*
 * The constructor installs a fresh ContinueMissionResponse; the base listener hands it the reply,
 * and once it finishes, success or error forwards to the caller.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ContinueMission reply, or its error code, back to the caller.
	/// </summary>
	public class ContinueMissionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onContinueMission (ContinueMissionResponse response);
			void onContinueMissionFailed (int errorCode);
		}
		
		public ContinueMissionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ContinueMissionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			// Runs only after Response has processed the reply, so the caller receives it filled.
			Listener.onContinueMission (Response as ContinueMissionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onContinueMissionFailed (errorCode);
		}
	}
}
