/*
 * Hands the ChangeEquipBike result to the caller's IEventListener. The constructor sets Response
 * to a new ChangeEquipBikeResponse, which success casts back and passes to onChangeEquipBike.
 * error forwards only the code to onChangeEquipBikeFailed.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeEquipBike reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeEquipBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeEquipBike (ChangeEquipBikeResponse response);
			void onChangeEquipBikeFailed (int errorCode);
		}
		
		public ChangeEquipBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeEquipBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeEquipBike (Response as ChangeEquipBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeEquipBikeFailed (errorCode);
		}
	}
}
