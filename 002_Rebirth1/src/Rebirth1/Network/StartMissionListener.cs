using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the StartMission reply, or its error code, back to the caller.
	/// </summary>
	public class StartMissionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onStartMission (StartMissionResponse response);
			void onStartMissionFailed (int errorCode);
		}
		
		public StartMissionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new StartMissionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onStartMission (Response as StartMissionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onStartMissionFailed (errorCode);
		}
	}
}
