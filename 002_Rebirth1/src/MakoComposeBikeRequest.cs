/*
 * Builds the mako_compose_bike call for one bike, optionally with a materia, a material item and a
 * support item, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;

public class MakoComposeBikeRequest : UnityLibs.Network.ContainerHttpRequest {
	public MakoComposeBikeRequest(Rebirth1.Model.Bike bike, Rebirth1.Model.Materia materia, Rebirth1.Model.Item item, Rebirth1.Model.Item supportItem)
		: base(GameConfig.Game_Server_Url + "/mako_compose_bike")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["user_bike_id"] = bike.Id;
		// Each optional part is left out of Data when it is null, not sent as an empty or zero id;
		// the ids go through as is.
		if (null != materia) {
			Data["user_materia_id"] = materia.Id;
		}
		if (null != item) {
			Data["user_material_id"] = item.Id;
		}
		if (null != supportItem) {
			Data["user_support_item_id"] = supportItem.Id;
		}
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.Bike bike, Rebirth1.Model.Materia materia, Rebirth1.Model.Item item, Rebirth1.Model.Item supportItem)
	{
		Rebirth1.Network.CipherHttpRequest.send(new MakoComposeBikeRequest(bike, materia, item, supportItem), target);
	}
}
