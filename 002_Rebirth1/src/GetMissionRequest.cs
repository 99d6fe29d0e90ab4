/*
 * Builds the get_mission call and sends it through CipherHttpRequest.send.
 */
using UnityEngine;
using UnityLibs.Network;

public class GetMissionRequest : ContainerHttpRequest {
	public GetMissionRequest(string serverTime = "")
		: base(GameConfig.Game_Server_Url + "/get_mission")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// server_time sits in Body next to the session id, not in Data, and is an empty string
		// when the caller gives none.
		Body["server_time"] = serverTime;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string serverTime = "")
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetMissionRequest(serverTime), target);
	}
}
