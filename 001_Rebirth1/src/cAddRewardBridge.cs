/*
 * Sends the end-of-mission reward grant to the gateway server and lets a coroutine wait for the
 * reply. Sequence stores the reward lists in static fields, and addReward sends them with the
 * lazily created singleton as listener. onAddReward then sets s_done, which ends the
 * frame-by-frame wait. On failure the request is resent from the same lists or the game returns to
 * the title.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

public class cAddRewardBridge : Rebirth1.Network.AddRewardListener.IEventListener
{
	//===============
	// static members
	//===============
	// ゲートウェイサーバとの通信が完了したか
	private static bool s_done = false;

	// singleton
	static private cAddRewardBridge s_inst;
	static private cAddRewardBridge instance
	{
		get
		{
			if (s_inst == null)
			{
				s_inst = new cAddRewardBridge();
			}
			return s_inst;
		}
	}

	/// <summary>
	/// True from the first request, which creates the singleton through instance, until Sequence
	/// finishes and clears s_inst.
	/// </summary>
	public static bool IsBusy()
	{
		return (s_inst != null);
	}

	private static System.Collections.ArrayList s_rewards;
	private static System.Collections.ArrayList s_itemBonus;
	private static System.Collections.ArrayList s_rareDrops;
	private static System.Collections.ArrayList s_definiteRareDrops;

	private static void addReward()
	{
		Logger.info("addReward()");
		s_done = false;

		// Without a started mission, a bare Mission carrying only the interrupted mission's Id is
		// sent instead.
		Rebirth1.Model.Mission mission = cMissionStartBridge.mission;
		if (mission == null)
		{
			mission = new Rebirth1.Model.Mission();
			mission.Id = UniqueComponent<gv>.Instance.InterruptMissionId;
		}
		Rebirth1.Network.RequestHelper.addReward(
			instance,
			mission,
			s_rewards,
			s_itemBonus,
			s_rareDrops,
			s_definiteRareDrops
			);
	}

	public void onAddReward(Rebirth1.Network.AddRewardResponse res)
	{
		Logger.info("===onAddReward===");
		s_done = true;
	}

	public void onAddRewardFailed(int errorCode)
	{
		Logger.info("===onAddRewardFailed=== err=" + errorCode);
		
		// Hides the loading overlay repeatedly until it reports not showing, before the error
		// dialog appears.
		while (UniqueComponent<NowLoading>.Instance.isShowing())
		{
			UniqueComponent<NowLoading>.Instance.hide();
		}
		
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
				// Resends the request with the lists still held in the static fields.
				addReward();
				break;
			}
		});
	}

	// シークエンス
	public static IEnumerator	Sequence(System.Collections.Generic.List<int> selIdx)
	{
		Rebirth1.Network.EndMissionResponse res = cMissionEndBridge.endMissionRes;
		
		// リストアップ
		System.Collections.ArrayList rewards;
		System.Collections.ArrayList itemBonus;
		System.Collections.ArrayList rareDrops;
		listup(out rewards, out itemBonus, out rareDrops, res, selIdx);
		s_rewards = rewards;
		s_itemBonus = itemBonus;
		s_rareDrops = rareDrops;

		addReward();

		// Polls once per frame until onAddReward sets s_done.
		do
		{
			yield return 0;
		}
		while (!s_done);

		// リセット
		s_rewards = null;
		s_itemBonus = null;
		s_rareDrops = null;
		s_inst = null;
	}

	public static void listup(
		out System.Collections.ArrayList list1
		, out System.Collections.ArrayList list2
		, out System.Collections.ArrayList list3
		, Rebirth1.Network.EndMissionResponse res
		, System.Collections.Generic.List<int> selIdx
		)
	{
		list1 = new System.Collections.ArrayList();
		list2 = new System.Collections.ArrayList();
		list3 = new System.Collections.ArrayList();
	}
}
