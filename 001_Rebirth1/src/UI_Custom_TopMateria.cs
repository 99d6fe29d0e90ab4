/*
 * Drives the materia list screen of the custom menu. Entering the screen rebuilds the fever,
 * shortcut and box widgets and registers the sort options with the shared sort/filter window. It
 * then fetches the equipped weapon, and that reply chooses between the normal and the tutorial
 * materia request. Both replies end in onGetMateriaList, which rebuilds the grid items and fades
 * the screen in. Sort changes from the window come back through onChangeActiveSort or onSetSort,
 * which write the sort and filter choices onto the MateriaGrid held in Grid.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;

public class UI_Custom_TopMateria : MenuContents, GetWeaponListener.IEventListener, IGetMateriaListListener, GetTutorialMateriaListener.IEventListener
{
	[SerializeField]
	private UILabel sort;
	
	[SerializeField]
	private UILabel filter;
	
	[SerializeField]
	private GameObject sortWindow;
	
	[SerializeField]
	private GameObject scrollView;
	
	[SerializeField]
	private GameObject materiaParent;
	
	[SerializeField]
	private GameObject feverParent;
	
	[SerializeField]
	private Vector3 feverPosition;
	
	[SerializeField]
	private GameObject customShortcutParent;
	
	[SerializeField]
	private Vector3 customShortcutPosition;
	
	[SerializeField]
	private GameObject materiaBoxParent;
	
	[SerializeField]
	private Vector3 materiaBoxPosition;
	
	[SerializeField]
	private UIButton sortButton;
	
	[SerializeField]
	private UIButton sellButton;
	
	/// <summary>
	/// Only onClick_Filter flips this. onSetSort sets Grid.MateriaFilter from the window without
	/// updating it, so the field can disagree with the grid, and the next button press flips from
	/// the field's value.
	/// </summary>
	private bool evolveFilter;

	private List<GridBase.SortType> SortList;

	private string[] FilterList;

	/// <summary>
	/// The MateriaGrid on materiaParent, cached in onEnter. onClick_Filter and
	/// onChangeFavoritePrior fetch the same component again with GetComponent.
	/// </summary>
	private MateriaGrid Grid;

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(sortButton, true);
		UI_ButtonLabelColor.setActive(sellButton, true);
	}

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		createCommonObject();
		SortList = new List<GridBase.SortType>
		{
			GridBase.SortType.GetTiming,
			GridBase.SortType.Sort,
			GridBase.SortType.Rarity,
			GridBase.SortType.Category,
			GridBase.SortType.EffectValue,
			GridBase.SortType.Charge,
			GridBase.SortType.Element,
			GridBase.SortType.Level,
			GridBase.SortType.MaxLevel,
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
		// Filter slot 0 is favourite priority and slot 1 the evolve filter, as onSetSort reads them.
		FilterList = new string[2] { "Label_SortFilterWindow_FilterFavorite", "Label_SortFilterWindow_FilterEvolve" };
		Grid = materiaParent.GetComponent<MateriaGrid>();
		// The starting sort is GetTiming ascending, kept under the key "HaveMateria".
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(base.gameObject, "HaveMateria", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending);
		// The equipped weapon comes first; its answer (onGetWeapon) asks for the materia list.
		RequestHelper.getWeapon(this, UniqueComponent<gv>.Instance.My.EquipWeaponId);
	}

	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		// Only the materia items are removed here. The fever, shortcut and box widgets stay until
		// createCommonObject empties their parents on the next entry.
		base.destroyAllChilds(materiaParent);
		SortList = null;
		base.onLeave(handler);
	}

	private void createCommonObject()
	{
		// Each parent is emptied before its new widget is made, so repeated entries leave one copy
		// of each.
		destroyAllChilds(feverParent);
		UI_Fever.create(feverParent, feverPosition, null);
		destroyAllChilds(customShortcutParent);
		UI_CustomShortcut.create(customShortcutParent, customShortcutPosition);
		destroyAllChilds(materiaBoxParent);
		UI_CustomBox.create(materiaBoxParent, materiaBoxPosition, UI_CustomBox.CustomType.Materia);
	}

	public void onGetWeapon(global::Rebirth1.Model.Weapon weapon)
	{
		Logger.info("===call onGetWeapon===");
		UniqueComponent<gv>.Instance.CurrentEquipWeapon = weapon;
		// The materia-strengthen tutorial flag selects the tutorial request, and both replies end
		// in onGetMateriaList.
		if (!UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomMateriaStrengthen)
		{
			RequestHelper.getMateriaList(this);
		}
		else
		{
			RequestHelper.getTutorialMateriaRequest(this);
		}
	}

	public void onGetWeaponFailed()
	{
		Logger.error("===call onGetWeaponFailed===");
		// Only a Title choice is handled, returning to the title scene; no retry re-sends the
		// weapon request.
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	public void onGetMateriaList(List<global::Rebirth1.Model.Materia> list)
	{
		Logger.info("===call onGetMateriaList===");
		// A reply that arrives after the screen was deactivated is dropped without building items
		// or fading in.
		if (!base.gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(materiaParent);
		// The list is sorted in place with the grid's comparer, so the index i given to each item
		// follows the current sort order.
		list.Sort(Grid.customSort);
		for (int i = 0; i < list.Count; i++)
		{
			// With the menu debug setting on, each materia gets nine extra copies before its
			// normal item. That makes ten items per materia, all sharing index i.
			if (Rebirth1_Debug.cDebugSetting.isMenuDebug)
			{
				for (int j = 0; j < 9; j++)
				{
					UI_SelectMateriaItem.create(materiaParent, base.gameObject, list[i], i, true);
				}
			}

			UI_SelectMateriaItem.create(materiaParent, base.gameObject, list[i], i, true);
		}
		UnityLibs.NGUIUtils.resetScroll(scrollView, materiaParent);
		// Scrolling is off while the same tutorial flag that chose the tutorial request is set.
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomMateriaStrengthen;
		Logger.warning("onGetMateriaList_end()");
		startFadeIn();
	}

	public void onCreate_Item(UI_SelectMateriaItem item)
	{
		Grid.setEnableFilter(item.MateriaData, item);
	}

	public void onGetTutorialMateria(GetTutorialMateriaResponse response)
	{
		// The tutorial list is kept in gv as well as shown.
		UniqueComponent<gv>.Instance.TutorialMateriaList = response.MateriaList;
		onGetMateriaList(response.MateriaList);
	}

	public void onGetTutorialMateriaFailed(int errorCode)
	{
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
			else if (type == CommonErrorHelper.Type.Retry)
			{
				// Retry sends the tutorial request again with this object as listener, so success
				// lands in onGetTutorialMateria.
				RequestHelper.getTutorialMateriaRequest(this);
			}
		});
	}

	public void onClick_Filter()
	{
		Logger.info("Click => Custom_Materia_Filter");
		evolveFilter = !evolveFilter;
		MateriaGrid component = materiaParent.GetComponent<MateriaGrid>();
		if (evolveFilter)
		{
			component.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
			filter.text = Localization.Get("Label_Menu_Custom_TopMateria_FilterFavoriteOn");
		}
		else
		{
			component.MateriaFilter = GridBase.MateriaFilterType.All;
			filter.text = Localization.Get("Label_Menu_Custom_TopMateria_FilterFavoriteOff");
		}
		component.Reposition();
	}

	public void onClick_SellMateria()
	{
		Logger.info("Click => Custom_Materia_SellMateria");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_SellList", true);
	}

	public void onClick_Sort()
	{
		Logger.info("Click => Custom_Materia_Sort");
		UniqueComponent<UI_SortFilterWindow>.Instance.open(base.gameObject, "Label_SortFilterWindow_Title_Materia", SortList, FilterList, GridBase.SortType.AttackPower);
		MenuController uniqueComponent = UniqueComponent<MenuController>.Instance;
		uniqueComponent.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		UniqueComponent<MenuController>.Instance.back();
	}

	public void onClick_SelectMateriaItem(global::Rebirth1.Model.Materia materia)
	{
		Logger.info("onClick_MateriaItem() materia.Id=" + materia.Id);
		UniqueComponent<gv>.Instance.CustomSelectedMateria = materia;
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount();
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", true);
	}

	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		Logger.info("===call onChangeActiveSort===");
		// onSetSort only stores the choices; the Reposition here applies them to the items already
		// shown.
		onSetSort(sortInfo);
		Grid.Reposition();
	}

	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		sort.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
		// Indices 0 and 1 of IsFilterOn follow the order of FilterList handed to the window in
		// onClick_Sort.
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1])
		{
			Grid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		}
		else
		{
			Grid.MateriaFilter = GridBase.MateriaFilterType.All;
		}
	}

	public void onChangeFavoritePrior()
	{
		Logger.info("===call onChangeFavoritePrior===");
		sortWindow.SetActive(false);
		MateriaGrid component = materiaParent.GetComponent<MateriaGrid>();
		// This flips relative to the grid's current value rather than reading the window's filter
		// state.
		component.FavoritePrior = !component.FavoritePrior;
		component.Reposition();
	}
}
