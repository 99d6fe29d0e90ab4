/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * ChangeNationalityResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeNationality reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeNationalityListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeNationality (ChangeNationalityResponse response);
			void onChangeNationalityFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public ChangeNationalityListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeNationalityResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeNationality (Response as ChangeNationalityResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeNationalityFailed (errorCode);
		}
	}
}
