/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * GetTutorialMateriaResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetTutorialMateria reply, or its error code, back to the caller.
	/// </summary>
	public class GetTutorialMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetTutorialMateria (GetTutorialMateriaResponse response);
			void onGetTutorialMateriaFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public GetTutorialMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetTutorialMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetTutorialMateria (Response as GetTutorialMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetTutorialMateriaFailed (errorCode);
		}
	}
}
