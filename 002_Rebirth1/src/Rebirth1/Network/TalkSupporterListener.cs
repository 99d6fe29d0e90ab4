using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the TalkSupporter reply, or its error code, back to the caller.
	/// </summary>
	public class TalkSupporterListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onTalkSupporter (TalkSupporterResponse response);
			void onTalkSupporterFailed (int errorCode);
		}
		
		public TalkSupporterListener(IEventListener listener)
		{
			Listener = listener;
			Response = new TalkSupporterResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onTalkSupporter (Response as TalkSupporterResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onTalkSupporterFailed (errorCode);
		}
	}
}
