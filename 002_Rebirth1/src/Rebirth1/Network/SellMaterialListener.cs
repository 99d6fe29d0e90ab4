using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the SellMaterial reply, or its error code, back to the caller.
	/// </summary>
	public class SellMaterialListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSellMaterial (SellMaterialResponse response);
			void onSellMaterialFailed (int errorCode);
		}
		
		public SellMaterialListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SellMaterialResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSellMaterial (Response as SellMaterialResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onSellMaterialFailed (errorCode);
		}
	}
}
