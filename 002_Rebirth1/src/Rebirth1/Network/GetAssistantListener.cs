using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetAssistant reply, or its error code, back to the caller.
	/// </summary>
	public class GetAssistantListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetAssistant (GetAssistantResponse response);
			void onGetAssistantFailed (int errorCode);
		}
		
		public GetAssistantListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetAssistantResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetAssistant (Response as GetAssistantResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetAssistantFailed (errorCode);
		}
	}
}
