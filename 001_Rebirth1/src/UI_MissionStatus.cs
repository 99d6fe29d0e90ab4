/*
 * Builds a mission detail panel with three tabs (base, reward, enemy) from a Mission object.
 * create instantiates the prefab and calls setData, which parses the reward JSON into Reward
 * objects, restores the tab saved in the shared gv component, clears old child widgets, fills the
 * base info and requests the clear conditions. onGetClearConditionList then builds the condition
 * rows and reward widgets, and fills the enemy lists from the gv cache if an entry exists;
 * otherwise the enemy tab's click requests mission detail and caches it. Update then walks the
 * reward widgets one request at a time, and each callback advances GetRewardIndex and clears
 * IsRewardDataGetting. The gv boss and enemy dictionaries are keyed by mission id, or by user raid
 * id during a raid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using MiniJSON;
using GameEnum;
using UnityLibs;
using Item = GameEnum.Item;

public class UI_MissionStatus : MyMonoBehaviour, GetItemListener.IEventListener, IGetMateriaListListener, GetWeaponListListener.IEventListener, GetBikeListListener.IEventListener, IGetClearConditionListener, GetMissionDetailListener.IEventListener
{
	/// <summary>
	/// These values are stored as ints in gv.LastMissionStatusTab, so reordering them changes which
	/// tab a new panel restores.
	/// </summary>
	public enum MissionStatusTab
	{
		BaseInfo = 0,
		RewardInfo,
		EnemyInfo,
	}
	
	/// <summary>
	/// Each of these three arrays is shown or hidden as a whole by the matching show method.
	/// </summary>
	[SerializeField] private GameObject[] baseInfo;
	[SerializeField] private GameObject[] rewardInfo;
	[SerializeField] private GameObject[] enemyInfo;
	/// <summary>
	/// Index 0 is left enabled during a tutorial, because setData's loop over the buttons starts at
	/// 1.
	/// </summary>
	[SerializeField] private UIButton[] tabButtons;

#region Base
	[SerializeField] private GameObject missionName;
	[SerializeField] private GameObject stageSprite;
	
	[SerializeField] private GameObject clearItemLabel;
	[SerializeField] private GameObject clearItemName;
	[SerializeField] private GameObject clearItemSprite;
	[SerializeField] private GameObject clearItemIconBackground;
	[SerializeField] private UISprite clearItemRarity;
	[SerializeField] private GameObject sponsorDescription;

	/// <summary>
	/// Two-slot arrays: slot 0 is used while clearSet is active and slot 1 once setBaseData has
	/// hidden it.
	/// </summary>
	[SerializeField] private GameObject[] clearConditionSet;
	[SerializeField] private GameObject[] clearConditionScrollView;
	[SerializeField] private GameObject[] clearConditionParent;

	[SerializeField] private GameObject creatableParent;
	[SerializeField] private GameObject creatableMaterialName;
	[SerializeField] private GameObject creatableEquipmentName;
	[SerializeField] private GameObject creatableEquipementIcon;
	[SerializeField] private GameObject creatableEquipementIconBackground;
	[SerializeField] private UISprite creatableEquipmentRarity;
#endregion

#region Reward
	[SerializeField] private GameObject clearSet;
	[SerializeField] private GameObject rewardScrollView;
	[SerializeField] private GameObject rewardParent;
#endregion

#region Enemy
	[SerializeField] private GameObject enemyScrollView;
	[SerializeField] private GameObject bossGrid;
	[SerializeField] private GameObject enemyGrid;
	[SerializeField] private GameObject enemyNoneLabelObj;
#endregion

	[SerializeField] private GameObject tabRewardInfo;
	[SerializeField] private GameObject tabGrid;
	[SerializeField] private UIAtlas menuAtlas;

	private GameObject Target { get; set; }
	private Mission MissionData { get; set; }
	private List<ClearCondition> ClearConditionList { get; set; }

	private List<Reward> RewardList { get; set; }
	
	private List<Boss> MissionBossList { get; set; }
	private List<Enemy> MissionEnemyList { get; set; }

	/// <summary>
	/// When true, onGetClearConditionList sends "onFinish_SetMissionData" to Target after filling
	/// the panel.
	/// </summary>
	private bool IsSendSetMissionDataMessage { get; set; }

#region Reward
	/// <summary>
	/// State for the reward lookup queue that Update runs: the widgets, the next index to query,
	/// and whether a request is in flight.
	/// </summary>
	private List<GameObject> RewardObjectList { get; set; }
	private int GetRewardIndex { get; set; }
	private bool IsRewardDataGetting { get; set; }
#endregion
	/// <summary>
	/// Set by showEnemyInfo and read by LateUpdate, which shifts the enemy grid at most once per
	/// panel.
	/// </summary>
	private bool IsResetEnemyList { get; set; }
	private bool IsResetEnemyListOnce { get; set; }

	/// <summary>
	/// When true, setClearCondition, setRewardData and setEnemyData return without building
	/// anything.
	/// </summary>
	public bool IsRelease { get; set; }

	#region const
	public class Reward : EndMissionResponse.MissionReward, IAssetBundleIcon
	{
		public Reward ()
		{
		}

		/// <summary>
		/// item_id, type, count, rarity, name, is_achieved and asset_bundle_name must be present,
		/// or the indexer throws. Numbers are unboxed as long before the int and enum casts,
		/// because a boxed long cannot be unboxed straight to int. Missing optional keys default to
		/// level 1, pocket count 1 and composition count 0.
		/// </summary>
		public Reward (Dictionary<string, object> dic)
		{
			ItemId = dic["item_id"].ToString();
			Type = (Item)(int)(long)dic["type"];
			Count = (long)dic["count"]; 
			Rarity = (Rarity)(int)(long)dic["rarity"];
			IconBackground = dic.ContainsKey("icon_background") ? (IconBackground)(int)(long)dic["icon_background"] : 0;
			Name = dic["name"].ToString();
			Level = dic.ContainsKey("level") ? (long)dic["level"] : 1;
			CompositionCount = dic.ContainsKey("composition_count") ? (long)dic["composition_count"] : 0;
			ItemUseType = dic.ContainsKey("item_use_type") ? (ItemUseType)(int)(long)dic["item_use_type"] : 0;
			// The flags are checked in a fixed order, so an entry marked both first and bonus
			// counts as FirstClear. An entry with no flag set becomes Normal.
			if (dic.ContainsKey("is_first") && (bool)dic["is_first"] == true)
			{
				RewardType = RewardType.FirstClear;
			}
			else if (dic.ContainsKey("is_bonus") && (bool)dic["is_bonus"] == true)
			{
				RewardType = RewardType.Bonus;
			}
			else if (dic.ContainsKey("is_rare_drop") && (bool)dic["is_rare_drop"] == true)
			{
				RewardType = RewardType.RareDropTreasure;
			}
			else
			{
				RewardType = RewardType.Normal;
			}

			IsAchieved = (bool)dic["is_achieved"];
			AssetName = dic["asset_bundle_name"].ToString();
			// setRewardData creates this many widgets for the one reward, so 3 gives three
			// identical entries.
			PocketCount = dic.ContainsKey("pocket_count") ? (long)dic["pocket_count"] : 1;
		}

		public bool IsAchieved { get; set; }
		public string AssetName { get; set; }
		public long PocketCount { get; set; }
	}
	#endregion

	#region MonoBehavir methods.
	void Awake ()
	{
		foreach(UIButton tabButton in tabButtons)
		{
			if(tabButton != null)
			{
				UI_ButtonLabelColor.setActive(tabButton, true, true);
			}
		}
	}

	/// <summary>
	/// Target and the message flag are set before setData, because the callback that setData starts
	/// reads both.
	/// </summary>
	public static GameObject create (GameObject target, GameObject parent, Mission missionData, bool isSendSetMissionDataMessage = false)
	{
		GameObject g = PrefabFactory.create("Prefabs/UI/UI_MissionStatus", "UI_MissionStatus", parent);
		UI_MissionStatus ui = g.GetComponent<UI_MissionStatus>();
		ui.Target = target;
		ui.IsSendSetMissionDataMessage = isSendSetMissionDataMessage;
		ui.setData(missionData);

		return g;
	}

	/// <summary>
	/// Only one request is in flight at a time. Example: widgets Weapon, Gil, Bike; frame 1 asks
	/// for the weapon list and waits for its callback, the next frame skips Gil through the default
	/// case, and the frame after asks for the bike list.
	/// </summary>
	void Update ()
	{
		if(RewardObjectList != null && GetRewardIndex < RewardObjectList.Count && IsRewardDataGetting == false)
		{
			IsRewardDataGetting = true;
			UI_MissionRewardItem script = RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>();
			switch(script.RewardData.Type)
			{
			case Item.Weapon:
				RequestHelper.getWeaponList(this, script.RewardData.ItemId);
				break;
			case Item.Bike:
				RequestHelper.getBikeList(this, script.RewardData.ItemId);
				break;
			case Item.Materia:
				RequestHelper.getMateriaList(this, script.RewardData.ItemId);
				break;
			case Item.Material:
			case Item.Consume:
				RequestHelper.getItem(this, script.RewardData.ItemId);
				break;
			// Types with no owned-count lookup are skipped without a request and without changing
			// the widget's count.
			default:
				GetRewardIndex++;
				IsRewardDataGetting = false;
				break;
			}
		}
	}

	/// <summary>
	/// Moves the enemy grid down below the boss rows. Example: cellHeight 100, 2 bosses, y scale 1
	/// gives -200. The move is relative, so IsResetEnemyListOnce stops it from repeating. The null
	/// check keeps it waiting until the boss list has arrived.
	/// </summary>
	void LateUpdate()
	{
		if(IsResetEnemyListOnce == false && IsResetEnemyList == true && MissionBossList != null)
		{
			enemyGrid.transform.localPosition += new Vector3(0f, -(bossGrid.GetComponent<UIGrid>().cellHeight * MissionBossList.Count) * bossGrid.transform.localScale.y, 0f);
			IsResetEnemyList = false;
			IsResetEnemyListOnce = true;
		}
	}
	#endregion
	
	public void setData (Mission missionData)
	{
		// Both caches are created together when the boss dictionary is missing, so the enemy
		// dictionary is taken to exist whenever the boss one does.
		if(UniqueComponent<gv>.Instance.MissionBossDictionary == null)
		{
			UniqueComponent<gv>.Instance.MissionBossDictionary = new Dictionary<string, object>();
			UniqueComponent<gv>.Instance.MissionEnemyDictionary = new Dictionary<string, object>();
		}

		MissionData = missionData;
		RewardList = new List<Reward>();
		// The JSON must hold first_rank_reward, item_bonus and clear_reward, each a list of lists
		// of reward dictionaries. All three are flattened into RewardList in that order before
		// sorting.
		Dictionary<string, System.Object> dic = Json.Deserialize(MissionData.RewardJsonString) as Dictionary<string, object>;
		List<System.Object> firstList = dic["first_rank_reward"] as List<System.Object>;
		foreach(var firstRankList in firstList)
		{
			var tmpFirst = firstRankList as List<object>;
			foreach(var data in tmpFirst)
			{
				RewardList.Add(new Reward(data as Dictionary<string, object>));
			}
		}
		
		List<System.Object> bonusList = dic["item_bonus"] as List<System.Object>;
		foreach(var bonus in bonusList)
		{
			var tmpBonus = bonus as List<object>;
			foreach(var data in tmpBonus)
			{
				RewardList.Add(new Reward(data as Dictionary<string, object>));
			}
		}

		List<System.Object> clearList = dic["clear_reward"] as List<System.Object>;
		foreach(var clearRewardList in clearList)
		{
			var tmpClear = clearRewardList as List<object>;
			foreach(var data in tmpClear)
			{
				RewardList.Add(new Reward(data as Dictionary<string, object>));
			}
		}
		
		RewardList.Sort();

		bool isRaid = UniqueComponent<gv>.Instance.SelectedRunningRaidData != null || UniqueComponent<gv>.Instance.SelectedRescueRaidData != null;

		// Falls back to the base tab if the enemy tab was saved but no boss data is cached under
		// the mission id, or if the reward tab was saved during a raid, since setBaseData hides
		// that tab for raids.
		if((UniqueComponent<gv>.Instance.MissionBossDictionary.ContainsKey(MissionData.Id) == false
		    && UniqueComponent<gv>.Instance.LastMissionStatusTab == (int)MissionStatusTab.EnemyInfo)
		   || (isRaid && UniqueComponent<gv>.Instance.LastMissionStatusTab == (int)MissionStatusTab.RewardInfo))
		{
			UniqueComponent<gv>.Instance.LastMissionStatusTab = (int)MissionStatusTab.BaseInfo;
		}

		switch ((MissionStatusTab)UniqueComponent<gv>.Instance.LastMissionStatusTab) {
		case MissionStatusTab.BaseInfo:
			showBaseInfo();
			break;
		case MissionStatusTab.RewardInfo:
			showRewardInfo();
			break;
		case MissionStatusTab.EnemyInfo:
			showEnemyInfo();
			break;
		}

		// During a tutorial every tab but the first is disabled.
		for(int i = 1; i < tabButtons.Length; i++)
		{
			if(tabButtons[i] != null)
			{
				tabButtons[i].isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
			}
		}

		// Clears widgets left from an earlier setData call on this same panel before new ones are
		// built.
		foreach(GameObject parent in clearConditionParent)
		{
			destroyAllChilds(parent);
		}
		
		destroyAllChilds(rewardParent);
		destroyAllChilds(bossGrid);
		destroyAllChilds(enemyGrid);
		setBaseData();

		// The reply arrives in onGetClearConditionList, which builds everything else that depends
		// on the server.
		RequestHelper.getClearConditionList(this, MissionData.Id);
	}

	/// <summary>
	/// The order matters: setClearCondition reads clearSet, which setBaseData has already set;
	/// setRewardData resets the queue that Update then runs; enemies are filled only from the cache
	/// here.
	/// </summary>
	public void onGetClearConditionList (List<ClearCondition> list)
	{
		ClearConditionList = list;
		setClearCondition();
		setRewardData();
		
		if(UniqueComponent<gv>.Instance.SelectedRunningRaidData == null &&
		   UniqueComponent<gv>.Instance.SelectedRescueRaidData == null)
		{
			if(UniqueComponent<gv>.Instance.MissionBossDictionary.ContainsKey(MissionData.Id))
			{
				MissionBossList = UniqueComponent<gv>.Instance.MissionBossDictionary[MissionData.Id] as List<Boss>;
				MissionEnemyList = UniqueComponent<gv>.Instance.MissionEnemyDictionary[MissionData.Id] as List<Enemy>;
				setEnemyData();
			}
		}
		else
		{
			RaidBase raidData = UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ?
				UniqueComponent<gv>.Instance.SelectedRunningRaidData : (RaidBase)UniqueComponent<gv>.Instance.SelectedRescueRaidData;
			if(UniqueComponent<gv>.Instance.MissionBossDictionary.ContainsKey(raidData.UserRaidId))
			{
				MissionBossList = UniqueComponent<gv>.Instance.MissionBossDictionary[raidData.UserRaidId] as List<Boss>;
				MissionEnemyList = UniqueComponent<gv>.Instance.MissionEnemyDictionary[raidData.UserRaidId] as List<Enemy>;
				setEnemyData();
			}
		}

		if(IsSendSetMissionDataMessage == true)
		{
			Target.SendMessage("onFinish_SetMissionData");
		}
	}
	
	#region inner_method
	/// <summary>
	/// Picks the headline reward. The first-clear reward is used while ClearCount is 0 and one is
	/// set, otherwise the clear reward. If neither is set, clearSet is hidden and the other
	/// condition set is shown.
	/// </summary>
	private void setBaseData ()
	{
		NGUIUtils.setText(missionName, Localization.Get(MissionData.Name));
		NGUIUtils.setText(sponsorDescription, Localization.Get(MissionData.Description));
		AssetBundleHelper.Instance.loadIcon(stageSprite, MissionData);

		if(MissionData.ClearCount == 0 && MissionData.RecommendFromFirstReward.ItemType != Item.None)
		{
			NGUIUtils.setText(clearItemLabel, Localization.Get("Menu_Mission_FirstRankReward"));
			setRewardInfo(MissionData.RecommendFromFirstReward, true);
			setCreatableInfo(MissionData.CreatableFromFirstReward);
		}
		else if(MissionData.RecommendFromClearReward.ItemType != Item.None)
		{
			NGUIUtils.setText(clearItemLabel, Localization.Get("Menu_Mission_ClearReward"));
			setRewardInfo(MissionData.RecommendFromClearReward, false);
			setCreatableInfo(MissionData.CreatableFromItemBonus);
		}
		else
		{
			clearSet.SetActive(false);
			clearConditionSet[0].SetActive(false);
			clearConditionSet[1].SetActive(true);
		}

		// During a raid the reward tab is hidden, and the tab grid is repositioned so the
		// remaining tabs close the gap.
		if(UniqueComponent<gv>.Instance.SelectedRunningRaidData != null || UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
		{
			tabRewardInfo.SetActive(false);
		}
		else
		{
			tabRewardInfo.SetActive(true);
		}

		NGUIUtils.reposition(tabGrid);
	}

	/// <summary>
	/// For first-clear rewards the label adds the count through the Label_Menu_Reward_Info format,
	/// and other rewards show only the name. Crystal and Gil use fixed sprites from menuAtlas, and
	/// every other type loads its icon from an asset bundle.
	/// </summary>
	private void setRewardInfo (Mission.RecommendItem recommendReward, bool isFirst)
	{
		string str = string.Empty;
		
		if(isFirst == true)
		{
			if(recommendReward.ItemType == Item.Crystal)
			{
				str = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Jem"), recommendReward.Count);
			}
			else if(recommendReward.ItemType == Item.Gil)
			{
				str = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Gil"), recommendReward.Count);
			}
			else
			{
				str = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get(recommendReward.Name.ToString()), recommendReward.Count);
			}
		}
		else
		{
			if(recommendReward.ItemType == Item.Crystal)
			{
				str = Localization.Get("Label_Menu_Gift_Jem");
			}
			else if(recommendReward.ItemType == Item.Gil)
			{
				str = Localization.Get("Label_Menu_Gift_Gil");
			}
			else
			{
				str = Localization.Get(recommendReward.Name.ToString());
			}
		}

		if(recommendReward.ItemType == Item.Crystal)
		{
			NGUIUtils.setText(clearItemName, str);
			NGUIUtils.setSprite(clearItemSprite.GetComponent<UISprite>(), menuAtlas, "ic_jem_l");
			clearItemRarity.spriteName = MenuHelper.getRaritySpriteName(recommendReward.Rarity);
		}
		else if(recommendReward.ItemType == Item.Gil)
		{
			NGUIUtils.setText(clearItemName, str);
			NGUIUtils.setSprite(clearItemSprite.GetComponent<UISprite>(), menuAtlas, "ic_gil_l");
			clearItemRarity.spriteName = MenuHelper.getRaritySpriteName(recommendReward.Rarity);
		}
		else
		{
			NGUIUtils.setText(clearItemName, str);
			AssetBundleHelper.Instance.loadIcon(clearItemSprite, recommendReward);
			clearItemRarity.spriteName = MenuHelper.getRaritySpriteName(recommendReward.Rarity);
		}

		NGUIUtils.setSprite(clearItemIconBackground, MenuHelper.getIconBgSpriteName(recommendReward.ItemType, recommendReward.Rarity, recommendReward.IconBackground));
	}

	void setCreatableInfo (Mission.CreatableEquipment creatable)
	{
		// A Name of 0 means there is no creatable equipment, so the block is hidden.
		if(creatable.Name != 0)
		{
			creatableParent.SetActive(true);
			NGUIUtils.setText(creatableMaterialName, string.Format(Localization.Get("Menu_Mission_CreatableMaterial"), Localization.Get(creatable.MaterialName.ToString())));
			NGUIUtils.setSprite(creatableEquipementIconBackground, MenuHelper.getIconBgSpriteName(Item.Weapon, creatable.Rarity, 0));
			creatableEquipmentRarity.spriteName = MenuHelper.getRaritySpriteName(creatable.Rarity);
			NGUIUtils.setText(creatableEquipmentName, Localization.Get(creatable.Name.ToString()));
			AssetBundleHelper.Instance.loadIcon(creatableEquipementIcon, creatable);
		}
		else
		{
			creatableParent.SetActive(false);
		}
	}

	private void setClearCondition ()
	{
		if(IsRelease == true) return;
		
		// Relies on setBaseData having run first, since hiding clearSet moves the conditions to
		// slot 1.
		int index = clearSet.activeSelf ? 0 : 1;
		
		for(int i = 0; i < ClearConditionList.Count; i++)
		{
			UI_ClearCondition.create(clearConditionParent[index], ClearConditionList[i], i);
		}
		NGUIUtils.resetScroll(clearConditionScrollView[index], clearConditionParent[index]);
	}
	
	/// <summary>
	/// Resets the lookup queue, so Update starts again from the first new widget. Rare drop and
	/// contribution rewards get no widget.
	/// </summary>
	private void setRewardData ()
	{
		if(IsRelease == true) return;

		RewardObjectList = new List<GameObject>();
		GetRewardIndex = 0;
		IsRewardDataGetting = false;
		
		foreach(Reward reward in RewardList)
		{
			if(reward.RewardType != RewardType.RareDropTreasure && reward.RewardType != RewardType.Contribution)
			{
				for(int i = 0; i < reward.PocketCount; i++)
				{
					RewardObjectList.Add(UI_MissionRewardItem.create(rewardParent, reward, MissionData.ClearCount, 0));
				}
			}
		}
		
		NGUIUtils.resetScroll(rewardScrollView, rewardParent);
	}
	
	/// <summary>
	/// Rebuilds both grids from scratch. It is called from the cache path in
	/// onGetClearConditionList and from onGetMissionDetail. The empty label shows only when there
	/// are no bosses and no enemies.
	/// </summary>
	private void setEnemyData ()
	{
		if(IsRelease == true) return;
		
		destroyAllChilds(bossGrid);
		foreach(Boss boss in MissionBossList)
		{
			UI_BossEnemyInfoItem.create(bossGrid, boss);
		}
		NGUIUtils.reposition(bossGrid);

		destroyAllChilds(enemyGrid);
		foreach(Enemy enemy in MissionEnemyList)
		{
			
			UI_EnemyInfoItem.create(enemyGrid, enemy);
		}
		NGUIUtils.reposition(enemyGrid);

		NGUIUtils.resetScroll(enemyScrollView);

		enemyNoneLabelObj.SetActive(MissionBossList.Count == 0 && MissionEnemyList.Count == 0);
	}

	private void showBaseInfo ()
	{
		// Reward Info
		foreach(GameObject obj in rewardInfo)
		{
			obj.SetActive(false);
		}
		// Enemy Info
		foreach(GameObject obj in enemyInfo)
		{
			obj.SetActive(false);
		}
		// Base Info
		foreach(GameObject obj in baseInfo)
		{
			obj.SetActive(true);
		}

		// Saving the tab in gv makes the next panel open on it.
		UniqueComponent<gv>.Instance.LastMissionStatusTab = (int)MissionStatusTab.BaseInfo;
	}

	private void showRewardInfo ()
	{
		// Base Info
		foreach(GameObject obj in baseInfo)
		{
			obj.SetActive(false);
		}
		// Enemy Info
		foreach(GameObject obj in enemyInfo)
		{
			obj.SetActive(false);
		}
		// Reward Info
		foreach(GameObject obj in rewardInfo)
		{
			obj.SetActive(true);
		}

		UniqueComponent<gv>.Instance.LastMissionStatusTab = (int)MissionStatusTab.RewardInfo;
	}

	private void showEnemyInfo ()
	{
		// Base Info
		foreach(GameObject obj in baseInfo)
		{
			obj.SetActive(false);
		}
		// Reward Info
		foreach(GameObject obj in rewardInfo)
		{
			obj.SetActive(false);
		}
		// Enemy Info
		foreach(GameObject obj in enemyInfo)
		{
			obj.SetActive(true);
		}

		// Lets LateUpdate shift the enemy grid once the boss list is present.
		IsResetEnemyList = true;
		UniqueComponent<gv>.Instance.LastMissionStatusTab = (int)MissionStatusTab.EnemyInfo;
	}
	#endregion

	#region Button Events
	public void onClick_BaseInfo ()
	{
		Logger.info("====onClick_BaseInfo====");
		showBaseInfo();
	}

	public void onClick_RewardInfo ()
	{
		Logger.info("====onClick_RewardInfo====");
		showRewardInfo();
	}

	public void onClick_EnemyInfo ()
	{
		Logger.info("====onClick_EnemyInfo====");
		showEnemyInfo();

		if(UniqueComponent<gv>.Instance.SelectedRunningRaidData == null &&
		   UniqueComponent<gv>.Instance.SelectedRescueRaidData == null)
		{
			// A request is sent only when nothing is cached yet; cached data was already drawn by
			// onGetClearConditionList.
			if(UniqueComponent<gv>.Instance.MissionBossDictionary.ContainsKey(MissionData.Id) == false)
			{
				RequestHelper.getMissionDetailRequest(this, MissionData.Id);
			}
		}
		else
		{
			RaidBase raidData = UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ?
					UniqueComponent<gv>.Instance.SelectedRunningRaidData : (RaidBase)UniqueComponent<gv>.Instance.SelectedRescueRaidData;
			if(UniqueComponent<gv>.Instance.MissionBossDictionary.ContainsKey(raidData.UserRaidId) == false)
			{
				// A rescue raid passes its owner's UserId, and a running raid passes null.
				RequestHelper.getMissionDetailRequest(this, raidData, UniqueComponent<gv>.Instance.SelectedRescueRaidData != null ? UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserId : null);
			}
		}
	}
	#endregion

	public void onGetMissionDetail (GetMissionDetailResponse response)
	{
		Logger.info("====onGetMissionDetail====");
		// A destroyed Unity object compares equal to null, so a reply that arrives after the panel
		// is gone is ignored.
		if (this == null) return;

		MissionEnemyList = response.MissionEnemyList;
		MissionBossList	 = response.MissionBossList;
		
		// Caches the reply under the mission id, or under the raid's UserRaidId during a raid, so
		// later panels and tab clicks skip the request.
		if(UniqueComponent<gv>.Instance.SelectedRunningRaidData == null &&
		   UniqueComponent<gv>.Instance.SelectedRescueRaidData == null)
		{
			UniqueComponent<gv>.Instance.MissionEnemyDictionary[MissionData.Id] = response.MissionEnemyList;
			UniqueComponent<gv>.Instance.MissionBossDictionary[MissionData.Id] = response.MissionBossList;
		}
		else
		{
			RaidBase raidData = UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ?
				UniqueComponent<gv>.Instance.SelectedRunningRaidData : (RaidBase)UniqueComponent<gv>.Instance.SelectedRescueRaidData;
			UniqueComponent<gv>.Instance.MissionEnemyDictionary[raidData.UserRaidId] = response.MissionEnemyList;
			UniqueComponent<gv>.Instance.MissionBossDictionary[raidData.UserRaidId] = response.MissionBossList;
		}
		
		setEnemyData();
	}

	public void onGetMissionDetailFailed (int errorCode)
	{
		Logger.info("====onGetMissionDetailFailed====");
		// The Title choice returns to the title scene, and Retry requests the detail again by
		// MissionData.Id.
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
			if(type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			} else if (type == CommonErrorHelper.Type.Retry) {
				RequestHelper.getMissionDetailRequest(this, MissionData.Id);
			}
		});
	}
	
	public void onGetWeaponList (List<Weapon> list)
	{
		Logger.info("===onGetWeaponList===");
		
		if (this == null) return;
		
		// GetRewardIndex still points at the widget Update asked about, so the number of entries
		// in the returned list becomes that widget's count, or 0 on null, before the queue moves
		// on.
		RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}
	
	public void onGetWeaponListFailed ()
	{
		Logger.info("===onGetWeaponListFailed===");

		// On failure the widget keeps its count and the queue moves on, so one failed request does
		// not stall the rest.
		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}
	
	public void onGetBikeList (List<Bike> list)
	{
		Logger.info("===onGetBikeList===");
		
		if (this == null) return;
		
		RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}
	
	public void onGetBikeListFailed ()
	{
		Logger.error("===onGetBikeListFailed===");

		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}

	public void onGetMateriaList (List<Materia> list)
	{
		Logger.info("===onGetMateriaList===");
		
		if (this == null) return;
		
		RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}

	public void onGetItem (Rebirth1.Model.Item item)
	{
		Logger.info("===onGetitem===");
		
		if (this == null) return;
		
		// The item's own Count is used, or 0 if none came back.
		RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount((item != null) ? item.Count : 0);
		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}

	public void onGetItemFailed ()
	{
		Logger.info("===onGetItemFailed===");

		GetRewardIndex ++;
		IsRewardDataGetting = false;
	}
}
