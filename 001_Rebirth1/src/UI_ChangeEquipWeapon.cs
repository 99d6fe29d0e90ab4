/*
 * Drives the weapon equip change menu. On entering, it resets the sort window, registers the back
 * handler, builds the sort and filter choices, binds the WeaponGrid on parent and requests the
 * weapon list from the server. When the list arrives, the grid sorts it: the weapon equipped in
 * the active preset fills the top panel and every other weapon becomes a UI_WeaponItem under
 * parent, then the fever and custom box widgets are built and the screen fades in. Tapping a list
 * item opens or reuses a comparison window against the current weapon, and confirming sends the
 * equip change request; on success a message is shown and the menu goes back. Sort changes arrive
 * through onChangeActiveSort and onSetSort, which update the grid, every item and the top panel
 * together, while onLeave destroys the spawned children and drops the sort list, so onEnter must
 * run again before the screen is reused.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using UnityLibs;
using UnityEngine;

/// <summary>
/// 武器の装備を変更する
/// </summary>
public class UI_ChangeEquipWeapon : MenuContents, ChangeEquipWeaponListener.IEventListener, GetWeaponListListener.IEventListener {
	/// <summary>スクロールビュー</summary>
	[SerializeField]
	private GameObject scrollView;
	/// <summary>親オブジェクト</summary>
	[SerializeField]
	private GameObject parent;

	/// <summary>整べぇウィンドウ</summary>
	[SerializeField]
	private GameObject sortWindow;

	/// <summary>フィーバー</summary>
	[SerializeField]
	private GameObject feverParent;
	/// <summary>
	/// Local position handed to UI_Fever.create each time the fever widget is rebuilt under
	/// feverParent.
	/// </summary>
	[SerializeField]
	private Vector3 feverPosition;
	
	/// <summary>カスタムボックス</summary>
	[SerializeField]
	private GameObject customBoxParent;
	/// <summary>
	/// Position handed to UI_CustomBox.create in createCommonObject.
	/// </summary>
	[SerializeField]
	private Vector3 customBoxPosition;

	/// <summary>整べぇ表示</summary>
	[SerializeField]
	private UILabel sortLabel;

	/// <summary>武器名</summary>
	[SerializeField]
	private UILabel currentWeaponName;

	/// <summary>武器のアイコン</summary>
	[SerializeField]
	private UISprite currentWeaponIcon;

	/// <summary>武器のアイコンの背景</summary>
	[SerializeField]
	private UISprite currentWeaponIconBg;

	/// <summary>装備中</summary>
	[SerializeField]
	private GameObject currentWeaponEquip;

	/// <summary>プロテクト中</summary>
	[SerializeField]
	private GameObject currentWeaponProtect;

	/// <summary>New</summary>
	[SerializeField]
	private GameObject currentWeaponNew;

	/// <summary>武器AEアイコン</summary>
	[SerializeField]
	private GameObject currentWeaponAntiEnemy;

	/// <summary>レアリティ</summary>
	[SerializeField]
	private UISprite currentWeaponRarity;

	/// <summary>レベル</summary>
	[SerializeField]
	private UILabel currentWeaponLevel;

	/// <summary>パラメータ用親</summary>
	[SerializeField]
	private GameObject parameter;

	/// <summary>パラメータ名</summary>
	[SerializeField]
	private UILabel parameterLabel;

	/// <summary>パラメータ数値</summary>
	[SerializeField]
	private UILabel parameterValue;

	/// <summary>属性</summary>
	[SerializeField]
	private UISprite element;

	/// <summary>属性テキスト</summary>
	[SerializeField]
	private UISprite elementText;

	/// <summary>マテリアスロット</summary>
	[SerializeField]
	private GameObject materiaSlot;

	/// <summary>マテリアアイコン</summary>
	[SerializeField]
	private GameObject[] materiaIcon;

	/// <summary>マテリア背景</summary>
	[SerializeField]
	private GameObject[] materiaSlotBack;

	/// <summary>マテリアロック</summary>
	[SerializeField]
	private GameObject[] materiaSlotLock;

	/// <summary>マテリア接続部分</summary>
	[SerializeField]
	private GameObject[] materiaSlotJoint;

	/// <summary>覇王武器表示オブジェクト</summary>
	[SerializeField]
	private GameObject overLimitObject;

	/// <summary>覇王武器表示ラベル</summary>
	[SerializeField]
	private UILabel overLimitLabel;

	/// <summary>マコ武器表示オブジェクト</summary>
	[SerializeField]
	private GameObject makoCompositionObject;

	/// <summary>マコ武器表示ラベル</summary>
	[SerializeField]
	private UILabel makoCompositionLabel;


	/// <summary>
	/// Gets or sets the current weapon.
	/// </summary>
	/// <value>The reference.</value>
	private Rebirth1.Model.Weapon CurrentWeaponData { get; set; }


	/// <summary>
	/// Gets or sets the selected weapon.
	/// </summary>
	/// <value>The selected weapon.</value>
	private Rebirth1.Model.Weapon SelectWeapon { get; set; }

	/// <summary>
	/// 武器比較画面
	/// </summary>
	private GameObject WeaponStatusComparison { get; set; }


	/// <summary>
	/// ソートの候補
	/// </summary>
	private List<GridBase.SortType> SortList;
	/// <summary>
	/// フィルターのの候補
	/// </summary>
	private string[] FilterList;

	/// <summary>グリッド</summary>
	private WeaponGrid Grid;


	/// <summary>
	/// Prepares the screen on every entry; the list and top panel are filled later by
	/// onGetWeaponList, so the fade-in does not start here.
	/// </summary>
	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);

		// ウィンドウを閉じる
		this.sortWindow.SetActive (false);

		// 戻るをクリックするとMenu用関数呼び出し. 遷移先に渡す
		UniqueComponent<CommonInformation> .Instance.setClickBackHandler (new CommonInformation.ClickBackHandler (this.onClick_Back));

		// sort表示
		this.SortList = new List<GridBase.SortType> () {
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
		// Filter choices are localization keys; onSetSort treats the sort window's IsFilterOn[0]
		// as the favourite-priority flag, which matches the first entry here.
		this.FilterList = new string[] {
			"Label_SortFilterWindow_FilterFavorite",
			"Label_SortFilterWindow_FilterStrengthen"
		};

		// Grid must be bound before the list request, because createWeaponList sorts with
		// Grid.customSort and reads Grid.SortInfoData.
		this.Grid = this.parent.GetComponent<WeaponGrid>();

		// Initialises the shared sort/filter window with this object as owner, the key HaveWeapon
		// and a default of GetTiming in ascending order.
		UniqueComponent<UI_SortFilterWindow> .Instance.initializeSetting (this.gameObject, "HaveWeapon", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending, false);

		// Asynchronous request; the result comes back through onGetWeaponList or
		// onGetWeaponListFailed on this listener.
		Rebirth1.Network.RequestHelper.getWeaponList (this);
	}

	/// <summary>
	/// Tears down everything this screen spawned before the base leave handling runs.
	/// </summary>
	public override void onLeave (CompleteEventHandler handler)
	{
		// 子要素を破棄する
		this.destroyAllChilds (this.parent);
		// The custom box and fever widgets are recreated by createCommonObject on the next list
		// load, so they are destroyed here along with the list items.
		this.destroyAllChilds (this.customBoxParent);
		this.destroyAllChilds (this.feverParent);

		// ソートの候補を破棄
		this.SortList.Clear ();
		// Cleared and nulled on leave; onEnter builds a fresh list on each entry.
		this.SortList = null;

		base.onLeave (handler);
	}
	///Rebirth1.Network.GetWeaponListListener
	public void
	onGetWeaponList(List<Rebirth1.Model.Weapon> list)
	{
		Logger.info ("===call onGetWeaponList===");

		// Order matters: the list and top panel are filled first, then the shared widgets are
		// built, and only then does the screen fade in.
		this.createWeaponList (list);
		this.createCommonObject();
		this.startFadeIn ();
	}

	///Rebirth1.Network.GetWeaponListListener
	public void onGetWeaponListFailed()
	{
		Logger.error ("===call onGetWeaponListFailed===");

		// 多分、通信エラー
		MenuHelper.processCommonError (5, delegate (CommonErrorHelper.Type type) {
			// Title returns to the title scene and Retry sends the same weapon list request again
			// to this listener; any other choice does nothing here.
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle ();
			} else if (type == CommonErrorHelper.Type.Retry) {
				Rebirth1.Network.RequestHelper.getWeaponList (this);
			}
		});
	}

	/// <summary>
	/// 武器リストを生成する
	/// </summary>
	private void createWeaponList(List<Rebirth1.Model.Weapon> list) {

		// Menuが有効ではない場合はスルー
		if (!this.gameObject.activeSelf) {
			// If the menu was closed while the request was in flight, the response is dropped and
			// nothing is built.
			return;
		}

		// 親の要素をすべて削除する
		this.destroyAllChilds(this.parent);

		// Sorted in place with the grid's comparer, so items are created in display order.
		list.Sort (this.Grid.customSort);

		for (int i = 0; i < list.Count; i++) {
			// The weapon whose Id matches EquipWeaponId of PresetList[My.SetPresetNum] goes to the
			// top panel instead of the list. The bounds check keeps an out-of-range SetPresetNum
			// from indexing PresetList; in that case every weapon is listed. Example: with
			// SetPresetNum 1 and two presets, the weapon equipped in PresetList[1] is the one
			// shown on top.
			if (UniqueComponent<gv>.Instance.My.SetPresetNum < UniqueComponent<gv>.Instance.My.PresetList.Count && list [i].Id == UniqueComponent<gv>.Instance.My.PresetList [UniqueComponent<gv>.Instance.My.SetPresetNum].EquipWeaponId) {
				this.CurrentWeaponData = list [i];
				this.setCurrentWeaponData ();
			} else {
				// アイテム生成.
				UI_WeaponItem item = UI_WeaponItem.create (this.parent, this.gameObject, list [i], "onCreate_Item", "onClick_ChangeEquipWeaponItem", UI_WeaponItem.DispType.TotalAttackPower, true);
				// Each new item shows the parameter for the grid's current primary sort type, so
				// it matches what setDispType shows on the top panel.
				item.setDispType (this.Grid.SortInfoData.Type1);
			}
		}
		// コンポーネントのリセットをかける.
		UnityLibs.NGUIUtils.resetScroll (this.scrollView, this.parent);
	}

	/// <summary>
	/// Callback named in UI_WeaponItem.create; lets the grid apply its filter state to each item as
	/// it is created.
	/// </summary>
	public void onCreate_Item(UI_WeaponItem item) {
		this.Grid.setEnableFilter (item.WeaponData, item);
	}

	/// <summary>
	/// 装備する武器
	/// </summary>
	private void setCurrentWeaponData ()
	{
		// Fills the top panel from CurrentWeaponData, which must already be set when this is
		// called.
		this.currentWeaponName.text = Localization.Get(this.CurrentWeaponData.Name);
		AssetBundleHelper.Instance.loadIcon (this.currentWeaponIcon.gameObject, this.CurrentWeaponData);
		this.currentWeaponIconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Weapon, this.CurrentWeaponData.Rarity);
		// The equip badge shows when the weapon is the directly equipped one or belongs to any
		// preset.
		this.currentWeaponEquip.SetActive (this.CurrentWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(this.CurrentWeaponData.Id));
		// The badge switches to its preset style only when the weapon is in a preset but is not
		// EquipWeaponId.
		MenuHelper.setPresetEquip(this.currentWeaponEquip, ((this.CurrentWeaponData.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId) && UniqueComponent<gv>.Instance.My.isPresetWeapon(this.CurrentWeaponData.Id))); 
		this.currentWeaponProtect.SetActive (this.CurrentWeaponData.Protected);
		this.currentWeaponNew.SetActive (this.CurrentWeaponData.IsNew);
		// Anti-enemy availability is evaluated against Now.ServerTime.
		this.currentWeaponAntiEnemy.SetActive(this.CurrentWeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
		this.currentWeaponRarity.spriteName = MenuHelper.getRaritySpriteName (this.CurrentWeaponData.Rarity);
		// Level reads as current over cap, where the cap adds OverLimitLevel to LimitLevel; for
		// example Level 60, LimitLevel 60 and OverLimitLevel 10 show 60/70.
		this.currentWeaponLevel.text = string.Format("{0}/{1}", this.CurrentWeaponData.Level, this.CurrentWeaponData.LimitLevel + this.CurrentWeaponData.OverLimitLevel);
		
		// Shows the parameter for the grid's current primary sort type.
		this.setDispType (this.Grid.SortInfoData.Type1);

		// 覇王武器
		this.overLimitObject.SetActive(this.CurrentWeaponData.CompositionCount > 0);
		// The label is always formatted; only the object's visibility depends on CompositionCount
		// being above zero.
		this.overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), this.CurrentWeaponData.CompositionCount);

		// マコ錬成武器
		this.makoCompositionObject.SetActive(this.CurrentWeaponData.MakoCompositionFrameCount > 0);
		// Same pattern as above, keyed on MakoCompositionFrameCount being above zero.
		this.makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), this.CurrentWeaponData.MakoCompositionFrameCount);
	}

	/// <summary>
	/// 装備中武器の表示をソートタイプに合わせて切り替える
	/// </summary>
	/// <param name="_sortType">Sort type.</param>
	private void setDispType(GridBase.SortType _sortType)
	{
		// Guard for calls made before an equipped weapon is found, for example when no listed
		// weapon matches the preset.
		if (this.CurrentWeaponData == null) {
			return;
		}

		GameEnum.Element element;
	
		// Each branch decides which of parameter, element icon and materia slot is visible, then
		// fills the text; any sort type not listed falls to the total attack power view.
		switch (_sortType)
		{
		// Physical uses fixed sprite names and AttackPower rather than an AttackElement entry.
		case GridBase.SortType.AttackElementPhysical:
			this.parameter.SetActive(true);
			this.element.gameObject.SetActive(true);
			this.materiaSlot.SetActive(false);
			this.element.spriteName = "icon_mt10a";
			this.elementText.spriteName = "ic_ele0010";
			this.parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_AttackPower");
			this.parameterValue.text = this.CurrentWeaponData.AttackPower.ToString();
			break;
		case GridBase.SortType.AttackElementFire:
		case GridBase.SortType.AttackElementThunder:
		case GridBase.SortType.AttackElementFreeze:
		case GridBase.SortType.AttackElementWater:
		case GridBase.SortType.AttackElementAir:
		case GridBase.SortType.AttackElementEarth:
		case GridBase.SortType.AttackElementGravity:
		case GridBase.SortType.AttackElementPoison:
		case GridBase.SortType.AttackElementHoly:
		case GridBase.SortType.AttackElementNone:
			// The sort type is mapped to an element whose int value indexes AttackElement, so the
			// element order and that array's order must line up.
			element = MenuHelper.convertSortTypeToElement(_sortType);
			this.parameter.SetActive(true);
			this.element.gameObject.SetActive(true);
			this.materiaSlot.SetActive(false);
			this.element.spriteName = MenuHelper.getElementTypeSpriteName(element);
			this.elementText.spriteName = MenuHelper.getElementTypeTextSpriteName(element);
			this.parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_AttackPower");
			this.parameterValue.text = this.CurrentWeaponData.AttackElement[(int)element].ToString();
			break;
		// Both materia sort types show the slot strip instead of a number.
		case GridBase.SortType.NowMateriaSlot:
		case GridBase.SortType.MaxMateriaSlot:
			this.parameter.SetActive(false);
			this.element.gameObject.SetActive(false);
			this.materiaSlot.SetActive(true);
			this.setMateriaSlot();
			break;
		case GridBase.SortType.AttackingSpeed:
			this.parameter.SetActive(true);
			this.element.gameObject.SetActive(false);
			this.materiaSlot.SetActive(false);
			this.parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_AttackSpeed");
			this.parameterValue.text = this.CurrentWeaponData.AttackingSpeed.ToString();
			break;
		case GridBase.SortType.AttackingCount:
			this.parameter.SetActive(true);
			this.element.gameObject.SetActive(false);
			this.materiaSlot.SetActive(false);
			this.parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_AttackCount");
			this.parameterValue.text = this.CurrentWeaponData.AttackingCount.ToString();
			break;
		// Covers GetTiming, Sort, Rarity, Dummy, Level, MaxLevel, TotalAttackPower and any other
		// type without its own case.
		default:
			this.parameter.SetActive(true);
			this.element.gameObject.SetActive(false);
			this.materiaSlot.SetActive(false);
			this.parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_TotalAttackPower");
			this.parameterValue.text = this.CurrentWeaponData.getTotalAttackPower().ToString();
			break;
		}
	}

	/// <summary>
	/// マテリアスロットの情報をアイコンに設定する。
	/// </summary>
	private void setMateriaSlot()
	{
		// Collects the four materia bundle names so slots can be walked by index together with
		// materiaIcon.
		List<string> materiaList = new List<string> ();
		materiaList.Add (CurrentWeaponData.MateriaAssetBundleName1);
		materiaList.Add (CurrentWeaponData.MateriaAssetBundleName2);
		materiaList.Add (CurrentWeaponData.MateriaAssetBundleName3);
		materiaList.Add (CurrentWeaponData.MateriaAssetBundleName4);

		for (int i = 0; i < this.materiaIcon.Length; i++) {
			// An icon shows only if its index is below UnlockMateriaSlotNum and the slot has a
			// bundle name; with UnlockMateriaSlotNum 2, slots 2 and 3 stay hidden even when named.
			if (i < CurrentWeaponData.UnlockMateriaSlotNum && !string.IsNullOrEmpty (materiaList [i])) {
				this.materiaIcon [i].SetActive (true);
				// The icon is loaded from a Materia built from the bundle name alone.
				AssetBundleHelper.Instance.loadIcon (this.materiaIcon [i], this.getCorrectMateria (materiaList [i]));
			} else {
				this.materiaIcon [i].SetActive (false);
			}
		}

		// Slot backgrounds are hidden for closed slots.
		this.materiaSlotBack[0].SetActive(!CurrentWeaponData.isClosedMateria1());
		this.materiaSlotBack[1].SetActive(!CurrentWeaponData.isClosedMateria2());
		this.materiaSlotBack[2].SetActive(!CurrentWeaponData.isClosedMateria3());
		this.materiaSlotBack[3].SetActive(!CurrentWeaponData.isClosedMateria4());

		// A lock shows for a slot that is neither released nor closed, so closed slots show
		// neither lock nor background.
		this.materiaSlotLock[0].SetActive(!CurrentWeaponData.isReleaseMateria1() && !CurrentWeaponData.isClosedMateria1());
		this.materiaSlotLock[1].SetActive(!CurrentWeaponData.isReleaseMateria2() && !CurrentWeaponData.isClosedMateria2());
		this.materiaSlotLock[2].SetActive(!CurrentWeaponData.isReleaseMateria3() && !CurrentWeaponData.isClosedMateria3());
		this.materiaSlotLock[3].SetActive(!CurrentWeaponData.isReleaseMateria4() && !CurrentWeaponData.isClosedMateria4());

		// Three joints sit between the four slots, one for each adjacent pair.
		this.materiaSlotJoint[0].SetActive(CurrentWeaponData.IsJoin1);
		this.materiaSlotJoint[1].SetActive(CurrentWeaponData.IsJoin2);
		this.materiaSlotJoint[2].SetActive(CurrentWeaponData.IsJoin3);
	}

	/// <summary>
	/// 正しいマテリアの情報を取得する。
	/// </summary>
	private Rebirth1.Model.Materia getCorrectMateria(string materiaName) {
		// Builds a new Materia carrying only AssetBundleName, which is what loadIcon is given
		// here; every other field keeps its default.
		return new Rebirth1.Model.Materia () { AssetBundleName = materiaName };
	}

	/// <summary>
	/// 並べ替えボタン押下
	/// </summary>
	public void onClick_Sort ()
	{
		Logger.info ("Click => Custom_Weapon_Sort");

		// ウィンドウを開く　親オブジェクト、ソート候補、フィルタ候補をひとまず設定
		UniqueComponent<UI_SortFilterWindow> .Instance.open (this.gameObject, "Label_SortFilterWindow_Title_Weapon", this.SortList, this.FilterList, GridBase.SortType.AttackPower);

		// 並べ替えウィンドウを表示する
		UniqueComponent<MenuController> .Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow> .Instance.gameObject);
	}
	/// <summary>
	/// 武器クリック時
	/// </summary>
	/// <remarks>強化武器へ繊維</remarks>
	/// <param name="SelectedWeapon">選択武器</param>
	public void onClick_StrengthenWeaponItem(Rebirth1.Model.Weapon SelectedWeapon)
	{
		// The chosen weapon is stored in CustomSelectedWeapon before switching to
		// Menu_Custom_Weapon_Selected.
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = SelectedWeapon;
		UniqueComponent<MenuController> .Instance.select ("Menu_Custom_Weapon_Selected", true);
	}

	/// <summary>
	/// 共通オブジェクトを生成します。
	/// </summary>
	private void createCommonObject()
	{
		// 親要素を全て破棄
		this.destroyAllChilds(this.feverParent);
		// The old fever widget is destroyed first, so repeated list loads, for example after a
		// Retry, do not stack copies.
		UI_Fever.create(this.feverParent, this.feverPosition);

		// 親要素を全て破棄
		this.destroyAllChilds(this.customBoxParent);
		// Same rebuild rule for the custom box, created in its Weapon mode.
		UI_CustomBox.create(customBoxParent, customBoxPosition, UI_CustomBox.CustomType.Weapon);
	}

	/// <summary>
	/// Applies the sort, then has the grid reposition its items at once.
	/// </summary>
	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		this.onSetSort (sortInfo);
		// リポジションする
		this.Grid.Reposition();
	}

	/// <summary>
	/// Applies a sort without repositioning: it updates the label, hands the sort info and
	/// favourite flag to Grid, then refreshes every item and the top panel to show the parameter
	/// for Type1.
	/// </summary>
	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		this.sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		// ソート情報
		this.Grid.SortInfoData = sortInfo;
		// Favourite priority is taken from the sort window's first filter toggle.
		this.Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow> .Instance.IsFilterOn [0];

		// GetComponentsInChildren without the includeInactive argument reaches only active items.
		foreach (var item in this.parent.transform.GetComponentsInChildren<UI_WeaponItem>()) {
			item.setDispType (sortInfo.Type1);
		}
		// 装備中武器のソート後表示切替
		this.setDispType (sortInfo.Type1);
	}

	/// <summary>
	/// Called by name from UI_ChangeEquipWeaponSortWindow through SendMessage; sets favoritePrior
	/// on the ChangeEquipWeaponGrid attached to parent.
	/// </summary>
	public void onClick_SortPriorFavoriteOn()
	{
		// お気に入り武器優先を有効にする
		this.parent.GetComponent<ChangeEquipWeaponGrid>().favoritePrior = true;
	}
	
	/// <summary>
	/// Counterpart of onClick_SortPriorFavoriteOn, also reached through SendMessage.
	/// </summary>
	public void onClick_SortPriorFavoriteOff()
	{
		// お気に入り武器優先を無効にする
		this.parent.GetComponent<ChangeEquipWeaponGrid>().favoritePrior = false;
	}

	/// <summary>
	/// 装備する武器を変えたとき
	/// </summary>
	/// <param name="weapon">Weapon.</param>
	public void onClick_ChangeEquipWeaponItem (Rebirth1.Model.Weapon weapon)
	{
		Logger.info ("OnClick => Weapon Id : " + weapon.Id);
		// SelectWeapon is kept so that the later confirm sends this weapon.
		SelectWeapon = weapon;

		// The comparison window is created once and then reused; later taps only refresh its data
		// and display type and reactivate it.
		if (WeaponStatusComparison == null) {
			WeaponStatusComparison = UI_WeaponStatusComparison.create (gameObject, gameObject, CurrentWeaponData, SelectWeapon, UI_WeaponStatusComparison.StatusDispType.Comparision);
		} else {
			var window = WeaponStatusComparison.GetComponent<UI_WeaponStatusComparison> ();
			window.setData(CurrentWeaponData, SelectWeapon);
			window.setDispType(UI_WeaponStatusComparison.StatusDispType.Comparision);
			WeaponStatusComparison.SetActive (true);
		}
	}

	/// <summary>
	/// 決定ボタンを押下。武器を入れ替える
	/// </summary>
	public void onClick_StatusComparisonChange ()
	{
		// Confirm from the comparison window; sends the weapon stored in SelectWeapon.
		this.ChangeEquipWeapon ();
	}

	/// <summary>
	/// 装備武器の変更を通信する
	/// </summary>
	private void ChangeEquipWeapon ()
	{
		// The request carries My.SetPresetNum, so the change targets the active preset; the reply
		// arrives through onChangeEquipWeapon or onChangeEquipWeaponFailed.
		Rebirth1.Network.RequestHelper.changeEquipWeapon (this, SelectWeapon, UniqueComponent<gv>.Instance.My.SetPresetNum);
	}

	/// <summary>
	/// 装備武器の変更に成功したとき
	/// </summary>
	/// <param name="response">Response.</param>
	public void
	onChangeEquipWeapon(ChangeEquipWeaponResponse response)
	{
		// The NewWeapon from the response is stored in CustomSelectedWeapon.
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = response.NewWeapon;

		UniqueComponent<MessageBox>.Instance.open(
		Localization.Get("Caption_Menu_Custom_ChangeEquip_Weapon_Result"),
		Localization.Get("Message_Menu_Custom_ChangeEquip_Weapon_Result"), 
		MessageBox.Kind.Ok,
		delegate(MessageBox.Selected selected) {
			// The screen is left only after the player dismisses the result box.
			UniqueComponent<MenuController>.Instance.back();
		}
		);
	}

	/// <summary>
	/// 装備武器の変更に失敗したとき
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	public void
	onChangeEquipWeaponFailed(int errorCode)
	{
		Logger.error ("===call onChangeEquipWeaponFailed===");
		
		// Error code 48 opens the Error_Weapon_Not_Exist message with no retry; every other code
		// goes through the common error flow, where Retry resends the same change.
		switch (errorCode) {
		case 48:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok, null);
			break;
		default:
			MenuHelper.processCommonError (errorCode, delegate (CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title) {
					MenuHelper.changeSceneTitle();
				} else if (type == CommonErrorHelper.Type.Retry) {
					this.ChangeEquipWeapon();
				}
			});
			break;
		}
	}

	/// <summary>
	/// Registered as the back handler in onEnter.
	/// </summary>
	public void onClick_Back() {
		Logger.info ("Click => Back Button");
		// ステータス確認画面が表示されていたら、閉じるだけに
		if (WeaponStatusComparison != null && WeaponStatusComparison.activeSelf) {
			// While the comparison window is open, Back only hides it and the screen stays.
			WeaponStatusComparison.SetActive(false);
		} else {
			// Otherwise Back leaves the screen through MenuController.
			UniqueComponent<MenuController>.Instance.back();
		}
	}
}
