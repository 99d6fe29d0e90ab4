/*
 * Lists the bikes that can be created and routes the chosen one to the create screen. On entry it
 * resets the sort options and filter, sets up the shared sort/filter window and builds the fever
 * gauge. It then requests the unlock bike list, whose reply is sorted with the grid's comparer and
 * turned into bike items. The items call back into this screen by method name. The filter button
 * and the sort window both set the UnlockBikeGrid's BikeFilter or SortInfoData before it
 * repositions. Selecting a bike writes gv.UnlockSelectBike, which the create screen reads on
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;
using Rebirth1.Sys;

/// <summary>
/// バイク作成リスト画面.
/// </summary>
public class UI_Custom_Bike_CreateList : MenuContents, GetUnlockBikeListListener.IEventListener
{
	/// <summary>
	/// ソートラベル.
	/// </summary>
	[SerializeField]
	private UILabel sort;

	/// <summary>
	/// ソートのウィンドウ.
	/// </summary>
	[SerializeField]
	private GameObject sortWindow;

	/// <summary>
	/// ソートのラベル.
	/// </summary>
	[SerializeField]
	private GameObject sortLabel;

	/// <summary>
	/// 作成可能のみにするフィルターのラベル.
	/// </summary>
	[SerializeField]
	private GameObject filterLabel;

	/// <summary>
	/// スクロールビュー.
	/// </summary>
	[SerializeField]
	private GameObject scrollView;

	/// <summary>
	/// バイクの情報のウィンドウの親.
	/// </summary>
	[SerializeField]
	private GameObject bikeParent;

	/// <summary>
	/// 共通ゲージの親.
	/// </summary>
	[SerializeField]
	private GameObject feverParent;

	/// <summary>
	/// 共通ゲージの座標.
	/// </summary>
	[SerializeField]
	private Vector3 feverPosition;

	/// <summary>
	/// ソートの一覧.
	/// </summary>
	private List<GridBase.SortType> SortList;

	/// <summary>
	/// フィルターの一覧.
	/// </summary>
	private string[] FilterList;

	/// <summary>
	/// 作成可能バイク一覧.
	/// </summary>
	private UnlockBikeGrid Grid;

	/// <summary>
	/// 作成可能バイクのフィルター.
	/// </summary>
	private bool IsFilter { get; set; }

	/// <summary>
	/// OnEnter the specified handler.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		// デフォルトのソート. 別の処理で変更されているかもしれないので、ここで設定
		SortList = new List<GridBase.SortType>() {
				GridBase.SortType.Sort,
				GridBase.SortType.Rarity,
				GridBase.SortType.Dummy,
				GridBase.SortType.Dummy,
				GridBase.SortType.HitPoint,
				GridBase.SortType.Handling,
				GridBase.SortType.Acceleration,
				GridBase.SortType.Dummy,
				GridBase.SortType.MaxLevel,
				GridBase.SortType.Dummy,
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
				GridBase.SortType.DefenceElementNone,
		};

		// The single entry is filter index 0, which onSetSort reads back through IsFilterOn[0].
		FilterList = new string[] {
			"Label_SortFilterWindow_FilterCreate"
		};

		// onSetSort and onChangeActiveSort rely on this cached component; onClick_Filter looks the
		// same component up again.
		Grid = bikeParent.GetComponent<UnlockBikeGrid>();

		// The window starts at Rarity, ascending, under the "CreateBike" setting.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(
			gameObject,
			"CreateBike",
			GridBase.SortType.Rarity,
			GridBase.OrderType.Ascending);

		// Feverゲージ、ローディング
		createCommonObject();

		// 表示するデータの取得
		RequestHelper.getUnlockBikeList(this);

		// 作成可能のみにするフィルターの初期化
		IsFilter = false;
		// The label and IsFilter are reset together so the screen always opens with the filter
		// off.
		NGUIUtils.setText(filterLabel, Localization.Get("Label_Menu_Custom_BikeCreateList_Filter_Off"));
	}

	/// <summary>
	/// Raises the leave event.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onLeave(CompleteEventHandler handler)
	{
		// Nulling SortList means it is rebuilt on the next entry, not reused.
		destroyAllChilds(bikeParent);
		destroyAllChilds(feverParent);
		SortList = null;

		base.onLeave(handler);
	}

	/// <summary>
	/// Fever表示.
	/// </summary>
	private void createCommonObject()
	{
		destroyAllChilds(feverParent);
		// Unlike the create screen, no callback object is passed to the gauge here.
		UI_Fever.create(feverParent, feverPosition, null);
	}

	/// <summary>
	/// 作成可能のバイクリストのレスポンス.
	/// </summary>
	/// <param name="list">List.</param>
	public void onGetUnlockBikeList(List<Rebirth1.Model.UnlockBike> list)
	{
        Logger.info("===call onGetUnlockBikeList===");

		// A reply that arrives after this screen was deactivated is dropped, and no fade-in
		// starts.
		if (!gameObject.activeSelf)
		{
			return;
		}

		// 表示を削除
		destroyAllChilds(bikeParent);

		// ソート
		list.Sort(Grid.customSort);

		// Items call back by method-name strings, so renaming onCreate_Item or
		// onClick_SelectUnlockBike breaks them silently.
		for (int i = 0; i < list.Count; i++)
		{
			UI_BikeItem bikeItem = UI_BikeItem.create(
				bikeParent,
				gameObject,
				list[i],
				"onCreate_Item",
				"onClick_SelectUnlockBike",
				UI_BikeItem.DispType.HitPoint,
				true);
			// Each item shows the stat of the current sort's first key.
			bikeItem.setDispType(Grid.SortInfoData.Type1);
		}

		// The scroll view is reset after the items are built so the new list starts at the top.
		NGUIUtils.resetScroll(scrollView, bikeParent);
        
        // The fade-in starts only after the list is built.
        startFadeIn();
	}

	/// <summary>
	/// UnlockBikeItem生成.
	/// </summary>
	/// <param name="item">Item.</param>
	public void onCreate_Item(UI_BikeItem item)
    {
        // The grid decides from the item's unlock data whether the item is enabled under the
        // current filter.
        Grid.setEnableFilter(item.UnlockBikeData, item);
	}

	/// <summary>
	/// 作成可能のバイクリストを取得でエラー.
	/// </summary>
	public void onGetUnlockBikeListFailed()
	{
        Logger.error("===onGetUnlockBikeListFailed===");

		// 共通エラー
		MenuHelper.processCommonError(218, delegate (CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title)
			{
                MenuHelper.changeSceneTitle();
			}
		});
	}

	/// <summary>
	/// 作成可能のフィルターを押した時.
	/// </summary>
	public void onClick_Filter()
	{
		Logger.info("Click => Custom_CreateBike_Filter");

        // 作成可能のフィルター
        IsFilter = !IsFilter;

		// This is the same component as Grid, fetched again here.
		UnlockBikeGrid grid = bikeParent.GetComponent<UnlockBikeGrid>();
		
		if (IsFilter)
		{
			grid.BikeFilter = GridBase.BikeFilterType.IsCreate;
		}
		else
		{
			grid.BikeFilter = GridBase.BikeFilterType.All;
		}

		string dispMessage = string.Empty;
		if (IsFilter)
		{
			dispMessage = Localization.Get("Label_Menu_Custom_BikeCreateList_Filter_On");
		}
		else
		{
			dispMessage = Localization.Get("Label_Menu_Custom_BikeCreateList_Filter_Off");
		}
		NGUIUtils.setText(filterLabel, dispMessage);
        // Repositioning applies the new filter to the items already shown.
        grid.Reposition();
	}

	/// <summary>
	/// ソートを押した時.
	/// </summary>
	public void onClick_Sort()
	{
		Logger.info("Click => Custom_CreateBike_Sort");

		// The window receives this screen's sort and filter lists, then is made the active window.
		UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, "Label_SortFilterWindow_Title_CreateBike", SortList, FilterList, GridBase.SortType.Defence);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	/// <summary>
	/// ソート切り替え.
	/// </summary>
	/// <param name="sortInfo">Sort info.</param>
	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		// onSetSort does not reposition, so this adds the step needed to re-lay out the items.
		onSetSort(sortInfo);

		Grid.Reposition();
	}

	/// <summary>
	/// ソート変更.
	/// </summary>
	/// <param name="sortInfo">Sort info.</param>
	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		NGUIUtils.setText(sortLabel, UI_FilterItem.getLabel(sortInfo.Type1));
		Grid.SortInfoData = sortInfo;

		// The filter comes from the window's first checkbox. This overrides what onClick_Filter
		// set, without updating its label or IsFilter.
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0])
		{
			// 作成可能のみ
			Grid.BikeFilter = GridBase.BikeFilterType.IsCreate;
		}
		else
		{
			// 全て表示
			Grid.BikeFilter = GridBase.BikeFilterType.All;
		}

		// ソートによって表示変更
		UI_BikeItem[] bikeItem = bikeParent.transform.GetComponentsInChildren<UI_BikeItem>();
		// The existing items switch their shown stat to match the new first sort key.
		foreach (var item in bikeItem)
		{
			item.setDispType(sortInfo.Type1);
		}
	}

	/// <summary>
	/// 戻るボタンを押した時.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");

		// カスタム画面に戻る
		UniqueComponent<MenuController>.Instance.back();
	}

	/// <summary>
	/// 選択したバイクを押した時.
	/// </summary>
	/// <param name="unlockBike">Unlock bike.</param>
	public void onClick_SelectUnlockBike(UnlockBike unlockBike)
	{
		Logger.info("Click => onClick_SelectUnlockBike");

		// 選択したバイク
		UniqueComponent<gv>.Instance.UnlockSelectBike = unlockBike;

		// バイク作成画面に進む
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Create", true);
	}
}
