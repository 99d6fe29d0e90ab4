/*
 * Bridges the base listener's callbacks to a typed IEventListener. success hands over the
 * SyncUserDataResponse made in the constructor, error passes the code, and progress passes each
 * reported value.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SyncUserData reply, or its error code, back to the caller.
	/// </summary>
	public class SyncUserDataListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSyncUserData (SyncUserDataResponse response);
			void onSyncUserDataFailed (int errorCode);
			void onSyncUserDataProgress (float progress);
		}
		
		public SyncUserDataListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SyncUserDataResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSyncUserData (Response as SyncUserDataResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSyncUserDataFailed (errorCode);
		}
		
		/// <summary>
		/// Each progress value the base reports is forwarded unchanged, with no filtering here.
		/// </summary>
		protected override void progress (float progress)
		{
			Listener.onSyncUserDataProgress (progress);
		}
	}
}
