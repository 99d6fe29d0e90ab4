/*
 * Builds the gem_exchange_item call for one exchange entry and sends it with
 * CipherHttpRequest.send; the session id goes in Body and the rest in Data.
 */
using UnityEngine;

public class GemExchangeItemRequest : UnityLibs.Network.ContainerHttpRequest {
	public GemExchangeItemRequest(Rebirth1.Model.GemExchange gemExchange, string shopEntryTime)
		: base(GameConfig.Game_Server_Url + "/gem_exchange_item")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// The entry's Id is passed as is, not parsed, and shop_entry_time is forwarded unchanged.
		Data["id"] = gemExchange.Id;
		Data["shop_entry_time"] = shopEntryTime;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.GemExchange gemExchange, string shopEntryTime)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GemExchangeItemRequest(gemExchange, shopEntryTime), target);
	}
}
