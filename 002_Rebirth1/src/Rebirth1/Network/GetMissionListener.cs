/*
 * Bridges the base listener's callbacks to a typed IEventListener. success hands over the
 * GetMissionResponse made in the constructor, error passes the code, and progress passes each
 * value.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetMission reply, or its error code, back to the caller.
	/// </summary>
	public class GetMissionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetMission (GetMissionResponse response);
			void onGetMissionFailed (int errorCode);
			void onGetMissionProgress (float progress);
		}
		
		public GetMissionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetMissionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetMission (Response as GetMissionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetMissionFailed (errorCode);
		}
		
		/// <summary>
		/// Each progress value the base reports is forwarded unchanged.
		/// </summary>
		protected override void progress (float progress)
		{
			Listener.onGetMissionProgress (progress);
		}
	}
}
