/*
 * Routes the base listener's success and error callbacks to a typed IEventListener, passing the
 * ChangeEquipMateriaResponse built in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeEquipMateria reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeEquipMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeEquipMateria (ChangeEquipMateriaResponse response);
			void onChangeEquipMateriaFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is kept without a null check, so a null one fails only once a reply
		/// arrives.
		/// </summary>
		public ChangeEquipMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeEquipMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeEquipMateria (Response as ChangeEquipMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeEquipMateriaFailed (errorCode);
		}
	}
}
