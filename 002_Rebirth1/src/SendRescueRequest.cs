/*
 * Sends a /send_rescue request for one user raid, with the session id in Body.
 */
using UnityEngine;
using Rebirth1.Network;

public class SendRescueRequest :UnityLibs.Network.ContainerHttpRequest
{
	public SendRescueRequest(string userRaidId)
		: base(GameConfig.Game_Server_Url + "/send_rescue")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// The raid id is sent as the given string, whereas RetireMissionRequest and
		// StartMissionRequest parse raid ids to long.
		this.Data ["user_raid_id"] = userRaidId;
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string userRaidId)
	{
		CipherHttpRequest.send (new SendRescueRequest(userRaidId), target);
	}

	#endregion 

}
