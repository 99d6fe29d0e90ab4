/*
 * Runs mission ids 1 to 7 through three server calls each: list the missions, start the chosen
 * one, and end it with the current battle result. A single static s_done flag is cleared before
 * each request and set by its success callback. PresetSeq waits on it, so the steps run strictly
 * one after another. A failed start or end opens an alert whose retry reissues the same request
 * while the coroutine keeps waiting.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;

public class cPreset : Rebirth1.Network.EndMissionListener.IEventListener, Rebirth1.Network.StartMissionListener.IEventListener, Rebirth1.Network.IGetMissionListListener
{
	public static cPreset instance
	{
		get
		{
			if (cPreset.s_inst == null)
			{
				cPreset.s_inst = new cPreset();
			}
			return cPreset.s_inst;
		}
	}

	private static void getMissionList(string CHAPTER)
	{
		cPreset.s_done = false;
		RequestHelper.getMissionCategoryList(cPreset.instance, "0", CHAPTER);
	}

	public void onGetMissionList(List<Mission> list)
	{
		// Falls back to the first entry when no Id matches the wanted number. Ids are parsed as
		// integers.
		cPreset.s_mission = list[0];
		foreach (Mission mission in list)
		{
			if (int.Parse(mission.Id) == cPreset.s_missionId)
			{
				cPreset.s_mission = mission;
				break;
			}
		}
		cPreset.s_done = true;
	}

	private static void startMission()
	{
		cPreset.s_done = false;
		RequestHelper.startMission(cPreset.instance, cPreset.s_mission, null);
	}

	public void onStartMission(StartMissionResponse res)
	{
		cPreset.s_done = true;
	}

	public void onStartMissionFailed(int errorCode)
	{
		// s_done stays false, so PresetSeq waits until a retry succeeds.
		mbGameManager.OpenAlert("通信エラー", "Err:" + errorCode, "リトライ", delegate()
		{
			cPreset.startMission();
		});
	}

	private static void endMission()
	{
		cPreset.s_done = false;
		// The end request is sent with no supporters.
		long[] supporters = null;
		EndMissionRequest.MissionResultBase result = cBattleParam.instance.getResult();
		RequestHelper.endMission(cPreset.instance, cPreset.s_mission, supporters, result);
	}

	public void onEndMission(EndMissionResponse res)
	{
		cPreset.s_done = true;
	}

	public void onEndMissionFailed(int errorCode)
	{
		mbGameManager.OpenAlert("通信エラー", "Err:" + errorCode, "リトライ", delegate()
		{
			cPreset.endMission();
		});
	}

	public static IEnumerator PresetSeq()
	{
		int i = 1;
		while (i <= 7)
		{
			cPreset.s_missionId = i;
			// Ids 1 to 5 are requested from chapter "1", and ids 6 and 7 from chapter "2".
			string ch = (i <= 5) ? "1" : "2";
			cPreset.getMissionList(ch);
			while (!cPreset.s_done)
			{
				yield return 0;
			}
			cPreset.startMission();
			while (!cPreset.s_done)
			{
				yield return 0;
			}
			cPreset.endMission();
			while (!cPreset.s_done)
			{
				yield return 0;
			}
			i++;
		}
		yield break;
	}

	private static cPreset s_inst;

	private static bool s_done;

	private static int s_missionId;

	private static Mission s_mission;
}
