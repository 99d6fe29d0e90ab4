/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * StrengthenMateriaResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the StrengthenMateria reply, or its error code, back to the caller.
	/// </summary>
	public class StrengthenMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onStrengthenMateria (StrengthenMateriaResponse response);
			void onStrengthenMateriaFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public StrengthenMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new StrengthenMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onStrengthenMateria (Response as StrengthenMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onStrengthenMateriaFailed (errorCode);
		}
	}
}
