/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * ChangeSelfIntroductionResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeSelfIntroduction reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeSelfIntroductionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeSelfIntroduction (ChangeSelfIntroductionResponse response);
			void onChangeSelfIntroductionFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public ChangeSelfIntroductionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeSelfIntroductionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeSelfIntroduction (Response as ChangeSelfIntroductionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeSelfIntroductionFailed (errorCode);
		}
	}
}
