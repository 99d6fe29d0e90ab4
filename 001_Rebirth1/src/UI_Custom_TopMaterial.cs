/*
 * Drives the material list screen of the custom menu. onEnter registers the sort options with the
 * shared sort/filter window and requests the material list. The reply builds one item per material
 * in the MaterialGrid, resets the category filter, reapplies the owned/all toggle, adds the
 * shortcut widget and fades in. Two grid filters act together: MaterialFilter holds a category
 * chosen in the local filter window, and MaterialAllFilter switches between owned materials and
 * all materials. Sort choices come back from the shared window through onSetSort and
 * onChangeActiveSort.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;

public class UI_Custom_TopMaterial : MenuContents, GetMaterialListListener.IEventListener
{
	[SerializeField]
	private UILabel filter;
	
	[SerializeField]
	private GameObject filterWindow;
	
	[SerializeField]
	private GameObject customShortcutParent;
	
	[SerializeField]
	private Vector3 customShortcutPosition;
	
	[SerializeField]
	private GameObject scrollView;
	
	[SerializeField]
	private GameObject materialParent;
	
	[SerializeField]
	private UILabel sortLabel;
	
	[SerializeField]
	private GameObject sortWindow;
	
	[SerializeField]
	private UILabel allMaterialFilterLabel;
	
	/// <summary>
	/// This is not reset in onEnter, so the owned/all choice carries over between visits while this
	/// object exists. onEnter shows its label, and createMaterialList applies it to the grid.
	/// </summary>
	private bool allMaterialFilter;

	private List<GridBase.SortType> SortList;

	private MaterialGrid Grid;

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		setAllMaterialFilterLabel();
		SortList = new List<GridBase.SortType>
		{
			GridBase.SortType.GetTiming,
			GridBase.SortType.Rarity,
			GridBase.SortType.Name,
			GridBase.SortType.Price,
			GridBase.SortType.Category,
			GridBase.SortType.Count
		};
		Grid = materialParent.GetComponent<MaterialGrid>();
		// createMaterialList later calls setAllMaterialFilter, which replaces this with the value
		// matching allMaterialFilter.
		Grid.MaterialAllFilter = GridBase.MaterialAllFilterType.InPossession;
		// The starting sort is Rarity ascending, kept under the key "HaveMaterial".
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(base.gameObject, "HaveMaterial", GridBase.SortType.Rarity, GridBase.OrderType.Ascending, false);
		RequestHelper.getMaterialList(this);
	}

	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		base.destroyAllChilds(materialParent);
		SortList = null;
		base.onLeave(handler);
	}

	public void onGetMaterialList(List<global::Rebirth1.Model.Item> list)
	{
		Logger.info("===call onGetMaterialList===");
		// createMaterialList returns early if the screen is inactive, but the shortcut widget and
		// the fade-in below still run.
		createMaterialList(list);
		createCommonObject();
		startFadeIn();
	}

	public void onGetMaterialListFailed()
	{
		Logger.error("===call onGetMaterialListFailed===");
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	private void createMaterialList(List<global::Rebirth1.Model.Item> list)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(materialParent);
		list.Sort(Grid.customSort);
		for (int i = 0; i < list.Count; i++)
		{
			UI_SelectMaterialItem.create(materialParent, base.gameObject, list[i], i, true);
		}
		UnityLibs.NGUIUtils.resetScroll(scrollView, materialParent);
		// Every list load resets the category filter to All, which also hides the filter window
		// and updates the filter label.
		onChangeActiveFilter(GridBase.MaterialFilterType.All);
		// This reapplies the owned/all toggle carried over in allMaterialFilter.
		setAllMaterialFilter();
		Grid.Reposition();
	}

	private void createCommonObject()
	{
		destroyAllChilds(customShortcutParent);
		UI_CustomShortcut.create(customShortcutParent, customShortcutPosition);
	}

	public void onClick_AllMaterialFilter()
	{
		Logger.info("Click => Custom_Material_AllMaterialFilter");
		allMaterialFilter = !allMaterialFilter;
		setAllMaterialFilter();
		setAllMaterialFilterLabel();
	}

	private void setAllMaterialFilter()
	{
		MaterialGrid component = materialParent.GetComponent<MaterialGrid>();
		if (allMaterialFilter)
		{
			component.MaterialAllFilter = GridBase.MaterialAllFilterType.All;
		}
		else
		{
			component.MaterialAllFilter = GridBase.MaterialAllFilterType.InPossession;
		}
		component.Reposition();
	}

	private void setAllMaterialFilterLabel()
	{
		allMaterialFilterLabel.text = Localization.Get(allMaterialFilter ? "Label_Menu_Custom_TopMaterial_AllMaterialFilter_On" : "Label_Menu_Custom_TopMaterial_AllMaterialFilter_Off");
	}

	public void onClick_MultiSell()
	{
		Logger.info("Click => Custom_Material_MultiSell");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_SellList", true);
	}

	public void onClick_Filter()
	{
		Logger.info("Click => Custom_Material_Filter");
		filterWindow.gameObject.SetActive(true);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(filterWindow);
	}

	public void onChangeActiveFilter(GridBase.MaterialFilterType filterType)
	{
		filterWindow.gameObject.SetActive(false);
		filter.text = UI_FilterItem.getLabel(filterType);
		MaterialGrid component = materialParent.GetComponent<MaterialGrid>();
		component.MaterialFilter = filterType;
		component.Reposition();
	}

	public void onClick_Back()
	{
		// Back closes an open filter window first; only a press with the window closed leaves the
		// screen.
		if (!filterWindow.gameObject.activeSelf)
		{
			UniqueComponent<MenuController>.Instance.back();
		}
		else
		{
			filterWindow.gameObject.SetActive(false);
		}
	}

	public void onClick_Sort()
	{
		Logger.info("Click => Custom_Material_Sort");
		// This screen passes no filter entries and SortType.None.
		UniqueComponent<UI_SortFilterWindow>.Instance.open(base.gameObject, "Label_SortFilterWindow_Title_Material", SortList, null, GridBase.SortType.None);
		MenuController uniqueComponent = UniqueComponent<MenuController>.Instance;
		uniqueComponent.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		Logger.info("===call onChangeActiveSort===");
		onSetSort(sortInfo);
		Grid.Reposition();
	}

	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		// Only the label and sort data are stored. No favourite or filter flags are read, and the
		// grid is re-laid out only when onChangeActiveSort calls this.
		Grid.SortInfoData = sortInfo;
	}
}
