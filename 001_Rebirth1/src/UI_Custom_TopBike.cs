/*
 * Bike-customization top screen. On entry it sets up the sort choices and two filter toggles,
 * initializes the shared sort window at acquisition order ascending, rebuilds the fever, shortcut
 * and box widgets, and requests the bike list. The response is sorted and turned into bike items.
 * The equipped bike is recorded in gv, and while a tutorial runs the list, sort and create
 * controls are restricted. The filter button toggles a strengthen-only view on the grid. The sort
 * window's callback sets the grid's sort, favorite priority and filter. Choosing a bike stores it
 * in gv, advances the tutorial and opens the selected-bike screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;

/// <summary>
/// バイクカスタマイズ画面
/// </summary>
public class UI_Custom_TopBike : MenuContents, GetBikeListListener.IEventListener
{
	#region Inspector
	[SerializeField]
	private UILabel sort;
	[SerializeField]
	private UILabel filterButtonLabel;
	[SerializeField]
	private GameObject sortWindow;
	[SerializeField]
	private GameObject scrollView;
	[SerializeField]
	private GameObject bikeParent;
	[SerializeField]
	private GameObject feverParent;
	[SerializeField]
	private Vector3 feverPosition;
	[SerializeField]
	private GameObject customShortcutParent;
	[SerializeField]
	private Vector3 customShortcutPosition;
	[SerializeField]
	private GameObject customBoxParent;
	[SerializeField]
	private Vector3 customBoxPosition;
	[SerializeField]
	private UIButton sortButton;
	[SerializeField]
	private UIButton createButton;
	#endregion

	#region PrivateProperty

	/// <summary>
	/// Rebuilt on every onEnter and set to null in onLeave.
	/// </summary>
	private List<GridBase.SortType> SortList;
	/// <summary>
	/// Indices match the sort window's IsFilterOn flags read in onSetSort: 0 is favorite priority
	/// and 1 is strengthen-only.
	/// </summary>
	private string[] FilterList;
	private BikeGrid Grid = null;
	/// <summary>
	/// Tracks only the filter button's toggle state; onSetSort can change the grid filter without
	/// updating it.
	/// </summary>
	private bool StrengthenFilter { get; set; }

	#endregion

	private void Awake(){
		UI_ButtonLabelColor.setActive(sortButton,true,true);
		UI_ButtonLabelColor.setActive(createButton,true,true);
	}

	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);

		// The sequence, Dummy entries included, is passed unchanged to the sort window in
		// onClick_Sort.
		SortList = new List<GridBase.SortType> () {
			GridBase.SortType.GetTiming,
			GridBase.SortType.Sort,
			GridBase.SortType.Rarity,
			GridBase.SortType.Dummy,
			GridBase.SortType.HitPoint,
			GridBase.SortType.Handling,
			GridBase.SortType.Acceleration,
			GridBase.SortType.Dummy,
			GridBase.SortType.Level,
			GridBase.SortType.MaxLevel,
			GridBase.SortType.Dummy,
			GridBase.SortType.Dummy,
			GridBase.SortType.DefenceElementPhysical,
			GridBase.SortType.DefenceElementFire,
			GridBase.SortType.DefenceElementThunder,
			GridBase.SortType.DefenceElementFreeze,
			GridBase.SortType.DefenceElementWater,
			GridBase.SortType.DefenceElementAir,
			GridBase.SortType.DefenceElementEarth,
			GridBase.SortType.DefenceElementGravity,
			GridBase.SortType.DefenceElementPoison,
			GridBase.SortType.DefenceElementHoly,
			GridBase.SortType.DefenceElementNone
		};

		FilterList = new string[2];
		FilterList[0] = "Label_SortFilterWindow_FilterFavorite";
		FilterList[1] = "Label_SortFilterWindow_FilterStrengthen";


		Grid = bikeParent.GetComponent<BikeGrid> ();
		// The tutorial flag decides whether the sort window shows the strengthen button.
		bool showStrengthenButton = UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomBikeStrengthen;
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(this.gameObject, "HaveBike", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending, showStrengthenButton);

		// The common widgets are built before the request, so they exist while the bike list
		// loads.
		createCommonObject ();
		RequestHelper.getBikeList (this);

		StrengthenFilter = false;
		// Each entry restarts with the toggle off and its label showing the off text.
		filterButtonLabel.text = Localization.Get("Label_Menu_Custom_TopBike_Filter_Off");

	}

	public override void onLeave (CompleteEventHandler handler)
	{
		base.destroyAllChilds (bikeParent);
		SortList = null;

		base.onLeave (handler);
	}

	private void createCommonObject ()
	{
		// Each parent is cleared before its widget is created, so re-entering the screen does not
		// stack duplicates.
		base.destroyAllChilds (feverParent);
		UI_Fever.create (feverParent, feverPosition, null);

		base.destroyAllChilds (customShortcutParent);
		UI_CustomShortcut.create(customShortcutParent, customShortcutPosition);

		base.destroyAllChilds (customBoxParent);
		UI_CustomBox.create (customBoxParent, customBoxPosition, UI_CustomBox.CustomType.Bike);
	}

	public void onGetBikeList (List<Bike> list)
	{
		Logger.info ("===call onGetBikeList===");
		// Skips building when the response arrives after the screen was deactivated.
		if (!this.gameObject.activeSelf) {
			return;
		}

		base.destroyAllChilds (bikeParent);

		// Sorts the received list in place with the grid's current comparer.
		list.Sort(this.Grid.customSort);
		for (int i = 0; i < list.Count; ++i) {

			// Callback method names are passed as strings, so these strings must stay equal to
			// onCreate_Item and onClick_BikeItem below.
			UI_BikeItem item = UI_BikeItem.create(bikeParent, this.gameObject, list[i], "onCreate_Item", "onClick_BikeItem", UI_BikeItem.DispType.HitPoint, true, null);
			// Each item's shown stat follows the first sort key.
			item.setDispType(Grid.SortInfoData.Type1);
			// Records the bike whose id matches the player's equipped id as the current equipped
			// bike in gv.
			if (list [i].Id == UniqueComponent<gv>.Instance.My.EquipBikeId) {
				UniqueComponent<gv>.Instance.CurrentEquipBike = list [i];
			}
			// 強化以外禁止状態ならタグを付ける
			if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial() && i >= 1)
			{
				// During a tutorial, every bike except index 0 of the sorted list is tagged,
				// leaving only the first one untagged.
				item.IsTutorialFilter = true;
			}
		}

		NGUIUtils.resetScroll (scrollView, bikeParent);

		// チュートリアル中は一覧のスクロールを禁止にする
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomBikeStrengthen;

		// チュートリアル中は他画面のボタンを無効にする。
		sortButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		createButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();

		startFadeIn ();
	}

	public void onCreate_Item(UI_BikeItem item)
	{
		// Lets the grid apply its filter to each item as it is created.
		Grid.setEnableFilter (item.BikeData, item);
	}

	public void onGetBikeListFailed ()
	{
		Logger.info ("===call onGetBikeListFailed===");
		// The failure callback carries no code, so a fixed one is passed; only Title is handled.
		MenuHelper.processCommonError (218, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle ();
			}
		});
	}

	/// <summary>
	/// Only logs the click.
	/// </summary>
	public void onClick_ExtendBikeBox ()
	{
		Logger.info ("Click => Custom_Weapon_ExtendBikeBox");
	}

	//フィルターボタンを押した場合
	public void onClick_Filter ()
	{
		Logger.info ("Click => Custom_Bike_Filter");

		// 強化可能フィルターを切り替える
		StrengthenFilter = !StrengthenFilter;

		// 表示対象のバイクが変化した場合
		BikeGrid grid = bikeParent.GetComponent<BikeGrid> ();
		// Sets the grid filter and the button label together, then repositions so the change shows
		// at once.
		if (StrengthenFilter) {
			grid.BikeFilter = GridBase.BikeFilterType.IsStrengthen;
			filterButtonLabel.text = Localization.Get("Label_Menu_Custom_TopBike_Filter_On");
		} else {
			grid.BikeFilter = GridBase.BikeFilterType.All;
			filterButtonLabel.text = Localization.Get("Label_Menu_Custom_TopBike_Filter_Off");
		}
		grid.Reposition ();
	}

	public void onClick_CreateBike ()
	{
		Logger.info ("Click => Custom_Bike_CreateBike");
		UniqueComponent<MenuController>.Instance.select ("Menu_Custom_Bike_CreateList", true);
	}

	// ソートボタンが押された
	public void onClick_Sort ()
	{
		Logger.info ("Click => Custom_Bike_Sort");
		// Passes both filter toggles along with SortType.Defence.
		UniqueComponent<UI_SortFilterWindow>.Instance.open(this.gameObject, "Label_SortFilterWindow_Title_Bike", SortList, FilterList, GridBase.SortType.Defence);
		UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	// ソート情報が変化した
	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		Logger.info("===call onChangeActiveSort===");
		onSetSort(sortInfo);
		Grid.Reposition();
	}
	
	// ソート情報を設定
	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		sort.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Grid.SortInfoData = sortInfo;

		// お気に入りを優先するかどうか
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		// 強化可能なバイク表示のみ
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1]) {
			Grid.BikeFilter = GridBase.BikeFilterType.IsStrengthen;
		} else {
			Grid.BikeFilter = GridBase.BikeFilterType.All;
		}

		// Items get their display type at creation, so existing items are updated here to match
		// the new first sort key.
		foreach(UI_BikeItem item in bikeParent.transform.GetComponentsInChildren<UI_BikeItem>())
		{
			item.setDispType(sortInfo.Type1);
		}
	}

	public void onClick_Back ()
	{
		Logger.info ("Click => Back Button");
		UniqueComponent<MenuController>.Instance.back ();
	}

	public void onClick_BikeItem (Bike SelectedBike)
	{
		UniqueComponent<gv>.Instance.CustomSelectedBike = SelectedBike;
		//バイクを選択したらチュートリアルは進める。
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount (1);
		// Navigation happens after the bike is stored in gv, which carries the selection to the
		// next screen.
		UniqueComponent<MenuController>.Instance.select ("Menu_Custom_Bike_Selected", true);
	}
}
