/*
 * Reports a finished mission to the gateway server, turns the result into roulette data, and
 * converts server items into cRewardItem. Start or Sequence calls endMission, which picks the
 * request form for a restart, an event mission, a raid or a normal mission. onEndMission stores
 * the response and sets s_done, which ends Sequence's frame wait. Sequence then puts cRouletteData
 * into cBattleParam unless a raid was lost. The ToRewardItem overloads are the shared path for
 * gifts, rewards and equipment icons, returning null for anything they cannot build.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;

using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.Network;

public class cMissionEndBridge : EndMissionListener.IEventListener
{
	//===============
	// static members
	//===============
	private const int ITEM_NUM = 10;
    /// <summary>
    /// Guards Start against sending a second request; Sequence clears it right after calling Start.
    /// </summary>
    public static bool isStart { get; set; }
    public static bool isRaidFail { get; set; }

	// ゲートウェイサーバとの通信が完了したか
	static private bool s_done = false;

	// singleton
	static private cMissionEndBridge s_inst;
	static private cMissionEndBridge instance
	{
		get
		{
			if (s_inst == null)
			{
				s_inst = new cMissionEndBridge();
			}
			return s_inst;
		}
	}

	static private Rebirth1.Network.EndMissionResponse s_endMissionRes = null;

	public static Rebirth1.Network.EndMissionResponse endMissionRes
	{
		get
		{
			return s_endMissionRes;
		}
	}

	static private List<Rebirth1.Model.Reward> s_rewardList = null;

	static private void endMission()
	{
		s_done = false;
		// A restart sends only the listener, with no battle result or mission data.
		if (cRouletteRestart.isRestart)
		{
			Rebirth1.Network.RequestHelper.endMission(instance);
		}
		else
		{
			long[] endless_selected_reward_ids = null;
			EndMissionRequest.MissionResultBase result = cBattleParam.instance.getResult();
			Rebirth1.Model.Mission mission = cMissionStartBridge.mission;
			// Selected event mission data takes precedence over the raid and normal forms.
			if (UniqueComponent<gv>.Instance.SelectedEventMissionData == null)
			{
				if (cMissionStartBridge.isRaid)
				{
					string userRaidId = cMissionStartBridge.userRaidId;
					// The raid form reports a win unless Start was given raidFail true.
					bool is_win = !isRaidFail;
					Rebirth1.Network.RequestHelper.endMission(instance, userRaidId, endless_selected_reward_ids, result, is_win);
				}
				else
				{
					Rebirth1.Network.RequestHelper.endMission(instance, mission, endless_selected_reward_ids, result);
				}
			}
			else
			{
				Rebirth1.Network.RequestHelper.endMission(instance, mission, UniqueComponent<gv>.Instance.SelectedEventMissionData, endless_selected_reward_ids, result);
			}

			// Keeps the /HttpClient object alive across scene loads, such as the change to the
			// title scene made on some failures.
			GameObject httpClient = GameObject.Find("/HttpClient");
			if (httpClient == null)
			{
				Logger.error("no /HttpClient");
			}
			UnityEngine.Object.DontDestroyOnLoad(httpClient);
		}
	}

	public	void	onEndMission(Rebirth1.Network.EndMissionResponse res)
	{
		Logger.info("===onEndMission==");
		s_endMissionRes = res;
		s_done = true;
	}

	public void	onEndMissionFailed(int errorCode)
	{
		Logger.info("===onEndMissionFailed=== err=" + errorCode);

		while (UniqueComponent<NowLoading>.Instance.isShowing())
		{
			UniqueComponent<NowLoading>.Instance.hide();
		}

		string key = cMissionContinueBridge.getRaidErrorKey(errorCode);
		// Code 226 is shown as an event time-over message, overriding the raid key lookup, which
		// gives null for it.
		if (errorCode == 226)
		{
			key = "Error_Event_Time_Over";
		}

		if (key != null)
		{
			// Unlike the common error path there is no retry here: closing the dialog ends the
			// mission and returns to the title.
			MessageBox.ClickEventHandler clickHandler = delegate(MessageBox.Selected selected)
			{
				cBattleParam.MissionEnd();
				cMissionStartBridge.resetUICommonCameraDepth();
				MenuHelper.changeSceneTitle();
			};

			MessageBox msgBox = UniqueComponent<MessageBox>.Instance;
			msgBox.open(
				Localization.Get("Error_Message"),
				Localization.Localize(key),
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
			GameObject box = CommonErrorHelper.process(errorCode, (type) =>
			{
				switch (type)
				{
				case CommonErrorHelper.Type.Title:
					cBattleParam.MissionEnd();
					cMissionStartBridge.resetUICommonCameraDepth();
					MenuHelper.changeSceneTitle();
					break;
				default:
					// Shows the loading overlay again, since it was hidden above, then resends the
					// request.
					UniqueComponent<NowLoading>.Instance.show();
					endMission();
					break;
				}
			});
			UnityEngine.Object.DontDestroyOnLoad(box);
		}
	}

    public static void Start(bool raidFail = false)
    {
        if (!isStart)
        {
            isRaidFail = raidFail;
            endMission();
            isStart = true;
        }
    }


	// シークエンス
    public static IEnumerator	Sequence(bool raidFail = false)
	{
        // If Start already ran elsewhere, this call sends nothing and the loop below waits on the
        // request already in flight. Clearing isStart afterwards lets a later mission start again.
        Start(raidFail);
		isStart = false;
		do
		{
			yield return null;
		}
		while (!s_done);

        // Example: a lost raid (isRaid and isRaidFail both true) skips this block, so no roulette
        // data is set; a won raid gets the data plus the raw response.
        if (!cMissionStartBridge.isRaid || !isRaidFail)
        {
            cRouletteData data = makeRouletteData(s_endMissionRes);

            if (cMissionStartBridge.isRaid)
            {
			    data.RaidResponse = s_endMissionRes;
            }

		    // ルーレットに渡すデータ
		    cBattleParam.instance.rouletteData = data;
        }

		// リセット
		s_rewardList = null;
		s_inst = null;
	}

	// ルーレット用のデータ作成
	public static cRouletteData makeRouletteData(Rebirth1.Network.EndMissionResponse res)
	{
		cRouletteData rd = new cRouletteData();
		cRewardItem iron = new cRewardItem();
		iron.setIngredient(eIngredient.Iron, 1);
		// The array is new, so every slot is null and all ITEM_NUM entries end up holding the same
		// iron instance.
		cRewardItem[] norms = new cRewardItem[ITEM_NUM];
		for (int i = 0; i < ITEM_NUM; i++)
		{
			if (norms[i] == null)
			{
				norms[i] = iron;
			}
		}
		rd.NormalItems = norms;

		// お宝
		List<cRewardItem> treasures = new List<cRewardItem>();
		List<int> treasureIndexes = new List<int>();
		// Treasures and TreasureIndexes are empty arrays rather than null.
		rd.Treasures = treasures.ToArray();
		rd.TreasureIndexes = treasureIndexes.ToArray();

		return rd;
	}

	static private	cRewardItem	Gift2RewardItem(Rebirth1.Model.Gift p)
	{
		// The item is anti-enemy when the current server time lies within the gift's start and end
		// dates, both inclusive.
		bool is_anti_enemy =
			(UniqueComponent<gv>.Instance.Now.ServerTime >= p.AntiEnemyStartDate) &&
			(UniqueComponent<gv>.Instance.Now.ServerTime <= p.AntiEnemyEndDate);
		cRewardItem item = ToRewardItem(
			p.ItemId, p.ItemType, GameEnum.ItemUseType.None,
			p.Rarity, p.Count, 1, 0,
			is_anti_enemy, p.IconBackground);
		return item;
	}

	static private	cRewardItem	Reward2RewardItem(Rebirth1.Model.Reward p)
	{
		cRewardItem item = ToRewardItem(
			p.ItemId, p.Type, GameEnum.ItemUseType.None,
			p.Rarity, p.Count, 1, 0,
			false, p.IconBackground);
		return item;
	}

	public static	cRewardItem Equipment2RewardItem(
		string asset_name, GameEnum.Rarity rarity, long level, long count,
		GameEnum.IconBackground icon_bg)
	{
		GameEnum.Item item_type = GameEnum.Item.None;
		eIcon icon_category;
		int id;
		// An asset name whose icon cannot be resolved, or whose category is not listed below,
		// yields null.
		if (cIconManager.GetIconId(asset_name, out icon_category, out id))
		{
			switch (icon_category)
			{
			case eIcon.WEAPON:
				item_type = GameEnum.Item.Weapon;
				break;
			case eIcon.INGREDIENT:
				item_type = GameEnum.Item.Material;
				break;
			case eIcon.MATERIA:
				item_type = GameEnum.Item.Materia;
				break;
			case eIcon.BIKE:
				item_type = GameEnum.Item.Bike;
				break;
			case eIcon.GIL:
				item_type = GameEnum.Item.Gil;
				break;
			case eIcon.GEM:
				item_type = GameEnum.Item.Crystal;
				break;
			case eIcon.AP:
				item_type = GameEnum.Item.AchievementPoint;
				break;
			case eIcon.USERICON:
				item_type = GameEnum.Item.Icon;
				break;
			}

			// AchievementPoint and Icon types pass this check, but ToRewardItem's switch returns
			// null for them.
			if (item_type != GameEnum.Item.None)
			{
				return ToRewardItem(
					id, item_type, GameEnum.ItemUseType.None,
					rarity, count, level, 0, false, icon_bg);
			}
		}
		return null;
	}

	public static	cRewardItem	ToRewardItem(
		string itemId, GameEnum.Item type, GameEnum.ItemUseType useType,
		GameEnum.Rarity rarity, long count, long level, long composition_count,
		bool is_anti_enemy, GameEnum.IconBackground iconBg)
	{
		int id = cMisc.intParse(itemId, 0);
		return ToRewardItem(id, type, useType, rarity, count, level, composition_count, is_anti_enemy, iconBg);
	}

	public static	cRewardItem	ToRewardItem(
		int id, GameEnum.Item type,
		GameEnum.ItemUseType useType, GameEnum.Rarity rarity, long count,
		long level, long composition_count, bool is_anti_enemy, GameEnum.IconBackground iconBg)
	{
		// A zero count gives null whatever the type.
		if (count == 0)
		{
			return null;
		}
		// Id 0 is allowed only for Gil and Crystal. For example, Gil with id 0 and count 500
		// becomes setParam(Gil, 0, rarity, 500) with Number 500, while Material with id 0 gives
		// null.
		if (id == 0 && type != GameEnum.Item.Gil && type != GameEnum.Item.Crystal)
		{
			return null;
		}

		cRewardItem item = new cRewardItem();
		switch (type)
		{
		case GameEnum.Item.Materia:
			item.setMateria((eMateria)id);
			item.ItemRarity = rarity;
			break;
		case GameEnum.Item.Material:
			// The ingredient itself is set with 1; the real quantity goes into Number below.
			item.setIngredient((eIngredient)id, 1);
			item.ItemRarity = rarity;
			break;
		case GameEnum.Item.Weapon:
			item.setWeapon((eWeapon)id);
			item.ItemRarity = rarity;
			break;
		case GameEnum.Item.Gil:
		case GameEnum.Item.Crystal:
		case GameEnum.Item.Bike:
			item.setParam(type, id, rarity, (int)count);
			break;
		default:
			return null;
		}
		item.ItemUseType = useType;
		item.Level = (int)level;
		item.CompositionCount = (int)composition_count;
		item.Number = (int)count;
		item.IsAntiEnemy = is_anti_enemy;
		item.IconBackground = iconBg;
		return item;
	}

	// 確定レア報酬、ない場合はnull
	public static	cRewardItem[]	getDefiniteReward()
	{
		return extractDefiniteReward(s_endMissionRes);
	}

	public static cRewardItem[] extractDefiniteReward(Rebirth1.Network.EndMissionResponse res)
	{
		return null;
	}
}
