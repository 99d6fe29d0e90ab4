/*
 * Builds the keep_alive call with the session id and server_time in Body, where server_time
 * defaults to an empty string, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Network;

public class KeepAliveRequest : ContainerHttpRequest
{
	public KeepAliveRequest(string serverTime = "")
	: base(GameConfig.Game_Server_Url + "/keep_alive")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Body["server_time"] = serverTime;
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string serverTime = "")
	{
		CipherHttpRequest.send(new KeepAliveRequest(serverTime), target);
	}
}
