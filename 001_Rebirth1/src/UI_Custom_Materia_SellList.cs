/*
 * Lets the player pick up to ten owned materia to sell and hands the picks to the sell
 * confirmation menu. On entry it builds the sort options and requests the owned list through
 * RequestHelper.getMateriaList. onGetMateriaList then sorts that list with the grid's comparer and
 * creates one row per materia. The public setSelectMateriaItem and removeSelectMateriaItem keep
 * selectMateriaList in pick order, with each row numbered by its position. An equipped materia is
 * added only after its warning window is confirmed through
 * onClick_MateriaEquipWeaponWindowExecute. setSelectInfo refreshes the labels and buttons after
 * each change, and onClick_Execute copies the picks into gv.SelectMateriaList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityLibs;
using Rebirth1.Sys;
using Rebirth1.Network;
using Rebirth1.Model;

public partial class UI_Custom_Materia_SellList : MenuContents, IGetMateriaListListener
{
	/// <summary>
	/// This is the pick cap. Adds past it are ignored, and the count label shows it as the
	/// denominator, for example 3/10.
	/// </summary>
	private const int MaxSelectNumber = 10;

	[SerializeField] private UILabel sort;
	[SerializeField] private UILabel sellCount;
	[SerializeField] private UILabel sellMoney;
	[SerializeField] private GameObject sortWindow;
	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject materiaParent;
	[SerializeField] private GameObject materiaBoxParent;
	[SerializeField] private Vector3 materiaBoxPosition;
	[SerializeField] private UIButton executeButton;
	[SerializeField] private UIButton unselectButton;
	[SerializeField] private AudioClip audioClipMateriaRelease;

	/// <summary>
	/// The window is created the first time an equipped materia is picked and is reused after that.
	/// While it is showing, the back button hides it instead of leaving the screen.
	/// </summary>
	private GameObject MateriaEquipWeaponWindow { get; set; }
	/// <summary>
	/// Picked rows are kept in pick order. A row's select number is its index plus one, and 0 means
	/// not picked.
	/// </summary>
	private List<UI_SellMateriaItem> selectMateriaList;
	/// <summary>
	/// This is the row waiting to be added. It is added at once when it is not equipped, or only
	/// after the warning window is confirmed when it is.
	/// </summary>
	private UI_SellMateriaItem selectMateriaItem;

	private List<GridBase.SortType> SortList;
	private string[] FilterList;

	private MateriaGrid Grid;
	
	void Awake(){
		UI_ButtonLabelColor.setActive(executeButton, true, true);
		UI_ButtonLabelColor.setActive(unselectButton, true, true);
	}

	public override void onEnter(CompleteEventHandler handler){
		base.onEnter (handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);
		createCommonObject ();
		// This list includes Price, so the sell list can be ordered by sell value. The order here
		// is the order handed to the sort window.
		SortList = new List<GridBase.SortType>() {
			GridBase.SortType.GetTiming,
			GridBase.SortType.Sort,
			GridBase.SortType.Rarity,
			GridBase.SortType.Price,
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
			GridBase.SortType.AttackElementNone,
		};
		// onSetSort reads index 0 as favourite priority and index 1 as the evolve filter.
		FilterList = new string[2]{"Label_SortFilterWindow_FilterFavorite", "Label_SortFilterWindow_FilterEvolve"};
		// Grid must be set before the list arrives, because onGetMateriaList sorts with it and
		// onCreate_Item filters through it.
		Grid = materiaParent.GetComponent<MateriaGrid>();
		// The sort window is set up with GetTiming ascending as the default for the "HaveMateria"
		// setting before the request goes out.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "HaveMateria", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending);
		getMateriaList();
	}
	
	public override void onLeave(CompleteEventHandler handler){
		destroyAllChilds (materiaParent);
		base.onLeave (handler);
	}

	private void createCommonObject(){
		destroyAllChilds (materiaBoxParent);
		UI_CustomBox.create (materiaBoxParent, materiaBoxPosition, UI_CustomBox.CustomType.Materia);
	}
	
	private void getMateriaList(){
		// Picks are reset on each fetch, so entering the screen always starts with nothing
		// selected.
		selectMateriaList = new List<UI_SellMateriaItem>();
		RequestHelper.getMateriaList(this);
	}

	public void onGetMateriaList(List<Materia> list){
		Logger.info("===call onGetMateriaList===");
		// The reply can arrive after the screen has been left. An inactive screen ignores it and
		// builds no rows.
		if (!gameObject.activeSelf) {
			return;
		}
		// Rows from an earlier load are removed before the sorted list is laid out again.
		destroyAllChilds (materiaParent);
		// ソート
		list.Sort (Grid.customSort);
		int index = 0;
		for (int i = 0; i < list.Count; i++) {
			// Each row is created with its index in the sorted list and this gameObject.
			UI_SellMateriaItem.create (materiaParent, gameObject, list [i], i, true);
		}
		NGUIUtils.resetScroll (scrollView, materiaParent);
		// The info is refreshed with the empty pick list before the fade-in, so both buttons start
		// disabled.
		setSelectInfo ();
		startFadeIn ();
	}

	public void onCreate_Item(UI_SellMateriaItem item){
		// The grid's current filter is applied to the given row, using its materia data.
		Grid.setEnableFilter (item.MateriaData, item);
	}

	public void onClick_Unselect(){
		Logger.info("Click => Custom_Materia_ Unselect");
		cSe.PlayOneShot (audioClipMateriaRelease);
		removeAllSelectMateria ();
	}

	private void removeAllSelectMateria(){
		// The loop walks backwards so that RemoveAt never shifts rows that have not been visited
		// yet. Each row is set back to 0 before it leaves the list.
		for (int i = selectMateriaList.Count - 1; i >= 0; i--) {
			selectMateriaList[i].setSelectNumber(0);
			selectMateriaList.RemoveAt(i);
		}
		setSelectInfo ();
	}

	/// <summary>
	/// Shows the pick count and the total sell price; both buttons need at least one pick.
	/// </summary>
	private void setSelectInfo(){
		long money = 0;
		foreach (UI_SellMateriaItem materia in selectMateriaList) {
			money += materia.MateriaData.SellPrice;
		}
		// For example, 3 picks shows 3/10.
		sellCount.text = string.Format("{0}/{1}", selectMateriaList.Count, MaxSelectNumber);
		sellMoney.text = MenuHelper.getGilString(money);
		executeButton.isEnabled = selectMateriaList.Count > 0;
		unselectButton.isEnabled = selectMateriaList.Count > 0;
	}

	public void onClick_Execute(){
		Logger.info("Click => Custom_Materia_Execute");
		// A new list replaces any previous one in gv. It holds each pick's MateriaData in pick
		// order, and the check menu reads it on entry.
		UniqueComponent<gv>.Instance.SelectMateriaList = new List<Materia> ();
		List<Materia> premium_materia_id_list = new List<Materia> ();
		foreach (UI_SellMateriaItem materia in selectMateriaList) {
			UniqueComponent<gv>.Instance.SelectMateriaList.Add(materia.MateriaData);
		}
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_SellCheck", true);
	}

	public void onClick_Sort(){
		Logger.info("Click => Custom_Materia_Sort");
		UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, "Label_SortFilterWindow_Title_Materia", 
		                                                   SortList, FilterList, GridBase.SortType.AttackPower);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}
	
	public void onClick_Back(){
		Logger.info("Click => Back Button");
		// An open warning window is closed first. Back leaves the screen only when no warning
		// window is showing.
		if (MateriaEquipWeaponWindow != null && MateriaEquipWeaponWindow.activeSelf) {
			MateriaEquipWeaponWindow.SetActive(false);
		} else {
			UniqueComponent<MenuController>.Instance.back();
		}
	}

	public void onChangeActiveSort(GridBase.SortInfo sortInfo){
		Logger.info ("===call onChangeActiveSort===");
		// onSetSort updates the label and the grid settings, and Reposition then lays the rows out
		// with them.
		onSetSort(sortInfo);
		Grid.Reposition ();
	}
	
	public void onSetSort(GridBase.SortInfo sortInfo){
		sort.text = UI_FilterItem.getLabel (sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
		// The filter toggles are read by index in FilterList order. Index 0 sets favourite
		// priority, and index 1 limits rows to IsEvolve or else shows all rows.
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1]) {
			Grid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		} else {
			Grid.MateriaFilter = GridBase.MateriaFilterType.All;
		}
	}

	public void setSelectMateriaItem(UI_SellMateriaItem item){
		Logger.info("===call setSelectMateriaItem===");
		selectMateriaItem = item;
		// An equipped materia is not added here. The warning window is created or refilled, and
		// the add waits for onClick_MateriaEquipWeaponWindowExecute.
		if (item.MateriaData.IsEquipped) {
			// The localized materia name and its level fill the format arguments of the warning
			// text.
			string message = string.Format(Localization.Get("Message_Menu_Custom_Materia_Common_WeaponEquipedWarning"),
			                               Localization.Get(item.MateriaData.Name), item.MateriaData.Level);
			string button = Localization.Get("Label_Menu_Custom_Materia_Common_WindowButtonSelect");
			if (MateriaEquipWeaponWindow == null) {
				MateriaEquipWeaponWindow = UI_MateriaEquipWeaponWindow.create(this.gameObject, this.gameObject, item.MateriaData, message, button);
			} else {
				UI_MateriaEquipWeaponWindow window = MateriaEquipWeaponWindow.GetComponent<UI_MateriaEquipWeaponWindow>();
				window.setMessage(message, button);
				window.setData(item.MateriaData);
			}
		} else {
			setSelectMateriaItem();
		}
	}
	
	public void onClick_MateriaEquipWeaponWindowExecute() {
		 setSelectMateriaItem();
	}

	private void setSelectMateriaItem(){
		// At the cap the pick is dropped, but the info is still refreshed. For example, with 10
		// picks an 11th tap leaves the list and labels unchanged.
		if (selectMateriaList.Count < MaxSelectNumber) {
			selectMateriaList.Add (selectMateriaItem);
			// The new row's number is the list length after the add, so the third pick shows 3.
			selectMateriaItem.setSelectNumber (selectMateriaList.Count);
		}
		setSelectInfo ();
	}

	public void removeSelectMateriaItem(UI_SellMateriaItem item){
		Logger.info("===call removeSelectMateriaItem===");
		// The remaining picks are renumbered from 1 in list order. Removing pick 2 of 4 turns
		// picks 3 and 4 into 2 and 3, and the removed row goes to 0.
		selectMateriaList.Remove (item);
		for (int i = 0; i < selectMateriaList.Count; i++) {
			selectMateriaList[i].setSelectNumber(i + 1);
		}
		item.setSelectNumber(0);
		setSelectInfo();
	}
}
