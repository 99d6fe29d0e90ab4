using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeName reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeNameListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeName (ChangeNameResponse response);
			void onChangeNameFailed (int errorCode);
		}
		
		public ChangeNameListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeNameResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeName (Response as ChangeNameResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeNameFailed (errorCode);
		}
	}
}
