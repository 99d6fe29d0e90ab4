/*
 * Builds a change_equip_weapon request from the weapon's Id, with an optional preset, and sends it
 * through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class ChangeEquipWeaponRequest : ContainerHttpRequest
{
	public ChangeEquipWeaponRequest( Weapon weapon, int selectPreset) :
		base(GameConfig.Game_Server_Url + "/change_equip_weapon")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		Data["user_weapon_id"] = weapon.Id;
		// -1 leaves select_preset out. Every other value, 0 included, is sent.
		if (selectPreset != -1)
		{
			Data["select_preset"] = selectPreset;
		}
	}

	public static void send(DefaultHttpRequest.IEventListener target, Weapon weapon, int selectPreset)
	{
		CipherHttpRequest.send(new ChangeEquipWeaponRequest(weapon, selectPreset), target);
	}
}
