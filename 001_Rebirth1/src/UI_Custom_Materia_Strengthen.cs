/*
 * Lets the player pick up to five materia as strengthen material and hands them to the strengthen
 * material menu. On entry it sets up the sort options. It then either lists the tutorial materia
 * from gv directly or requests the owned list through RequestHelper.getMateriaList, and
 * onGetMateriaList sorts that list and creates one row per materia. addSelectMateriaItem and
 * removeSelectMateriaItem keep selectMateriaList in pick order, with each row numbered by
 * position, and equipped materia pass through a warning window first. setSelectInfo totals the
 * experience and cost after each change, and onClick_Decide stores the picks in
 * gv.SelectMateriaList and advances the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityLibs;
using Rebirth1.Sys;
using Rebirth1.Network;
using Rebirth1.Model;

public partial class UI_Custom_Materia_Strengthen : MenuContents, IGetMateriaListListener
{
	/// <summary>
	/// This is the pick cap. Adds past it are ignored, and the count label shows it as the
	/// denominator, for example 2/5.
	/// </summary>
	private const int MaxSelectCount = 5;

	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject materiaParent;
	[SerializeField] private UILabel materialCount;
	[SerializeField] private UILabel getExperience;
	[SerializeField] private UILabel cost;
	[SerializeField] private UILabel sort;
	[SerializeField] private GameObject sortWindow;
	[SerializeField] private GameObject feverParent;
	[SerializeField] private Vector3 feverPosition;
	[SerializeField] private GameObject materiaBoxParent;
	[SerializeField] private Vector3 materiaBoxPosition;
	[SerializeField] private UIButton sortButton;
	[SerializeField] private UIButton executeButton;
	[SerializeField] private UIButton unselectButton;
	[SerializeField] private AudioClip audioClipMateriaRelease;

	/// <summary>
	/// The window is created the first time an equipped materia is picked and reused after that.
	/// While it is showing, the back button hides it instead of leaving.
	/// </summary>
	private GameObject MateriaEquipWeaponWindow { get; set; }
	/// <summary>
	/// Picked rows are kept in pick order. A row's select number is its index plus one, and 0 means
	/// not picked.
	/// </summary>
	private List<UI_StrengthenMateriaItem> selectMateriaList;
	/// <summary>
	/// This is the row waiting to be added. It is added at once when not equipped, or after the
	/// warning window is confirmed when it is.
	/// </summary>
	private UI_StrengthenMateriaItem selectMateriaItem;
	
	private List<GridBase.SortType> SortList;
	private string[] FilterList;
	
	private MateriaGrid Grid;
	
	void Awake(){
		UI_ButtonLabelColor.setActive(sortButton, true, true);
		UI_ButtonLabelColor.setActive(executeButton, true, true);
		UI_ButtonLabelColor.setActive(unselectButton, true, true);
	}

	public override void onEnter(CompleteEventHandler handler){
		base.onEnter (handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);
		createCommonObject ();
		// Unlike the sell list, this set has no Price key. Its order is the order handed to the
		// sort window.
		SortList = new List<GridBase.SortType>() {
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
			GridBase.SortType.AttackElementNone,
		};
		// Index 0 is the favourite toggle and index 1 the evolve toggle, as onSetSort reads them.
		FilterList = new string[2]{"Label_SortFilterWindow_FilterFavorite", "Label_SortFilterWindow_FilterEvolve"};
		// Grid must be set before any list is handled, because onGetMateriaList sorts with it and
		// onCreate_Item filters through it.
		Grid = materiaParent.GetComponent<MateriaGrid>();
		// The sort window defaults to GetTiming ascending for the "HaveMateria" setting.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "HaveMateria", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending);
		// Every pick is dropped on entry; the base materia is in the list too and marks itself (UI_StrengthenMateriaItem.IsBase).
		selectMateriaList = new List<UI_StrengthenMateriaItem>();
		// The strengthen tutorial lists the tutorial materia the materia top kept in gv.
		if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomMateriaStrengthen) {
			// The tutorial path calls the listener method directly, so no request is sent.
			// List.Sort then reorders gv.TutorialMateriaList in place.
			onGetMateriaList (UniqueComponent<gv>.Instance.TutorialMateriaList);
		} else {
			RequestHelper.getMateriaList (this);
		}
	}

	public override void onLeave(CompleteEventHandler handler){
		destroyAllChilds (materiaParent);
		base.onLeave (handler);
	}

	public void onGetMateriaList(List<Materia> list){
		Logger.info("===call onGetMateriaList===");
		// A reply that arrives after the screen has been left is ignored, and no rows are built.
		if (!gameObject.activeSelf) {
			return;
		}
		destroyAllChilds (materiaParent);
		// ソート
		list.Sort (Grid.customSort);
		for (int i = 0; i < list.Count; i++) {
			// Each row is created with its index in the sorted list and this gameObject.
			UI_StrengthenMateriaItem.create (materiaParent, gameObject, list [i], i, true);
		}
		NGUIUtils.resetScroll (scrollView, materiaParent);
		// Scrolling is turned off while the strengthen tutorial flag is set and turned on
		// otherwise. The flag is read again here rather than carried over from onEnter.
		scrollView.GetComponent<UIScrollView> ().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomMateriaStrengthen;
		setSelectInfo ();
		startFadeIn ();
		// A tutorial log entry is sent only while UI_Tutorial reports that a tutorial is playing.
		if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial()) {
			RequestHelper.logging(GameEnum.TutorialLogValue.SelectStrengthenMateria);
		}
	}

	public void onCreate_Item(UI_StrengthenMateriaItem item){
		Grid.setEnableFilter (item.MateriaData, item);
	}

	private void createCommonObject(){
		// The fever and box widgets are recreated on each entry after their parents are cleared,
		// so only one of each is present.
		destroyAllChilds (feverParent);
		UI_Fever.create (feverParent, feverPosition);
		destroyAllChilds (materiaBoxParent);
		UI_CustomBox.create (materiaBoxParent, materiaBoxPosition, UI_CustomBox.CustomType.Materia);
	}

	public void onClick_Unselect(){
		Logger.info("Click => Custom_Materia_Unselect");
		cSe.PlayOneShot (audioClipMateriaRelease);
		// The loop walks backwards so RemoveAt never shifts rows that have not been visited. Each
		// row is set back to 0 before it leaves the list.
		for (int i = selectMateriaList.Count - 1; i >= 0; i--) {
			selectMateriaList[i].setSelectNumber(0);
			selectMateriaList.RemoveAt(i);
		}
		setSelectInfo();
	}

	/// <summary>
	/// Shows the pick count and the experience and cost the picked materials add up to; both
	/// buttons need at least one pick.
	/// </summary>
	private void setSelectInfo(){
		long exp = 0;
		long gil = 0;
		foreach (UI_StrengthenMateriaItem materiaItem in selectMateriaList) {
			// For example, two picks giving 100 and 150 exp and costing 50 and 80 total 250 exp
			// and 130 gil.
			exp += materiaItem.MateriaData.StrengthenAddExp;
			gil += materiaItem.MateriaData.StrengthenCost;
		}
		// For example, 2 picks shows 2/5.
		materialCount.text = string.Format("{0}/{1}", selectMateriaList.Count, MaxSelectCount);
		getExperience.text = exp.ToString();
		cost.text = MenuHelper.getGilString(gil);
		executeButton.isEnabled = selectMateriaList.Count > 0;
		unselectButton.isEnabled = selectMateriaList.Count > 0;
	}

	public void onClick_Sort(){
		Logger.info("Click => Custom_Materia_Sort");
		UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, "Label_SortFilterWindow_Title_Materia", 
		                                                   SortList, FilterList, GridBase.SortType.AttackPower);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}
	
	public void onChangeActiveSort(GridBase.SortInfo sortInfo){
		Logger.info ("===call onChangeActiveSort===");
		onSetSort(sortInfo);
		Grid.Reposition ();
	}

	public void onSetSort(GridBase.SortInfo sortInfo){
		sort.text = UI_FilterItem.getLabel (sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1]) {
			Grid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		} else {
			Grid.MateriaFilter = GridBase.MateriaFilterType.All;
		}
	}
	
	public void onClick_Decide(){
		Logger.info("Click => Custom_Materia_Decide");
		// The picks are copied in pick order into a fresh list, which replaces
		// gv.SelectMateriaList before the material menu is selected.
		List<Materia> materias = new List<Materia>();
		foreach (UI_StrengthenMateriaItem materiaItem in selectMateriaList) {
			materias.Add (materiaItem.MateriaData);
		}
		UniqueComponent<gv>.Instance.SelectMateriaList = materias;
		// The tutorial counter moves on by one step before the menu switches.
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_StrengthenMaterial", true);
	}
	
	public void onClick_Back() {
		Logger.info("Click => Back Button");
		// An open warning window is closed first. Back leaves the screen only when no warning
		// window is showing.
		if (MateriaEquipWeaponWindow != null && MateriaEquipWeaponWindow.activeSelf) {
			MateriaEquipWeaponWindow.SetActive(false);
		} else {
			UniqueComponent<MenuController>.Instance.back();
		}
	}

	public void addSelectMateriaItem(UI_StrengthenMateriaItem item){
		Logger.info("===call addSelectMateriaItem===");
		selectMateriaItem = item;
		// An equipped materia is not added here. The warning window is created or refilled, and
		// the add waits for onClick_MateriaEquipWeaponWindowExecute.
		if (item.MateriaData.IsEquipped) {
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
			addSelectMateriaItem();
		}
	}
	
	public void onClick_MateriaEquipWeaponWindowExecute() {
		 addSelectMateriaItem();
	}

	private void addSelectMateriaItem(){
		// At the cap the pick is dropped, but the labels are still refreshed and the tutorial
		// still moves on.
		if (selectMateriaList.Count < MaxSelectCount) {
			selectMateriaList.Add (selectMateriaItem);
			// The new row's number is the list length after the add, so the second pick shows 2.
			selectMateriaItem.setSelectNumber (selectMateriaList.Count);
		}
		setSelectInfo ();
		// The next tutorial step is shown after each pick attempt, whether or not the pick was
		// added.
		UniqueComponent<UI_Tutorial>.Instance.showNextStep();
	}
	
	public void removeSelectMateriaItem(UI_StrengthenMateriaItem item){
		Logger.info("===call removeSelectMateriaItem===");
		// The remaining picks are renumbered from 1 in list order. Removing pick 2 of 3 turns pick
		// 3 into 2, and the removed row goes to 0.
		selectMateriaList.Remove (item);
		for (int i = 0; i < selectMateriaList.Count; i++) {
			selectMateriaList[i].setSelectNumber(i + 1);
		}
		item.setSelectNumber(0);
		setSelectInfo();
	}
}
