/*
 * Builds the get_weapon_library call, which carries only the session id in Body, and passes it to
 * CipherHttpRequest.send.
 */
using UnityEngine;
public class GetWeaponLibraryRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetWeaponLibraryRequest()
		: base(GameConfig.Game_Server_Url + "/get_weapon_library")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetWeaponLibraryRequest(), target);
	}
}
