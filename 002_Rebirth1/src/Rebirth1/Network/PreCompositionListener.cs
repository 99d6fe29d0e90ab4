/*
 * A PreCompositionResponse made in the constructor receives the reply first; when it finishes, the
 * base listener calls success or error, which hand the outcome to the caller.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the PreComposition reply, or its error code, back to the caller.
	/// </summary>
	public class PreCompositionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onPreComposition (PreCompositionResponse response);
			void onPreCompositionFailed (int errorCode);
		}
		
		public PreCompositionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new PreCompositionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			// Hands over the response only after it has handled the reply.
			Listener.onPreComposition (Response as PreCompositionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onPreCompositionFailed (errorCode);
		}
	}
}
