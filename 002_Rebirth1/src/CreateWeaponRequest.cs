/*
 * Builds a create_weapon request from the unlock entry's Id and sends it through
 * CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class CreateWeaponRequest : ContainerHttpRequest
{
	public CreateWeaponRequest( UnlockWeapon weapon ) :
		base(GameConfig.Game_Server_Url + "/create_weapon")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		Data["unlock_weapon_id"] = weapon.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, UnlockWeapon weapon)
	{
		CipherHttpRequest.send(new CreateWeaponRequest(weapon), target);
	}
}
