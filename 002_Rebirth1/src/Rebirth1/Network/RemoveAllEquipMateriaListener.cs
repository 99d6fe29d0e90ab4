/*
 * Bridges the base listener's success and error callbacks to a typed IEventListener, handing over
 * the RemoveAllEquipMateriaResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the RemoveAllEquipMateria reply, or its error code, back to the caller.
	/// </summary>
	public class RemoveAllEquipMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRemoveAllEquipMateria (RemoveAllEquipMateriaResponse response);
			void onRemoveAllEquipMateriaFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public RemoveAllEquipMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new RemoveAllEquipMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onRemoveAllEquipMateria (Response as RemoveAllEquipMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRemoveAllEquipMateriaFailed (errorCode);
		}
	}
}
