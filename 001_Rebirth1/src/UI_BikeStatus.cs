/*
 * Shows one bike's stats in a tabbed NGUI panel, optionally next to preview deltas from a
 * composition response. The static create builds the prefab, shifts its panel depths, then calls
 * setData. setData fills every label, sprite and mako item from the Bike and the optional add
 * values, then opens the requested tab. The four show methods toggle the four GameObject groups so
 * one tab's group is active. onClick_Favorite confirms, then sends a request with this object as
 * listener; the success callback re-runs setData from the globally selected bike, and failures
 * show a message or fall to common error handling, which can retry.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
using UnityEngine;

public class UI_BikeStatus : MyMonoBehaviour, ChangeFavoriteBikeListener.IEventListener
{
	[SerializeField]
	private GameObject[] baseStatus;

	[SerializeField]
	private GameObject[] specialStatus;

	[SerializeField]
	private GameObject[] antiEnemyStatus;

	[SerializeField]
	private GameObject[] makoStatus;

	[SerializeField]
	private UIButton[] tabButtons;

	[SerializeField]
	private UILabel name;

	[SerializeField]
	private GameObject icon;

	[SerializeField]
	private GameObject iconBackground;

	[SerializeField]
	private GameObject iconBackgroundAdd;

	[SerializeField]
	private GameObject isEquip;

	[SerializeField]
	private GameObject isProtect;

	[SerializeField]
	private GameObject isNew;

	[SerializeField]
	private GameObject isAntiEnemy;

	[SerializeField]
	private UISprite rarity;

	[SerializeField]
	private UISprite rarityAdd;

	[SerializeField]
	private UILabel level;

	[SerializeField]
	private UILabel levelAddValue;

	[SerializeField]
	private UILabel hitPoint;

	[SerializeField]
	private UILabel hitPointAddValue;

	[SerializeField]
	private UILabel acceleration;

	[SerializeField]
	private UILabel accelerationAddValue;

	[SerializeField]
	private UILabel handling;

	[SerializeField]
	private UILabel handlingAddValue;

	[SerializeField]
	private UILabel[] bikeSkill;

	[SerializeField]
	private UILabel[] bikeSkillAddValue;

	[SerializeField]
	private UILabel totalDefence;

	[SerializeField]
	private UILabel totalDefenceAddValue;

	[SerializeField]
	private UILabel defence;

	[SerializeField]
	private UILabel defenceAddValue;

	[SerializeField]
	private UILabel[] defenceElement;

	[SerializeField]
	private UILabel[] defenceElementAddValue;

	[SerializeField]
	private UISprite[] makoCompatibilitySprite;

	[SerializeField]
	private UILabel antiEnemyDescription;

	[SerializeField]
	private UILabel antiEnemyTarget;

	[SerializeField]
	private UILabel antiEnemyStartDate;

	[SerializeField]
	private UILabel antiEnemyEndDate;

	[SerializeField]
	private GameObject overLimitObject;

	[SerializeField]
	private UILabel overLimitLabel;

	[SerializeField]
	private UILabel overLimitAddValueLabel;

	[SerializeField]
	private GameObject[] makoCompositionObject;

	[SerializeField]
	private UILabel[] makoCompositionLabel;

	[SerializeField]
	private UILabel makoEndurance;

	[SerializeField]
	private UILabel makoFrame;

	[SerializeField]
	private GameObject makoScrollView;

	[SerializeField]
	private GameObject makoParent;

	[SerializeField]
	private UIButton viewButton;

	[SerializeField]
	private UIButton favoriteButton;

	[SerializeField]
	private UISprite spriteFavoriteIcon;

	[SerializeField]
	private UIPanel[] panels;

	private GameObject Target { get; set; }

	private Bike BikeData { get; set; }

	/// <summary>
	/// Preview deltas to show beside each stat; null means no deltas, so every addOperator call
	/// gets 0 and yields an empty string.
	/// </summary>
	private Rebirth1.Network.PreCompositionResponse.PreBikeValue AddValue { get; set; }

	private bool EnableButton { get; set; }

	/// <summary>
	/// When true, the rarity delta and skill delta are not shown and every delta string is wrapped
	/// in parentheses by addOperator.
	/// </summary>
	private bool IsComposition { get; set; }

	private bool IsOverLimit { get; set; }

	/// <summary>
	/// Passed unchanged to every mako item built in setData.
	/// </summary>
	private long AddMakoParamId { get; set; }

	/// <summary>
	/// Copied into listCreateIndex and listDeleteIndex on each setData call.
	/// </summary>
	[SerializeField]
	private int initializeListCount = 5;

	/// <summary>
	/// Rebuilt on each setData call with one item per mako frame slot.
	/// </summary>
	private List<GameObject> createList;

	private int listDeleteIndex;

	private int listCreateIndex;

	private Vector3 createPosition;

	/// <summary>
	/// Null entries in tabButtons are skipped here; favoriteButton is used without a null check.
	/// </summary>
	private void Awake()
	{
		UI_ButtonLabelColor.setActive(favoriteButton, true, true);
		foreach (var uIButton in tabButtons)
		{
			if (uIButton != null)
			{
				UI_ButtonLabelColor.setActive(uIButton, true, true);
			}
		}
	}

	/// <summary>
	/// Panel depths are shifted before setData runs, and only when addDepthValue is positive; 0 or
	/// a negative value leaves depths unchanged.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent, Bike bikeData, Rebirth1.Network.PreCompositionResponse.PreBikeValue addValue, bool enableButton, bool isComposition = false, bool isOverLimit = false, UI_BikeStatus.DefaultTab defaultTab = UI_BikeStatus.DefaultTab.BaseStatus, long addMakoParamId = 0L, int addDepthValue = 0)
	{
		GameObject gameObject = PrefabFactory.create("Prefabs/UI/UI_BikeStatus", "UI_BikeStatus", parent, true);
		UI_BikeStatus component = gameObject.GetComponent<UI_BikeStatus>();
		component.Target = target;
		if (addDepthValue > 0)
		{
			component.addPanelDepth(addDepthValue);
		}
		component.setData(bikeData, addValue, enableButton, isComposition, isOverLimit, defaultTab, addMakoParamId);
		return gameObject;
	}

	/// <summary>
	/// Can run more than once on the same instance, as onChangeFavoriteBike does, so each step sets
	/// or resets its widget rather than assuming a fresh prefab.
	/// </summary>
	public void setData(Bike bikeData, Rebirth1.Network.PreCompositionResponse.PreBikeValue addValue, bool enableButton, bool isComposition = false, bool isOverLimit = false, UI_BikeStatus.DefaultTab defaultTab = UI_BikeStatus.DefaultTab.BaseStatus, long addMakoParamId = 0L)
	{
		BikeData = bikeData;
		AddValue = addValue;
		EnableButton = enableButton;
		IsComposition = isComposition;
		IsOverLimit = isOverLimit;
		AddMakoParamId = addMakoParamId;
		name.text = Localization.Get(BikeData.Name);
		GameEnum.Rarity currentRarity = BikeData.Rarity;
		// Raw rarity plus the rarity delta: a rarity value of 3 with AddValue.Rarity 1 gives 4. In
		// composition mode, or with a null AddValue, it equals the current rarity.
		GameEnum.Rarity addedRarity = ((!IsComposition) ? ((GameEnum.Rarity)((int)BikeData.Rarity + ((AddValue != null) ? AddValue.Rarity : 0L))) : currentRarity);
		AssetBundleHelper.Instance.loadIcon(icon, BikeData, null, null);
		NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, currentRarity));
		// The added-rarity background shows only outside composition with a non-zero rarity delta.
		// Its sprite is still set on the next line even when hidden.
		iconBackgroundAdd.SetActive(!IsComposition && AddValue != null && AddValue.Rarity != 0L);
		NGUIUtils.setSprite(iconBackgroundAdd, MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, addedRarity));
		// The equip marker shows when the bike is the equipped one or belongs to a preset. The
		// next call flags the preset look only when it is in a preset but not the current equip.
		isEquip.SetActive(BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
		MenuHelper.setPresetEquip(isEquip, BikeData.Id != UniqueComponent<gv>.Instance.My.EquipBikeId && UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
		isProtect.SetActive(BikeData.Protected);
		isNew.SetActive(BikeData.IsNew);
		isAntiEnemy.SetActive(BikeData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
		// The rarity tween runs under the same condition that makes rarityAdd visible.
		rarity.GetComponent<LinkedTweenAlpha_Child>().enabled = !IsComposition && AddValue != null && AddValue.Rarity != 0L;
		rarity.spriteName = MenuHelper.getRaritySpriteName(currentRarity);
		rarityAdd.gameObject.SetActive(!IsComposition && AddValue != null && AddValue.Rarity != 0L);
		rarityAdd.spriteName = MenuHelper.getRaritySpriteName(addedRarity);
		level.text = string.Format("{0}/{1}", BikeData.Level, BikeData.CurrentLimitLevel);
		// The level delta prefers LimitLevel when it is non-zero, else Level. With LimitLevel 0
		// and Level 5 it shows "+5".
		levelAddValue.text = addOperator((AddValue == null) ? 0L : ((AddValue.LimitLevel != 0L) ? AddValue.LimitLevel : AddValue.Level));
		hitPoint.text = BikeData.HitPoint.ToString();
		hitPointAddValue.text = addOperator((AddValue == null) ? 0L : AddValue.HitPoint);
		acceleration.text = BikeData.Acceleration.ToString();
		accelerationAddValue.text = addOperator((AddValue == null) ? 0L : AddValue.Acceleration);
		handling.text = BikeData.Handling.ToString();
		handlingAddValue.text = addOperator((AddValue == null) ? 0L : AddValue.Handling);
		bikeSkill[0].text = MenuHelper.getStringBikeSkillDescription(BikeData, true);
		// Outside this branch bikeSkillAddValue[0] is left as it was. A delta description equal to
		// the current one becomes null and hides the label.
		if (!IsComposition && AddValue != null && !string.IsNullOrEmpty(AddValue.SkillName))
		{
			string text = MenuHelper.getStringBikeSkillDescription(AddValue, false);
			if (text == bikeSkill[0].text)
			{
				text = null;
			}
			bikeSkillAddValue[0].gameObject.SetActive(!string.IsNullOrEmpty(text));
			bikeSkillAddValue[0].text = text;
		}
		defence.text = BikeData.Defence.ToString();
		// Unlike hit point, acceleration and handling, whose labels stay active with empty text,
		// the defence delta label is hidden when the delta is zero.
		defenceAddValue.gameObject.SetActive(AddValue != null && AddValue.Defence != 0L);
		defenceAddValue.text = addOperator((AddValue == null) ? 0L : AddValue.Defence);
		// The bike's element count drives the loop, so defenceElement, defenceElementAddValue and
		// AddValue.DefenceElement must each have at least that many entries. A zero value shows
		// the localized zero text without an outline.
		for (var i = 0; i < BikeData.DefenceElement.Length; i++)
		{
			if (BikeData.DefenceElement[i] == 0L)
			{
				defenceElement[i].text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
				defenceElement[i].effectStyle = UILabel.Effect.None;
			}
			else
			{
				defenceElement[i].text = BikeData.DefenceElement[i].ToString();
				defenceElement[i].effectStyle = UILabel.Effect.Outline;
			}
			defenceElementAddValue[i].gameObject.SetActive(AddValue != null && AddValue.DefenceElement[i] != 0L);
			defenceElementAddValue[i].text = addOperator((AddValue == null) ? 0L : AddValue.DefenceElement[i]);
		}
		// Only positive compatibility values show a sprite; makoCompatibilitySprite must be at
		// least as long as the bike's array.
		for (int j = 0; j < BikeData.MakoElementCompatibility.Length; j++)
		{
			makoCompatibilitySprite[j].gameObject.SetActive(BikeData.MakoElementCompatibility[j] > 0L);
			makoCompatibilitySprite[j].spriteName = MenuHelper.getMakoCompatibilitySpriteName(BikeData.MakoElementCompatibility[j]);
		}
		// An end date on or before 2000/1/1 counts as no period, and both date labels then show
		// the empty-date text.
		bool noAntiEnemyPeriod = BikeData.AntiEnemyEndDate <= DateTime.Parse("2000/1/1");
		bool antiEnemyActive = BikeData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime);
		antiEnemyDescription.text = MenuHelper.getAntiEnemyDescription(BikeData.AntiEnemyDescription, true);
		antiEnemyTarget.text = MenuHelper.getAntiEnemyTarget(BikeData.AntiEnemyTarget, true);
		antiEnemyStartDate.text = ((!noAntiEnemyPeriod) ? BikeData.AntiEnemyStartDate.ToString("yyyy/MM/dd HH:mm:ss") : Localization.Get("Label_Custom_AntiEnemyDate_Empty"));
		antiEnemyEndDate.text = ((!noAntiEnemyPeriod) ? BikeData.AntiEnemyEndDate.ToString("yyyy/MM/dd HH:mm:ss") : Localization.Get("Label_Custom_AntiEnemyDate_Empty"));
		// Yellow while the period is active, red when a period exists but is not active, white
		// when there is no period.
		antiEnemyStartDate.color = ((!antiEnemyActive) ? ((!noAntiEnemyPeriod) ? Color.red : Color.white) : Color.yellow);
		antiEnemyEndDate.color = ((!antiEnemyActive) ? ((!noAntiEnemyPeriod) ? Color.red : Color.white) : Color.yellow);
		// With CompositionCount 0, over limit and not composing, the object shows with its tween
		// on and the label reads 1. With CompositionCount 2 and over limit, the label reads 2 with
		// its tween and a "+1" delta. With CompositionCount 0 and not over limit, the object is
		// hidden.
		overLimitObject.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && !IsComposition && BikeData.CompositionCount == 0;
		overLimitObject.SetActive(BikeData.CompositionCount > 0 || (IsOverLimit && !IsComposition));
		overLimitLabel.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && BikeData.CompositionCount > 0;
		overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), IsOverLimit && !IsComposition && BikeData.CompositionCount == 0 ? 1L : BikeData.CompositionCount);
		overLimitAddValueLabel.gameObject.SetActive(IsOverLimit && BikeData.CompositionCount > 0);
		overLimitAddValueLabel.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && BikeData.CompositionCount > 0;
		overLimitAddValueLabel.text = addOperator(1L);
		foreach (var gameObject in makoCompositionObject)
		{
			gameObject.SetActive(BikeData.MakoCompositionFrameCount > 0);
		}
		foreach (var uiLabel in makoCompositionLabel)
		{
			uiLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), BikeData.MakoCompositionFrameCount);
		}
		// Sorted before the items are built, so item index j follows the sorted order.
		BikeData.sortMakoCompositionParams();
		// Remaining endurance is limit minus used, for example 10 - 3 = 7.
		makoEndurance.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoEnduranceValue"), BikeData.MakoCompositionLimitCount - BikeData.MakoCompositionCount);
		makoFrame.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoFrameValue"), BikeData.MakoCompositionFrameCount, BikeData.MakoCompositionLimitFrameCount);
		// Old items are destroyed before rebuilding so repeated setData calls do not stack them.
		// MakoCompositionParams needs at least MakoCompositionLimitFrameCount entries.
		destroyAllChilds(makoParent);
		listCreateIndex = initializeListCount;
		listDeleteIndex = initializeListCount;
		createList = new List<GameObject>();
		for (int j = 0; j < BikeData.MakoCompositionLimitFrameCount; j++)
		{
			createList.Add(UI_MakoStatusItem.create(makoParent, BikeData.MakoCompositionParams[j], j, AddMakoParamId, false));
		}
		// Reset after the items exist so the scroll view measures the new content.
		NGUIUtils.resetScroll(makoScrollView, makoParent);
		// During a tutorial the view, favorite and tab buttons are disabled. The favorite button
		// is hidden entirely when enableButton is false.
		viewButton.isEnabled = enableButton && !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		favoriteButton.gameObject.SetActive(enableButton);
		favoriteButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		// Starts at 1, so the first tab button stays enabled during a tutorial.
		for (int j = 1; j < tabButtons.Length; j++)
		{
			if (tabButtons[j] != null)
			{
				tabButtons[j].isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
			}
		}
		spriteFavoriteIcon.spriteName = (BikeData.Protected ? "icon_lock3" : "icon_lock2");
		// The tab is chosen last. A DefaultTab value outside the four cases leaves the groups as
		// they were.
		switch (defaultTab)
		{
		case UI_BikeStatus.DefaultTab.BaseStatus:
			showBaseStatus();
			break;
		case UI_BikeStatus.DefaultTab.SpecialStatus:
			showSpecialStatus();
			break;
		case UI_BikeStatus.DefaultTab.AntiEnemyStatus:
			showAntiEnemyStatus();
			break;
		case UI_BikeStatus.DefaultTab.MakoStatus:
			showMakoStatus();
			break;
		}
	}

	/// <summary>
	/// Adds value to each non-null panel's depth, so depth 10 with value 5 becomes 15.
	/// </summary>
	private void addPanelDepth(int value)
	{
		foreach (var p in panels)
        {
			if (p != null)
			{
				p.depth += value;
            }
        }
	}

	/// <summary>
	/// Formats a delta with its sign. For example, 4 gives "+4", -3 gives "-3", 0 gives an empty
	/// string, and 4 in composition mode gives "(+4)". Empty strings are never wrapped.
	/// </summary>
	private string addOperator(long value)
	{
		string text = string.Empty;
		if (value > 0L)
		{
			text = "+" + value;
		}
		else if (value < 0L)
		{
			text = "-" + -1L * value;
		}
		if (IsComposition && !string.IsNullOrEmpty(text))
		{
			text = "(" + text + ")";
		}
		return text;
	}

	/// <summary>
	/// Each show method deactivates the other three groups before activating its own. An object
	/// listed in more than one group therefore ends active whenever one of its groups is shown.
	/// </summary>
	public void showBaseStatus()
	{
		for (int i = 0; i < specialStatus.Length; i++)
		{
			specialStatus[i].SetActive(false);
		}
		for (int i = 0; i < antiEnemyStatus.Length; i++)
		{
			antiEnemyStatus[i].SetActive(false);
		}
		for (int i = 0; i < makoStatus.Length; i++)
		{
			makoStatus[i].SetActive(false);
		}
		for (int i = 0; i < baseStatus.Length; i++)
		{
			baseStatus[i].SetActive(true);
		}
	}

	public void showSpecialStatus()
	{
		for (int i = 0; i < baseStatus.Length; i++)
		{
			baseStatus[i].SetActive(false);
		}
		for (int i = 0; i < antiEnemyStatus.Length; i++)
		{
			antiEnemyStatus[i].SetActive(false);
		}
		for (int i = 0; i < makoStatus.Length; i++)
		{
			makoStatus[i].SetActive(false);
		}
		for (int i = 0; i < specialStatus.Length; i++)
		{
			specialStatus[i].SetActive(true);
		}
	}

	public void showAntiEnemyStatus()
	{
		for (int i = 0; i < baseStatus.Length; i++)
		{
			baseStatus[i].SetActive(false);
		}
		for (int i = 0; i < specialStatus.Length; i++)
		{
			specialStatus[i].SetActive(false);
		}
		for (int i = 0; i < makoStatus.Length; i++)
		{
			makoStatus[i].SetActive(false);
		}
		for (int i = 0; i < antiEnemyStatus.Length; i++)
		{
			antiEnemyStatus[i].SetActive(true);
		}
	}

	public void showMakoStatus()
	{
		for (int i = 0; i < baseStatus.Length; i++)
		{
			baseStatus[i].SetActive(false);
		}
		for (int i = 0; i < specialStatus.Length; i++)
		{
			specialStatus[i].SetActive(false);
		}
		for (int i = 0; i < antiEnemyStatus.Length; i++)
		{
			antiEnemyStatus[i].SetActive(false);
		}
		for (int i = 0; i < makoStatus.Length; i++)
		{
			makoStatus[i].SetActive(true);
		}
	}

	public void onClick_BaseStatus()
	{
		showBaseStatus();
	}

	public void onClick_SpecialStatus()
	{
		showSpecialStatus();
	}

	public void onClick_AntiEnemyStatus()
	{
		showAntiEnemyStatus();
	}

	public void onClick_MakoStatus()
	{
		showMakoStatus();
	}

	/// <summary>
	/// Only switches the menu; the bike shown there is not passed from this component.
	/// </summary>
	public void onClick_ViewBike()
	{
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_View", true);
	}

	/// <summary>
	/// The dialog text follows the current Protected flag: cancel wording when the bike is already
	/// protected. The request is sent only on Yes, and No is the default selection.
	/// </summary>
	public void onClick_Favorite()
	{
		Logger.info("Click => Custom_Bike_Favorite");
		string caption = string.Empty;
		string message = string.Empty;
		string confirm2 = string.Empty;
		if (BikeData.Protected)
		{
			caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
			message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
			confirm2 = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Yes");
		}
		else
		{
			caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
			message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
			confirm2 = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavorite_Yes");
		}
		UniqueComponent<MessageBox>.Instance.open(caption, message, MessageBox.Kind.YesNo, delegate (MessageBox.Selected selected)
		{
			if (MessageBox.Selected.Yes == selected)
			{
				changeFavoriteBikeRequest();
			}
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", confirm2, "Label_Menu_Cancel", false);
	}

	/// <summary>
	/// Shared by the Yes answer and the Retry path of the failure handler. Results come back
	/// through onChangeFavoriteBike or onChangeFavoriteBikeFailed.
	/// </summary>
	private void changeFavoriteBikeRequest()
	{
		RequestHelper.changeFavoriteBike(this, BikeData);
	}

	/// <summary>
	/// Rebuilds from the globally selected bike rather than BikeData. It drops the add values and
	/// mako id and returns to the base tab. The result message is chosen from the refreshed
	/// Protected flag, so a bike that is now protected gets the favorite-set text.
	/// </summary>
	public void onChangeFavoriteBike(ChangeFavoriteBikeResponse response)
	{
		setData(UniqueComponent<gv>.Instance.CustomSelectedBike, null, EnableButton, IsComposition, IsOverLimit, UI_BikeStatus.DefaultTab.BaseStatus, 0L);
		string caption = string.Empty;
		string message = string.Empty;
		if (BikeData.Protected)
		{
			caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
			message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
		}
		else
		{
			caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
			message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
		}
		UniqueComponent<MessageBox>.Instance.open(caption, message, MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
	}

	/// <summary>
	/// Code 45 shows the bike-not-found message. Any other code goes to the common handler, where
	/// Title returns to the title scene, Retry resends the same request, and other types do nothing
	/// here.
	/// </summary>
	public void onChangeFavoriteBikeFailed(int errorCode)
	{
		Logger.error("===call onChangeFavoriteBikeFailed===");
		switch (errorCode)
		{
		case 45:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		default:
			MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
			{
				if (type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
				else if (type == CommonErrorHelper.Type.Retry)
				{
					changeFavoriteBikeRequest();
				}
			});
			break;
		}
	}

	/// <summary>
	/// Selects which group setData shows first.
	/// </summary>
	public enum DefaultTab
	{
		BaseStatus,
		SpecialStatus,
		AntiEnemyStatus,
		MakoStatus
	}
}
