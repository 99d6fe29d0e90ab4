/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * MakoDecomposeBikeResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the MakoDecomposeBike reply, or its error code, back to the caller.
	/// </summary>
	public class MakoDecomposeBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onMakoDecomposeBike (MakoDecomposeBikeResponse response);
			void onMakoDecomposeBikeFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public MakoDecomposeBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new MakoDecomposeBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onMakoDecomposeBike (Response as MakoDecomposeBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onMakoDecomposeBikeFailed (errorCode);
		}
	}
}
