/*
 * Builds the get_developer_payload call for one product id, with the session id in Body and
 * product_id in Data, sent through CipherHttpRequest.send.
 */
using UnityEngine;

public class GetDeveloperPayloadRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetDeveloperPayloadRequest(string productId)
		: base(GameConfig.Game_Server_Url + "/get_developer_payload")
	{
		// Every construction writes the product id to the log at error level.
		Logger.error("PRODUCT ID : " + productId);
		
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["product_id"] = productId;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string productId)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetDeveloperPayloadRequest(productId), target);
	}
}
