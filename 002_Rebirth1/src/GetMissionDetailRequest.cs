/*
 * Builds the get_mission_detail call for a mission, optionally narrowed by a user raid id and a
 * rescue user id, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;
using UnityLibs.Network;

public class GetMissionDetailRequest : ContainerHttpRequest {
	public GetMissionDetailRequest(string missionId, string userRaidId, string rescueUserId)
		: base(GameConfig.Game_Server_Url + "/get_mission_detail")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["mission_id"] = missionId;
		// Each optional id is left out of Data when it is null or empty, so send's null defaults
		// omit both; mission_id stays a string.
		if (null != userRaidId && 0<userRaidId.Length) {
			Data["user_raid_id"] = userRaidId;
		}
		if (null != rescueUserId && 0<rescueUserId.Length) {
			Data["rescue_user_id"] = rescueUserId;
		}
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string missionId, string userRaidId=null, string rescueUserId=null)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetMissionDetailRequest(missionId, userRaidId, rescueUserId), target);
	}
}
