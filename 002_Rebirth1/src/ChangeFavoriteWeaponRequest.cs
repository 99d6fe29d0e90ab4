/*
 * Builds a change_favorite_weapon request with the session id and sends it through
 * CipherHttpRequest.send. The weapon id is sent as the given string, not parsed.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeFavoriteWeaponRequest : ContainerHttpRequest
{
	public ChangeFavoriteWeaponRequest( string targetWeaponId) :
		base(GameConfig.Game_Server_Url + "/change_favorite_weapon")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["user_weapon_id"] = targetWeaponId;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string targetWeaponId)
	{
		CipherHttpRequest.send(new ChangeFavoriteWeaponRequest(targetWeaponId), target);
	}
}
