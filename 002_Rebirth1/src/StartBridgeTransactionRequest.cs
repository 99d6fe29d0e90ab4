/*
 * Sends a /start_bridge_transaction request for one shop. The shop id goes into Data as the given
 * string and the session id into Body, and the result goes to the listener passed to send.
 */
using UnityEngine;
using Rebirth1.Network;

public class StartBridgeTransactionRequest : UnityLibs.Network.ContainerHttpRequest
{
	public StartBridgeTransactionRequest(string shopId)
		: base(GameConfig.Game_Server_Url + "/start_bridge_transaction")
	{
		this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data["shop_id"] = shopId;
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string shopId)
	{       
		CipherHttpRequest.send (new StartBridgeTransactionRequest(shopId), target);
	}

	#endregion 

}
