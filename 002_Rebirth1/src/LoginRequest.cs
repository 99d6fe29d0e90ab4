/*
 * Builds the login call without a session id and sends it through DefaultHttpRequest.send.
 * Building it also resets the loading progress on gv to three steps with none done.
 */
using UnityEngine;
using Rebirth1.Network;

public class LoginRequest : UnityLibs.Network.ContainerHttpRequest
{
	public LoginRequest(string serverTime, bool isShowedLoginBonus)
		: base(GameConfig.Game_Server_Url + "/login")
	{
		Data["system_info"] = Rebirth1.SystemInfo.toHashtable();
		Data["app_version"] = GameConfig.Version();
		// cache_deleted is true when the support_url preference key is absent.
		Data["cache_deleted"] = !PlayerPrefs.HasKey("support_url");
		// Carries the flag that each EndMissionRequest constructor sets to true.
		Data["get_mission_reward"] = GameSetting.IsMissionRewardReception;
		UniqueComponent<gv>.Instance.NowloadingProgressDivideNum = 3;
		UniqueComponent<gv>.Instance.NowloadingProgressDivideNumNow = 0;
		UniqueComponent<gv>.Instance.NowProgress = 0;
		string objectId = UniqueComponent<PushNotification>.Instance.getObjectId();
		// The object id is added only when it is non-empty.
		if (!string.IsNullOrEmpty(objectId)){
			Data["mobilebackend_object_id"] = objectId;
		}
		
		Data["is_showed_login_bonus"] = isShowedLoginBonus;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string serverTime, bool isShowedLoginBonus = false)
	{
		DefaultHttpRequest.send(new LoginRequest(serverTime, isShowedLoginBonus), target);
	}
}
