/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * UpdateTutorialProgressResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the UpdateTutorialProgress reply, or its error code, back to the caller.
	/// </summary>
	public class UpdateTutorialProgressListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onUpdateTutorialProgress (UpdateTutorialProgressResponse response);
			void onUpdateTutorialProgressFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public UpdateTutorialProgressListener(IEventListener listener)
		{
			Listener = listener;
			Response = new UpdateTutorialProgressResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onUpdateTutorialProgress (Response as UpdateTutorialProgressResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onUpdateTutorialProgressFailed (errorCode);
		}
	}
}
