using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SetBirthday reply, or its error code, back to the caller.
	/// </summary>
	public class SetBirthdayListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSetBirthday (SetBirthdayResponse response);
			void onSetBirthdayFailed (int errorCode);
		}
		
		public SetBirthdayListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SetBirthdayResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSetBirthday (Response as SetBirthdayResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSetBirthdayFailed (errorCode);
		}
	}
}
