/*
 * Builds the finish_bridge_transaction call from a bridge transaction id and a shop id plus
 * optional receipt, purchase info and signature strings, and sends it through
 * CipherHttpRequest.send.
 */
using UnityLibs.Network;
using Rebirth1.Network;
using UnityEngine;

public class FinishBridgeTransactionRequest : ContainerHttpRequest {
	public FinishBridgeTransactionRequest(string bridgeTransId, string shopId, string receipt="", string purchaseInfo="", string signature="")
		: base(GameConfig.Game_Server_Url + "/finish_bridge_transaction")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["bridge_trans_id"] = bridgeTransId;
		Data["shop_id"] = shopId;
		// Omitted store fields default to empty strings, so all three keys are always present in
		// Data.
		Data["receipt"] = receipt;
		Data["purchase_info"] = purchaseInfo;
		Data["signature"] = signature;
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string bridgeTransId, string shopId, string receipt="", string purchaseInfo="", string signature="")
	{
		CipherHttpRequest.send(new FinishBridgeTransactionRequest(bridgeTransId, shopId, receipt, purchaseInfo, signature), target);
	}
}
