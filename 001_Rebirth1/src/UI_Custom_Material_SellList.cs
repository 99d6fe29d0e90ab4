/*
 * Material-selling screen. On entering it resets the running total and requests the player's
 * material list. The response is sorted with the grid's comparer and turned into one item per
 * material the player still holds. Items registered through onCreate_Item collect in MaterialList,
 * and plus/minus clicks move TotalSellPrice up or down. Execute asks for confirmation, packs every
 * item with a nonzero sell count into SellMaterial and sends it. On success the menu stack returns
 * to the material top screen; a retry resends the same SellMaterial list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;

/// <summary>
/// カスタマイズ素材売却画面
/// </summary>
public partial class UI_Custom_Material_SellList : MenuContents,
	SellMaterialListener.IEventListener,
	GetMaterialListListener.IEventListener
{
	#region Inspacter
	[SerializeField]
	private UILabel filter;
	[SerializeField]
	private UILabel totalSellPrice;
	[SerializeField]
	private GameObject filterWindow;
	[SerializeField]
	private GameObject scrollView;
	[SerializeField]
	private GameObject parent;
	[SerializeField]
	private UILabel sortLabel;
	[SerializeField]
	private GameObject sortWindow;
	[SerializeField]
	private UIButton executeButton;
	#endregion

	#region PrivateProperty
	/// <summary>
	/// Filled only by onCreate_Item. It is recreated empty in onEnter and cleared in onLeave, and
	/// onClick_Execute reads each entry's SetSellCount from it.
	/// </summary>
	private List<UI_MultiSellMaterialItem> MaterialList = null;
	/// <summary>
	/// Holds the sum of every delta passed to updateDisplay since the last onEnter.
	/// </summary>
	private long TotalSellPrice = 0;
	/// <summary>
	/// Built only when the sale is confirmed and kept in a field, so the Retry path in
	/// onSellMaterialFailed can resend exactly the same request.
	/// </summary>
	private List<SellMaterialRequest.SellMaterial> SellMaterial = null;

	// ソート用
	private List<GridBase.SortType> SortList;
	/// <summary>
	/// Cached in onEnter from the same parent object that onChangeActiveFilter reads its
	/// MaterialGrid from.
	/// </summary>
	private MaterialGrid Grid = null;
	#endregion

	private void Awake ()
	{
		UI_ButtonLabelColor.setActive (executeButton, true, true);
	}

	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);

		// Routes the shared header's back button to onClick_Back while this screen is active.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);

		// This order is the list of sort choices handed to the sort window in onClick_Sort.
		SortList = new List<GridBase.SortType> () {
			GridBase.SortType.GetTiming,
			GridBase.SortType.Rarity,
			GridBase.SortType.Name,
			GridBase.SortType.Price,
			GridBase.SortType.Category,
			GridBase.SortType.Count,
		};

		Grid = parent.GetComponent<MaterialGrid> ();
		// Starts the shared sort window at rarity ascending for this screen's "HaveMaterial" key.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting (this.gameObject, "HaveMaterial", GridBase.SortType.Rarity, GridBase.OrderType.Ascending, false);
		
		// Zeroing first and then adding 0 refreshes the price label and disables the execute
		// button before any item exists.
		TotalSellPrice = 0;
		updateDisplay (0);
		// Created before the request so onCreate_Item has a list to add to.
		MaterialList = new List<UI_MultiSellMaterialItem> ();
		RequestHelper.getMaterialList (this);
	}

	public override void onLeave (CompleteEventHandler handler)
	{
		base.destroyAllChilds (parent);
		MaterialList.Clear ();
		SortList = null;

		base.onLeave (handler);
	}

	/// <summary>
	///  素材所持情報取得通信完了イベント
	/// </summary>
	public void onGetMaterialList (List<Item> list)
	{
		Logger.info ("===call onGetMaterialList===");
		createMaterialList (list);
		startFadeIn ();
	}
	public void onGetMaterialListFailed ()
	{
		Logger.error ("===call onGetMaterialListFailed===");
		// The failure callback carries no server code, so a fixed code is passed. Only the Title
		// choice is acted on.
		MenuHelper.processCommonError (218, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle ();
			}
		});
	}

	/// <summary>
	///  素材リストを生成する.
	/// </summary>
	private void createMaterialList (List<Item> list)
	{
		// The response may arrive after the screen was deactivated; in that case no items are
		// built.
		if (!this.gameObject.activeSelf) {
			return;
		}

		base.destroyAllChilds (parent);

		// Sorts the caller's list in place so items are created in the grid's current sort order.
		list.Sort (this.Grid.customSort);
		for (int i = 0; i < list.Count; ++i) {
			// Materials with a count of 0 get no item. The index passed on is still the position
			// in the full sorted list, so indices can skip values.
			if (list [i].Count == 0) {
				continue;
			}

			UI_MultiSellMaterialItem item = UI_MultiSellMaterialItem.create (parent, this.gameObject, list [i], i, true);
		}

		NGUIUtils.resetScroll (scrollView, parent);

		// Every rebuild resets the filter to All, which also closes the filter window and
		// repositions the grid.
		onChangeActiveFilter (GridBase.MaterialFilterType.All);
	}

	public void onCreate_Item (UI_MultiSellMaterialItem item)
	{
		MaterialList.Add (item);
	}

	public void onClick_Filter ()
	{
		Logger.info ("Click => Custom_Bike_Filter");

		// フィルターウィンドウを開く
		filterWindow.gameObject.SetActive (true);
		UniqueComponent<MenuController>.Instance.SetActiveWindow (filterWindow);
	}

	public void onChangeActiveFilter (GridBase.MaterialFilterType filterType)
	{
		// フィルターウィンドウを閉じる
		filterWindow.gameObject.SetActive (false);

		// 表示対象の素材が変化した場合
		filter.text = UI_FilterItem.getLabel (filterType);
		MaterialGrid grid = parent.GetComponent<MaterialGrid> ();
		grid.MaterialFilter = filterType;
		grid.Reposition ();
	}

	/// <summary>
	/// Adds the change to the running total and shows it; selling needs a total above zero.
	/// </summary>
	private void updateDisplay (long addValue)
	{
		// Worked example: from 0, adding 300 gives 300 and enables the button; adding -300 then
		// gives 0 and disables it again.
		TotalSellPrice += addValue;
		totalSellPrice.text = MenuHelper.getGilString (TotalSellPrice);
		executeButton.isEnabled = TotalSellPrice > 0;
	}

	/// <summary>
	/// addValue is a signed change, positive for a plus click and negative for a minus click, so
	/// the total tracks the current selection.
	/// </summary>
	public void onClick_ItemPlusMinus (long addValue)
	{
		updateDisplay (addValue);
	}

	public void onClick_Execute ()
	{
		Logger.info ("Click => Custom_Material_SellList_Execute");

		// Guards against a click that arrives while nothing is selected, even though the button is
		// disabled at 0.
		if (TotalSellPrice == 0) {
			return;
		}
		// The already formatted price label is inserted into the confirmation message, so the
		// dialog shows the same figure as the screen.
		UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_Menu_Custom_Material_Sell_Check"),
			string.Format(Localization.Get("Message_Menu_Custom_Material_Sell_Check"), totalSellPrice.text),
			MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected) {
				if (selected == MessageBox.Selected.Yes) {
					// Rebuilt on each confirmation. Items set to 0 are skipped, so with counts 2,
					// 0 and 1 the request holds two entries.
					SellMaterial = new List<SellMaterialRequest.SellMaterial>();
					foreach (UI_MultiSellMaterialItem item in MaterialList) {
						if (item.SetSellCount == 0) {
							continue;
						}

						SellMaterial.Add(SellMaterialRequest.SellMaterial.create(item.MaterialData, item.SetSellCount));

					}
					sellMaterial();
				}
			},
			MessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Confirm_Menu_Custom_Material_Sell_Yes",
			"Label_Menu_Cancel",
			false);
	}

	private void sellMaterial ()
	{
		RequestHelper.sellMaterial (this, SellMaterial);
	}

	// 素材売却完了通知
	public void onSellMaterial (SellMaterialResponse response)
	{
		Logger.info ("===call onSellMaterial===");
		// Pops the stack down to the material top menu first, then selects it without pushing a
		// new entry.
		UniqueComponent<MenuController>.Instance.popMenuStack ("Menu_Custom_TopMaterial");
		UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopMaterial", false);
	}

	public void onSellMaterialFailed (int errorCode)
	{
		Logger.info ("===call onSellMaterialFailed===");

		switch (errorCode) {
		// This code shows a localized "material does not exist" message and leaves the player on
		// this screen, with no retry.
		case 183:
			UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Sell_Material_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
			
		default:
			MenuHelper.processCommonError (errorCode, delegate(CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title) {
					MenuHelper.changeSceneTitle ();
				} else if (type == CommonErrorHelper.Type.Retry) {
					// Retry resends the SellMaterial list built at confirmation; it does not
					// rebuild it from the items.
					sellMaterial ();
				}
			});
			break;
		}
	}

	public void onClick_Back ()
	{
		UniqueComponent<MenuController>.Instance.back ();
	}

	// ソートボタンが押された
	public void onClick_Sort ()
	{
		Logger.info ("Click => Custom_Material_Sort");
		// Materials offer no filter toggles, so the filter list is null.
		UniqueComponent<UI_SortFilterWindow>.Instance.open (this.gameObject, "Label_SortFilterWindow_Title_Material", SortList, null, GridBase.SortType.None);
		UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	// ソート情報が変化した
	public void onChangeActiveSort (GridBase.SortInfo sortInfo)
	{
		Logger.info ("===call onChangeActiveSort===");
		// onSetSort only stores the sort info; the Reposition call is what actually reorders the
		// visible items.
		onSetSort (sortInfo);
		Grid.Reposition ();
	}

	// ソート情報を設定
	public void onSetSort (GridBase.SortInfo sortInfo)
	{
		sortLabel.text = UI_FilterItem.getLabel (sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
	}
}
