/*
 * Builds the launch call from device system info alone, with no session id, and sends it through
 * DefaultHttpRequest.send.
 */
using UnityEngine;

public class LaunchRequest : UnityLibs.Network.ContainerHttpRequest 
{
	public LaunchRequest()
		: base(GameConfig.Game_Server_Url + "/launch")
	{
		Data["system_info"] = Rebirth1.SystemInfo.toHashtable();
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.DefaultHttpRequest.send(new LaunchRequest(), target);
	}
}
