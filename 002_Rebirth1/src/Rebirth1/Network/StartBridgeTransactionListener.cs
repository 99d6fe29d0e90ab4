/*
 * Carries purchase data through a start-bridge-transaction request. The constructor stores the
 * shop item, receipt, purchase info and signature next to a fresh response, and success returns
 * all of them to the IEventListener so the caller can continue without keeping them itself.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class StartBridgeTransactionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onStartBridgeTransaction (StartBridgeTransactionResponse response, ShopItem shopItem, string receipt, string purchaseInfo, string signature);
			void onStartBridgeTransactionFailed (int errorCode);
		}
		
		public StartBridgeTransactionListener(IEventListener listener, ShopItem shopItem, string receipt, string purchaseInfo, string signature)
		{
			Listener = listener;
			TmpShopItem = shopItem;
			Receipt = receipt;
			PurchaseInfo = purchaseInfo;
			Signature = signature;
			Response = new StartBridgeTransactionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		/// <summary>
		/// These properties are publicly settable, so any change made before success changes what
		/// the callback receives.
		/// </summary>
		public string Receipt { set; get; }
		
		public string PurchaseInfo { set; get; }
		
		public string Signature { set; get; }
		
		public ShopItem TmpShopItem { set; get; }
			
		//Callback
		protected override void success ()
		{
			// Success returns the stored values exactly as they are at this moment, not as they
			// were passed to the constructor.
			Listener.onStartBridgeTransaction(Response as StartBridgeTransactionResponse, TmpShopItem, Receipt, PurchaseInfo, Signature);
		}
		
		protected override void error (int errorCode)
		{
			// On failure the stored purchase values are not passed back.
			Listener.onStartBridgeTransactionFailed (errorCode);
		}

	}
}
