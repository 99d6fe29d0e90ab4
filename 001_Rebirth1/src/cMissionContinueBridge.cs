/*
 * Asks the gateway server to continue a mission, sending the boss damage dealt so far, and waits
 * in a coroutine for the reply. Sequence reads the damage from cBattleParam, and continueMission
 * sends it with the singleton as listener. The callbacks set s_done to end the wait. On success
 * the raid boss's remaining HP is stored in cMissionData and error is set to 0.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Model;

public class cMissionContinueBridge : Rebirth1.Network.ContinueMissionListener.IEventListener
{
	//===============
	// static members
	//===============

	// ゲートウェイサーバとの通信が完了したか
	static private bool s_done = false;

	// singleton
	static private cMissionContinueBridge s_inst;
	static private cMissionContinueBridge instance
	{
		get
		{
			if (s_inst == null)
			{
				s_inst = new cMissionContinueBridge();
			}
			return s_inst;
		}
	}
	public static bool IsBusy()
	{
		return (s_inst != null);
	}

	/// <summary>
	/// 0 after success; the failing code after a raid error dialog is dismissed.
	/// </summary>
	static public int error { get; private set; }

	private static long s_BossDamage;

	static void	continueMission()
	{
		s_done = false;

		Rebirth1.Network.RequestHelper.continueMission(instance, s_BossDamage);
	}

	public	void	onContinueMission(Rebirth1.Network.ContinueMissionResponse res)
	{
		Logger.info("===onContinueMission===");

		cMissionData data = cMissionData.instance;
		data.raidBossNowHp = res.RaidBossNowHp;
		error = 0;
		s_done = true;
	}

	public	void	onContinueMissionFailed(int errorCode)
	{
		Logger.info("===onContinueMissionFailed=== err=" + errorCode);

		string key = getRaidErrorKey(errorCode);
		if (key != null)
		{
			// The wait only ends once the player closes the dialog, which then records the code in
			// error.
			MessageBox.ClickEventHandler clickHandler = (MessageBox.Selected selected) =>
			{
				error = errorCode;
				s_done = true;
			};
			MessageBox msgBox = UniqueComponent<MessageBox>.Instance;
			msgBox.open(
				Localization.Get("Error_Message"),
				Localization.Get("" + key),
				MessageBox.Kind.Ok,
				clickHandler,
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_MessageBox_Yes",
				"Label_MessageBox_No",
				false);
			// DebugWindow出力はしない
		}
		else
		{
			MenuHelper.processCommonError(errorCode, (type) =>
			{
				switch (type)
				{
				case CommonErrorHelper.Type.Title:
					cBattleParam.MissionEnd();
					cMissionStartBridge.resetUICommonCameraDepth();
					MenuHelper.changeSceneTitle();
					break;
				default:
					// Retries with the stored s_BossDamage, so the same damage value is sent
					// again.
					continueMission();
					break;
				}
			});
		}
	}

	/// <summary>
	/// Maps raid error codes 260 to 263 to message keys and returns null for any other code (226,
	/// for example, gives null); cMissionEndBridge also uses this lookup.
	/// </summary>
	public static string getRaidErrorKey(int errorCode)
	{
		// ターゲットボスが存在しない
		if (errorCode == 260)
		{
			return "Error_Raid_Not_Exist";
		}

		// ターゲットボスが既に倒された
		if (errorCode == 261)
		{
			return "Error_Raid_Already_Dead";
		}

		// ターゲットボスが既にいない
		if (errorCode == 262)
		{
			return "Error_Raid_Already_Lost";
		}

		// 救援回数の上限を超えた
		if (errorCode == 263)
		{
			return "Error_Raid_Rescue_Count_Limit_Over";
		}
		return null;
	}

	public static	IEnumerator	Sequence()
	{
		cBattleParam bp = cBattleParam.instance;
		s_BossDamage = bp.GetBossDamage();
		continueMission();

		do
		{
			yield return null;
		}
		while (!s_done);

		// リセット
		s_inst = null;
	}
}
