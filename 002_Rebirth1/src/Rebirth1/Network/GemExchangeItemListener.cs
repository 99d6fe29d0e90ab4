/*
 * Builds a GemExchangeItemResponse per listener; the base class runs the reply through it first,
 * and its completion callback then calls success or error here.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GemExchangeItem reply, or its error code, back to the caller.
	/// </summary>
	public class GemExchangeItemListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGemExchangeItem (GemExchangeItemResponse response);
			void onGemExchangeItemFailed (int errorCode);
		}
		
		public GemExchangeItemListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GemExchangeItemResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGemExchangeItem (Response as GemExchangeItemResponse);
		}
		
		protected override void error (int errorCode)
		{
			// Gets the envelope's result_code, or Error_Parse when the body held no result_code.
			Listener.onGemExchangeItemFailed (errorCode);
		}
	}
}
