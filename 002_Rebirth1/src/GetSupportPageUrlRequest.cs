/*
 * Builds the get_support_page_url call without a session id, sending device system info and the
 * app version in Data and server_time in Body through DefaultHttpRequest.send.
 */
using UnityEngine;

public class GetSupportPageUrlRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetSupportPageUrlRequest(string serverTime)
		: base(GameConfig.Game_Server_Url + "/get_support_page_url")
	{
		Data["system_info"] = Rebirth1.SystemInfo.toHashtable();
		Data["app_version"] = GameConfig.Version();
		Body["server_time"] = serverTime;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string serverTime)
	{
		Rebirth1.Network.DefaultHttpRequest.send(new GetSupportPageUrlRequest(serverTime), target);
	}
}
