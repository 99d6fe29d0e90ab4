/*
 * Relays the outcome of a StrengthenBike request to the caller's IEventListener: the constructor
 * stores the listener and a new StrengthenBikeResponse as Response, and the DefaultRequestListener
 * overrides success and error forward that response or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the StrengthenBike reply, or its error code, back to the caller.
	/// </summary>
	public class StrengthenBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onStrengthenBike (StrengthenBikeResponse response);
			void onStrengthenBikeFailed (int errorCode);
		}
		
		public StrengthenBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new StrengthenBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			// The "as" cast yields null if Response has been set to any other type, so the
			// listener would get null.
			Listener.onStrengthenBike (Response as StrengthenBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onStrengthenBikeFailed (errorCode);
		}
	}
}
