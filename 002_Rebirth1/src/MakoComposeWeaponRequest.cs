/*
 * Builds the mako_compose_weapon call for one weapon, optionally with a materia, a material item
 * and a support item, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;

public class MakoComposeWeaponRequest : UnityLibs.Network.ContainerHttpRequest {
	public MakoComposeWeaponRequest(Rebirth1.Model.Weapon weapon, Rebirth1.Model.Materia materia, Rebirth1.Model.Item item, Rebirth1.Model.Item supportItem)
		: base(GameConfig.Game_Server_Url + "/mako_compose_weapon")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["user_weapon_id"] = weapon.Id;
		// Each optional part is left out of Data when it is null, not sent as an empty or zero id;
		// the model ids are copied as they are.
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
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.Weapon weapon, Rebirth1.Model.Materia materia, Rebirth1.Model.Item item, Rebirth1.Model.Item supportItem)
	{
		Rebirth1.Network.CipherHttpRequest.send(new MakoComposeWeaponRequest(weapon, materia, item, supportItem), target);
	}
}
