using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the EndMission reply, or its error code, back to the caller.
	/// </summary>
	public class EndMissionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onEndMission (EndMissionResponse response);
			void onEndMissionFailed (int errorCode);
		}
		
		public EndMissionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new EndMissionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onEndMission (Response as EndMissionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onEndMissionFailed (errorCode);
		}
	}
}
