/*
 * Forwards the base listener's success and error callbacks to a typed IEventListener, with the
 * ReceiveGiftResponse made in the constructor or the error code.
 */
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ReceiveGift reply, or its error code, back to the caller.
	/// </summary>
	public class ReceiveGiftListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onReceiveGift (ReceiveGiftResponse response);
			void onReceiveGiftFailed (int errorCode);
		}
		
		/// <summary>
		/// Listener is stored unchecked, so a null one only fails when success or error runs.
		/// </summary>
		public ReceiveGiftListener(IEventListener listener, List<Gift> gifts)
		{
			Listener = listener;
			Response = new ReceiveGiftResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onReceiveGift (Response as ReceiveGiftResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onReceiveGiftFailed (errorCode);
		}
	}
}
