/*
 * Resumes a mission ending after a restart. It waits for the game manager, rebuilds the mission
 * and battle state from the stored mission data, and runs the mission-end sequence. Then it either
 * opens the Roulette scene or, when the login note is absent and this is not the forced prologue
 * tutorial, claims the reward at the first stoppable index and returns to the menu scene.
 * LoginNote and RouletteStopIndex are stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Sys;
using UnityEngine;

public class cRouletteRestart
{
	public static bool isRestart { get; set; }

	public static IEnumerator Sequence()
	{
		while (!mbGameManager.IsReady())
		{
			yield return null;
		}
		cRouletteRestart.isRestart = true;
		Mission mission = UniqueComponent<gv>.Instance.MissionData;
		cMissionStartBridge.mission = mission;
		MonoBehaviour mb = mbGameManager.instance;
		cMissionData.Create(mission);
		cPlayerWealth.Instance.setSupporter(null);
		// The mission, stage and round starts are called in this order to rebuild the battle state
		// before the end sequence runs.
		cBattleParam.MissionStart();
		cBattleParam.StageStart();
		cBattleParam.RoundStart();
		cMissionStartBridge.setUICommonCameraDepth();
		cMissionEndBridge.isStart = false;
		UniqueComponent<NowLoading>.Instance.show();
		// The roulette data and the menu scene to return to are read only after this sequence
		// finishes.
		yield return mb.StartCoroutine(cMissionEndBridge.Sequence(false));
		cRouletteData roulette_data = cBattleParam.instance.getRouletteData();
		string next_scene = cMissionStartBridge.GetMenuSceneToBack();
		bool isTutorial = cBattleParam.IsTutorialForce() && cBattleParam.IsPrologueMission();
		if (!cRouletteRestart.LoginNote && !isTutorial)
		{
			Logger.warning("RouletteRestart: invalid");
			List<int> selIdx = new List<int>();
			// Without the roulette, the first stoppable index is used as the single selection.
			selIdx.Add((int)roulette_data.StoppableIndexes[0]);
			UniqueComponent<NowLoading>.Instance.show();
			mb.StartCoroutine(cAddRewardBridge.Sequence(selIdx));
			do
			{
				yield return 0;
			}
			while (cAddRewardBridge.IsBusy());
			UniqueComponent<NowLoading>.Instance.hide();
			cSceneManager.ChangeScene(next_scene, false, false);
		}
		else
		{
			Logger.info("RouletteRestart: valid");
			// Stored here, so a later restart also goes to the roulette, even when this pass was
			// allowed only by the tutorial condition.
			cRouletteRestart.LoginNote = true;
			cScreen.FadeSet(1f);
			mbRouletteManager.RouletteData = roulette_data;
			mbRouletteManager.NextScene = next_scene;
			cSceneManager.ChangeScene("Roulette", false, false);
		}
		yield break;
	}

	/// <summary>
	/// True if either key exists. Setting false deletes only LOGIN_NOTE, so a stored "1stLaunch"
	/// key keeps this true.
	/// </summary>
	public static bool LoginNote
	{
		get
		{
			bool firstLaunch = PlayerPrefs.HasKey("1stLaunch");
			return PlayerPrefs.HasKey(cRouletteRestart.LOGIN_NOTE_KEY) || firstLaunch;
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt(cRouletteRestart.LOGIN_NOTE_KEY, 1);
			}
			else
			{
				PlayerPrefs.DeleteKey(cRouletteRestart.LOGIN_NOTE_KEY);
			}
		}
	}

	public static int RouletteStopIndex
	{
		get
		{
			// Returns -1 when no index has been stored.
			return PlayerPrefs.GetInt(cRouletteRestart.KEY, -1);
		}
		set
		{
			PlayerPrefs.SetInt(cRouletteRestart.KEY, value);
		}
	}

	public const string LOGIN_NOTE_KEY = "LOGIN_NOTE";

	private const string OLD_KEY = "RSTP";

	private const string KEY = "RSTP_130";
}
