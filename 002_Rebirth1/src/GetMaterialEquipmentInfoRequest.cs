/*
 * Builds the get_material_equipment_info call for one item id, with the session id in Body and
 * item_id in Data, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;

public class GetMaterialEquipmentInfoRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetMaterialEquipmentInfoRequest(string itemId)
		: base(GameConfig.Game_Server_Url + "/get_material_equipment_info")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["item_id"] = itemId;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string itemId)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetMaterialEquipmentInfoRequest(itemId), target);
	}
}
