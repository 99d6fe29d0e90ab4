/*
 * Routes a MakoComposeBike reply through a MakoComposeBikeResponse made in the constructor;
 * success and error run only from that response's completion callback.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the MakoComposeBike reply, or its error code, back to the caller.
	/// </summary>
	public class MakoComposeBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onMakoComposeBike (MakoComposeBikeResponse response);
			void onMakoComposeBikeFailed (int errorCode);
		}
		
		public MakoComposeBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new MakoComposeBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			// The cast gives back the object the constructor stored in Response, now filled from
			// the reply.
			Listener.onMakoComposeBike (Response as MakoComposeBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onMakoComposeBikeFailed (errorCode);
		}
	}
}
