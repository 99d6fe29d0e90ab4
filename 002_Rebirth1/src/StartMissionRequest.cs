/*
 * Builds a /start_mission request in three forms, each matched by a send overload: a plain
 * mission, a mission plus an event mission id, or a user raid. Besides filling Data, every
 * constructor writes shared state on UniqueComponent<gv>.Instance. It always sets
 * LastStartedMissionId, and sets AutoPlayUsedEvenOnce when MissionData is non-null.
 * UseCrystalRequest later reads LastStartedMissionId, so that value reflects the most recently
 * constructed start request, whether or not the server accepts it.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class StartMissionRequest : UnityLibs.Network.ContainerHttpRequest
{
    public StartMissionRequest(Mission mission, Supporter selectSupporter)
        : base(GameConfig.Game_Server_Url + "/start_mission")
    {
        // This is written before the other fields. Because it parses mission.Id, a non-numeric Id
        // throws here and leaves the previous value in place.
        UniqueComponent<gv>.Instance.LastStartedMissionId = long.Parse(mission.Id);
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data ["mission_id"] = long.Parse (mission.Id);
		// A missing supporter is sent as 0: null gives user_supporter_id 0, and a supporter with
		// Id "42" gives 42.
		this.Data ["user_supporter_id"] = long.Parse (selectSupporter == null ? "0" : selectSupporter.Id);

		if (UniqueComponent<gv>.Instance.MissionData != null)
		{
			// This captures the GameSetting.AutoPlay value for the current MissionData at start
			// time. When MissionData is null the flag keeps its earlier value.
			UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce = GameSetting.AutoPlay [UniqueComponent<gv>.Instance.MissionData];
		}
	}

	public StartMissionRequest(string missionId, string eventMissionId, Supporter selectSupporter)
		: base(GameConfig.Game_Server_Url + "/start_mission")
	{
		UniqueComponent<gv>.Instance.LastStartedMissionId = long.Parse(missionId);
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data ["mission_id"] = long.Parse (missionId);
		this.Data ["user_supporter_id"] = long.Parse (selectSupporter == null ? "0" : selectSupporter.Id);
		// eventMissionId is parsed last, so if it is non-numeric, LastStartedMissionId has already
		// been overwritten when the exception is thrown.
		this.Data ["event_mission_id"] = long.Parse (eventMissionId);

		if (UniqueComponent<gv>.Instance.MissionData != null)
		{
			UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce = GameSetting.AutoPlay [UniqueComponent<gv>.Instance.MissionData];
		}
	}

	public StartMissionRequest(string userRaidId, Supporter selectSupporter)
		: base(GameConfig.Game_Server_Url + "/start_mission")
	{
		// A raid start resets LastStartedMissionId to 0, so a later UseCrystalRequest for
		// ContinueMission sends mission_id 0.
		UniqueComponent<gv>.Instance.LastStartedMissionId = 0;
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data ["user_raid_id"] = long.Parse(userRaidId);
		this.Data ["user_supporter_id"] = long.Parse (selectSupporter == null ? "0" : selectSupporter.Id);
		// As in RetireMissionRequest, rescue_user_id is added only if SelectedRescueRaidData is
		// set when this request is built, and its UserId must be numeric.
		if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
		{
			this.Data ["rescue_user_id"] = long.Parse(UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserId);
		}
		if (UniqueComponent<gv>.Instance.MissionData != null)
		{
			UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce = GameSetting.AutoPlay [UniqueComponent<gv>.Instance.MissionData];
		}
	}

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, Mission mission, Supporter selectSupporter)
    {
		CipherHttpRequest.send(new StartMissionRequest(mission, selectSupporter), target);
    }

	public static void send(DefaultHttpRequest.IEventListener target, string missionId, string eventMissionId, Supporter selectSupporter)
	{
		CipherHttpRequest.send(new StartMissionRequest(missionId, eventMissionId, selectSupporter), target);
	}

	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId, Supporter selectSupporter)
	{
		CipherHttpRequest.send(new StartMissionRequest(userRaidId, selectSupporter), target);
	}

    #endregion 

}
