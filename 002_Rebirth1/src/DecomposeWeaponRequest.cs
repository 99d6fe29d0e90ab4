/*
 * Builds a decompose_weapon request from the weapon's Id and sends it through
 * CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class DecomposeWeaponRequest : ContainerHttpRequest
{
	public DecomposeWeaponRequest( Weapon weapon ) :
		base(GameConfig.Game_Server_Url + "/decompose_weapon")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		Data["user_weapon_id"] = weapon.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, Weapon weapon)
	{
		CipherHttpRequest.send(new DecomposeWeaponRequest(weapon), target);
	}
}
