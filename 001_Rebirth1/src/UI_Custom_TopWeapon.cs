/*
 * Drives the weapon list screen of the custom menu. onEnter registers the sort options and two
 * filter labels with the shared sort/filter window, then requests the weapon list. The reply
 * builds one UI_WeaponItem per weapon in the WeaponGrid, records which weapon is equipped, adds
 * the fever, shortcut and box widgets, and fades in. While a tutorial runs, the sort and create
 * buttons are disabled, scrolling may be switched off, and every item after the first is marked.
 * Sort and filter choices come back through onSetSort, which also changes what each item displays.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;

public class UI_Custom_TopWeapon : MenuContents, GetWeaponListListener.IEventListener
{
	[SerializeField]
	private UILabel sort;
	
	[SerializeField]
	private UILabel weaponBoxCount;
	
	[SerializeField]
	private GameObject sortWindow;
	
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
	private GameObject scrollView;
	
	[SerializeField]
	private GameObject weaponParent;
	
	[SerializeField]
	private UILabel filterLabel;
	
	[SerializeField]
	private UILabel sortLabel;
	
	[SerializeField]
	private UIButton sortButton;
	
	[SerializeField]
	private UIButton createButton;
	
	private bool validFilter;

	private List<GridBase.SortType> SortList;

	private string[] FilterList;

	private WeaponGrid Grid;

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(sortButton, true);
		UI_ButtonLabelColor.setActive(createButton, true);
	}

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		// The window receives this list in order, with Dummy entries at positions 3, 10 and 11.
		SortList = new List<GridBase.SortType>
		{
			GridBase.SortType.GetTiming,
			GridBase.SortType.Sort,
			GridBase.SortType.Rarity,
			GridBase.SortType.Dummy,
			GridBase.SortType.NowMateriaSlot,
			GridBase.SortType.MaxMateriaSlot,
			GridBase.SortType.AttackingSpeed,
			GridBase.SortType.AttackingCount,
			GridBase.SortType.Level,
			GridBase.SortType.MaxLevel,
			GridBase.SortType.Dummy,
			GridBase.SortType.Dummy,
			GridBase.SortType.TotalAttackPower,
			GridBase.SortType.AttackElementPhysical,
			GridBase.SortType.AttackElementFire,
			GridBase.SortType.AttackElementThunder,
			GridBase.SortType.AttackElementFreeze,
			GridBase.SortType.AttackElementWater,
			GridBase.SortType.AttackElementAir,
			GridBase.SortType.AttackElementEarth,
			GridBase.SortType.AttackElementGravity,
			GridBase.SortType.AttackElementPoison,
			GridBase.SortType.AttackElementHoly,
			GridBase.SortType.AttackElementNone
		};
		// onSetSort reads slot 0 as favourite priority and slot 1 as the strengthen filter.
		FilterList = new string[2];
		FilterList[0] = "Label_SortFilterWindow_FilterFavorite";
		FilterList[1] = "Label_SortFilterWindow_FilterStrengthen";
		Grid = weaponParent.GetComponent<WeaponGrid>();
		// This is true when either the weapon-strengthen or the equip-materia tutorial flag is
		// set, and it is passed as the window's last setting argument.
		bool isTutorial = UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomWeaponStrengthen || UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria;
		UI_SortFilterWindow uniqueComponent = UniqueComponent<UI_SortFilterWindow>.Instance;
		bool cancelButtonIsNeeded = isTutorial;
		uniqueComponent.initializeSetting(base.gameObject, "HaveWeapon", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending, cancelButtonIsNeeded);
		RequestHelper.getWeaponList(this);
	}

	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		base.destroyAllChilds(weaponParent);
		SortList.Clear();
		SortList = null;
		base.onLeave(handler);
	}

	public void onGetWeaponList(List<global::Rebirth1.Model.Weapon> list)
	{
		Logger.info("===call onGetWeaponList===");
		createWeaponList(list);
		createCommonObject();
		// These buttons use UI_Tutorial's isPlayingTutorial, not the two gv flags checked in
		// onEnter and createWeaponList.
		sortButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		createButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		startFadeIn();
	}

	public void onGetWeaponListFailed()
	{
		Logger.error("===call onGetWeaponListFailed===");
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	private void createWeaponList(List<global::Rebirth1.Model.Weapon> list)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		destroyAllChilds(weaponParent);
		list.Sort(Grid.customSort);
		for (int i = 0; i < list.Count; i++)
		{
			// The strings match the names of onCreate_Item and onClick_WeaponItem below, so keep
			// them in step if either method is renamed.
			UI_WeaponItem weaponItem = UI_WeaponItem.create(weaponParent, base.gameObject, list[i], "onCreate_Item", "onClick_WeaponItem", UI_WeaponItem.DispType.TotalAttackPower, true);
			// Each item is created with the TotalAttackPower display, then switched at once to the
			// display for the grid's current first sort key.
			weaponItem.setDispType(Grid.SortInfoData.Type1);
			// The equipped weapon is found by id on every list load. If no id matches, gv keeps
			// its earlier value.
			if (list[i].Id == UniqueComponent<gv>.Instance.My.EquipWeaponId)
			{
				UniqueComponent<gv>.Instance.CurrentEquipWeapon = list[i];
			}
			// During a tutorial only the item at index 0, the first after sorting, stays unmarked.
			// For a list of 3, items 1 and 2 get IsTutorialFilter.
			if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial() && i >= 1)
			{
				weaponItem.IsTutorialFilter = true;
			}
		}
		UnityLibs.NGUIUtils.resetScroll(scrollView, weaponParent);
		// Scrolling is off while either tutorial flag from onEnter is set.
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomWeaponStrengthen && !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria;
	}

	public void onCreate_Item(UI_WeaponItem item)
	{
		Grid.setEnableFilter(item.WeaponData, item);
	}

	public void onClick_Filter()
	{
		Logger.info("Click => Custom_Weapon_Filter");
		// onSetSort sets WeaponFilter from the window without updating this field or filterLabel,
		// so the next press flips from the field's value.
		validFilter = !validFilter;
		WeaponGrid component = weaponParent.GetComponent<WeaponGrid>();
		if (validFilter)
		{
			component.WeaponFilter = GridBase.WeaponFilterType.EnableStrengthen;
		}
		else
		{
			component.WeaponFilter = GridBase.WeaponFilterType.None;
		}
		component.Reposition();
		string text = string.Empty;
		if (validFilter)
		{
			text = Localization.Get("Label_Menu_Custom_TopWeapon_Filter_On");
		}
		else
		{
			text = Localization.Get("Label_Menu_Custom_TopWeapon_Filter_Off");
		}
		filterLabel.text = text;
	}

	public void onClick_CreateWeapon()
	{
		Logger.info("Click => Custom_Weapon_CreateWeapon");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_CreateList", true);
	}

	public void onClick_Sort()
	{
		Logger.info("Click => Custom_Weapon_Sort");
		UniqueComponent<UI_SortFilterWindow>.Instance.open(base.gameObject, "Label_SortFilterWindow_Title_Weapon", SortList, FilterList, GridBase.SortType.AttackPower);
		MenuController uniqueComponent = UniqueComponent<MenuController>.Instance;
		uniqueComponent.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	public void onClick_WeaponItem(Rebirth1.Model.Weapon SelectedWeapon)
	{
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = SelectedWeapon;
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount();
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Selected", true);
	}

	private void createCommonObject()
	{
		destroyAllChilds(feverParent);
		UI_Fever.create(feverParent, feverPosition, null);
		destroyAllChilds(customShortcutParent);
		UI_CustomShortcut.create(customShortcutParent, customShortcutPosition);
		destroyAllChilds(customBoxParent);
		UI_CustomBox.create(customBoxParent, customBoxPosition, UI_CustomBox.CustomType.Weapon);
	}

	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		onSetSort(sortInfo);
		Grid.Reposition();
	}

	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
		// Indices 0 and 1 follow the order of FilterList handed to the window in onClick_Sort.
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1])
		{
			Grid.WeaponFilter = GridBase.WeaponFilterType.EnableStrengthen;
		}
		else
		{
			Grid.WeaponFilter = GridBase.WeaponFilterType.None;
		}
		// Items already shown switch to the new sort's display, and items built later get it in
		// createWeaponList.
		UI_WeaponItem[] componentsInChildren = weaponParent.transform.GetComponentsInChildren<UI_WeaponItem>();
		foreach (UI_WeaponItem weaponItem in componentsInChildren)
		{
			weaponItem.setDispType(sortInfo.Type1);
		}
	}

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		// Back closes the sort window if it is showing; otherwise it leaves the screen.
		if (!UniqueComponent<UI_SortFilterWindow>.Instance.gameObject.activeSelf)
		{
			UniqueComponent<MenuController>.Instance.back();
		}
		else
		{
			UniqueComponent<UI_SortFilterWindow>.Instance.gameObject.SetActive(false);
		}
	}
}
