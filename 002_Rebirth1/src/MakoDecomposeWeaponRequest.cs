/*
 * Builds the mako_decompose_weapon call naming the weapon, its mako entry to remove and the
 * release item, and sends it through CipherHttpRequest.send; all three ids are sent unchanged.
 */
using UnityEngine;

public class MakoDecomposeWeaponRequest : UnityLibs.Network.ContainerHttpRequest {
	public MakoDecomposeWeaponRequest(Rebirth1.Model.Weapon weapon, string userWeaponMakoId, string userReleaseItemId)
		: base(GameConfig.Game_Server_Url + "/mako_decompose_weapon")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["user_weapon_id"] = weapon.Id;
		Data["user_weapon_mako_id"] = userWeaponMakoId;
		Data["user_release_item_id"] = userReleaseItemId;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.Weapon weapon, string userWeaponMakoId, string userReleaseItemId)
	{
		Rebirth1.Network.CipherHttpRequest.send(new MakoDecomposeWeaponRequest(weapon, userWeaponMakoId, userReleaseItemId), target);
	}
}
