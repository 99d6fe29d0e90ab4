/*
 * Builds a use_crystal request that continues the last started mission and sends it through
 * CipherHttpRequest.send. A second overload adds raid details.
 */
using System;
using Rebirth1.Network;
using UnityLibs.Network;

public class ContinueMissionRequest : ContainerHttpRequest
{
	public ContinueMissionRequest( string userRaidId = null, Int64 BossDamage = 0 ) :
		base(GameConfig.Game_Server_Url + "/use_crystal")
	{
		Body["session_id"] = gv.Instance.SessionId;
		// The purpose code makes use_crystal mean continuing a mission, and the mission id is read
		// from gv.Instance.
		Data["purpose"] = (int) GameEnum.Shop.ContinueMission;
		Data["mission_id"] = gv.Instance.LastStartedMissionId;

		// A null raid id, the default, sends only mission fields. Otherwise boss damage and any
		// selected rescuer are added.
		if (userRaidId != null)
		{
			Data["user_raid_id"] = long.Parse(userRaidId);
			Data["boss_damage"] = BossDamage;
			if (gv.Instance.SelectedRescueRaidData != null)
			{
				Data["rescue_user_id"] = long.Parse(gv.Instance.SelectedRescueRaidData.UserId);
			}
		}
	}

	public static void send(DefaultHttpRequest.IEventListener target)
	{
		CipherHttpRequest.send(new ContinueMissionRequest(), target);
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId, Int64 BossDamage)
	{
		CipherHttpRequest.send(new ContinueMissionRequest(userRaidId, BossDamage), target);
	}
}
