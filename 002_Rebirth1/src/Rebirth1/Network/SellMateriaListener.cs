using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SellMateria reply, or its error code, back to the caller.
	/// </summary>
	public class SellMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSellMateria (SellMateriaResponse response);
			void onSellMateriaFailed (int errorCode);
		}
		
		public SellMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SellMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSellMateria (Response as SellMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSellMateriaFailed (errorCode);
		}
	}
}
