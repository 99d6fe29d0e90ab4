/*
 * Bridges the base listener's success and error callbacks to a typed IEventListener, handing over
 * the GetMaterialEquipmentInfoResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetMaterialEquipmentInfo reply, or its error code, back to the caller.
	/// </summary>
	public class GetMaterialEquipmentInfoListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetMaterialEquipmentInfo (GetMaterialEquipmentInfoResponse response);
			void onGetMaterialEquipmentInfoFailed (int errorCode);
		}
		
		/// <summary>
		/// The listener is stored without a null check, so a null one fails only when success or
		/// error runs.
		/// </summary>
		public GetMaterialEquipmentInfoListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetMaterialEquipmentInfoResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetMaterialEquipmentInfo (Response as GetMaterialEquipmentInfoResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetMaterialEquipmentInfoFailed (errorCode);
		}
	}
}
