/*
 * Sends a /SendReceipt request carrying a purchase's product id, receipt, purchase info and
 * signature in Data, plus the session id in Body.
 */
using UnityEngine;
using Rebirth1.Network;

public class SendReceiptRequest : UnityLibs.Network.ContainerHttpRequest
{
    public SendReceiptRequest(string productId, string receipt, string purchaseInfo, string signature)
        : base(GameConfig.Game_Server_Url + "/SendReceipt")
    {
        // All four values are passed through as the strings given, with no parsing or null check
        // in this class.
        this.Data["product_id"] = productId;
        this.Data["receipt"] = receipt;
        this.Data["purchase_info"] = purchaseInfo;
        this.Data["signature"] = signature;
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
    }

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string productId, string receipt, string purchaseInfo, string signature)
	{       
		CipherHttpRequest.send (new SendReceiptRequest(productId, receipt, purchaseInfo, signature), target);
	}

	#endregion 

}
