/*
 * Sends a /retire_mission request in one of two forms, chosen by the send overload called. Passing
 * a Mission sends mission_id, and passing a user raid id sends user_raid_id.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class RetireMissionRequest : UnityLibs.Network.ContainerHttpRequest
{
    public RetireMissionRequest(Mission mission)
        : base(GameConfig.Game_Server_Url + "/retire_mission")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        this.Data["mission_id"] = long.Parse(mission.Id);
    }

	/// <summary>
	/// Both the raid id and any rescue user id are parsed to long, so each must be numeric or the
	/// constructor throws.
	/// </summary>
	public RetireMissionRequest(string userRaidId)
		: base(GameConfig.Game_Server_Url + "/retire_mission")
	{
		this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data["user_raid_id"] = long.Parse(userRaidId);
		// rescue_user_id is added only if UniqueComponent<gv>.Instance.SelectedRescueRaidData is
		// set when this request is built. That state must therefore be set or cleared before send
		// is called.
		if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
		{
			this.Data ["rescue_user_id"] = long.Parse(UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserId);
		}
	}

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, Mission mission)
    {
        CipherHttpRequest.send(new RetireMissionRequest(mission), target);
    }

	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId)
	{
		CipherHttpRequest.send(new RetireMissionRequest(userRaidId), target);
	}

    #endregion 

}
