/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * ChangeEquipPresetResponse made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeEquipPreset reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeEquipPresetListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeEquipPreset (ChangeEquipPresetResponse response);
			void onChangeEquipPresetFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public ChangeEquipPresetListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeEquipPresetResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeEquipPreset (Response as ChangeEquipPresetResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeEquipPresetFailed (errorCode);
		}
	}
}
