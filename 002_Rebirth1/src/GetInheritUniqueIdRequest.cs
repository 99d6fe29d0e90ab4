/*
 * Builds the get_inherit_unique_id call from device system info alone, with no session id, and
 * sends it through DefaultHttpRequest.send rather than CipherHttpRequest.send.
 */
using UnityEngine;

public class GetInheritUniqueIdRequest : UnityLibs.Network.ContainerHttpRequest 
{
	public GetInheritUniqueIdRequest()
		: base(GameConfig.Game_Server_Url + "/get_inherit_unique_id")
	{
		Data["system_info"] = Rebirth1.SystemInfo.toHashtable();
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.DefaultHttpRequest.send(new GetInheritUniqueIdRequest(), target);
	}
}
