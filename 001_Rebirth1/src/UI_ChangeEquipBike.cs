/*
 * Runs the menu screen for changing the bike equipped in the player's active preset. Entering
 * builds the sort choices and filter labels, sets up the shared sort/filter window and requests
 * the bike list. The list callback rebuilds the common widgets, fills the grid, puts the preset's
 * equipped bike into the "current bike" panel instead of the grid, and only then fades in. Tapping
 * a grid item opens a comparison panel, which is reused on later taps; confirming from it sends
 * the change request for the active preset number, and success shows a message and goes back. A
 * sort change updates the grid, every item's displayed stat and the current panel together.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_ChangeEquipBike : MenuContents
				, ChangeEquipBikeListener.IEventListener
				, GetBikeListListener.IEventListener
{
		[SerializeField]
		private GameObject scrollView;

		[SerializeField]
		private GameObject bikeParent;

		[SerializeField]
		private GameObject sortWindow;

		[SerializeField]
		private GameObject bikeBoxParent;

		[SerializeField]
		private Vector3 bikeBoxPosition;

		[SerializeField]
		private GameObject feverParent;

		[SerializeField]
		private Vector3 feverPosition;

    [SerializeField]
    private UILabel sortLabel;

    [SerializeField]
    private UILabel currentBikeName;

    [SerializeField]
    private UISprite currentBikeIcon;

    [SerializeField]
    private UISprite currentBikeIconBg;

    [SerializeField]
    private GameObject currentBikeEquip;

    [SerializeField]
    private GameObject currentBikeProtect;

    [SerializeField]
    private GameObject currentBikeNew;

    [SerializeField]
    private GameObject currentBikeAntiEnemy;

    [SerializeField]
    private UISprite currentBikeRarity;

    [SerializeField]
    private UILabel currentBikeLevel;

    [SerializeField]
    private GameObject parameter;

    [SerializeField]
    private UILabel parameterLabel;

    [SerializeField]
    private UILabel parameterValue;

    [SerializeField]
    private UISprite element;

    [SerializeField]
    private UISprite elementText;

    [SerializeField]
    private GameObject overLimitObject;

    [SerializeField]
    private UILabel overLimitLabel;

    [SerializeField]
    private GameObject makoCompositionObject;

    [SerializeField]
    private UILabel makoCompositionLabel;

    /// <summary>
    /// Set only in createBikeList, when a listed bike matches the active preset's EquipBikeId;
    /// otherwise it keeps its earlier value, which may be null. setDispType checks for null before
    /// using it.
    /// </summary>
    private Bike CurrentBikeData { get; set; }

		/// <summary>
		/// The bike last tapped in the grid; changeEquipBike sends this value, including on a retry
		/// after an error.
		/// </summary>
		private Bike SelectBike { get; set; }

		/// <summary>
		/// Rebuilt on every onEnter and passed to the sort window in this order; onLeave sets it to
		/// null.
		/// </summary>
		private List<GridBase.SortType> SortList;
		private string[] FilterList;
		private BikeGrid Grid;

		/// <summary>
		/// Created on the first item tap and then kept, so later taps reuse the same panel;
		/// onClick_Back checks whether it is active to decide what Back does.
		/// </summary>
		private GameObject BikeStatusComparison
		{
				get; set;
		}

		public override void onEnter (MenuContents.CompleteEventHandler handler)
		{
				base.onEnter (handler);

				// Back is routed here so that it can close the comparison panel before leaving the
				// screen.
				UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);

				SortList = new List<GridBase.SortType> ();
				SortList.Add (GridBase.SortType.GetTiming);
				SortList.Add (GridBase.SortType.Sort);
				SortList.Add (GridBase.SortType.Rarity);
				SortList.Add (GridBase.SortType.Dummy);
				SortList.Add (GridBase.SortType.HitPoint);
				SortList.Add (GridBase.SortType.Handling);
				SortList.Add (GridBase.SortType.Acceleration);
				SortList.Add (GridBase.SortType.Dummy);
				SortList.Add (GridBase.SortType.Level);
				SortList.Add (GridBase.SortType.MaxLevel);
				SortList.Add (GridBase.SortType.Dummy);
				SortList.Add (GridBase.SortType.Dummy);
				SortList.Add (GridBase.SortType.DefenceElementPhysical);
				SortList.Add (GridBase.SortType.DefenceElementFire);
				SortList.Add (GridBase.SortType.DefenceElementThunder);
				SortList.Add (GridBase.SortType.DefenceElementFreeze);
				SortList.Add (GridBase.SortType.DefenceElementWater);
				SortList.Add (GridBase.SortType.DefenceElementAir);
				SortList.Add (GridBase.SortType.DefenceElementEarth);
				SortList.Add (GridBase.SortType.DefenceElementGravity);
				SortList.Add (GridBase.SortType.DefenceElementPoison);
				SortList.Add (GridBase.SortType.DefenceElementHoly);
				SortList.Add (GridBase.SortType.DefenceElementNone);

				// The indices matter: onSetSort treats IsFilterOn[0] as favorite priority and
				// IsFilterOn[1] as the strengthen filter.
				FilterList = new string[2];
				FilterList [0] = "Label_SortFilterWindow_FilterFavorite";
				FilterList [1] = "Label_SortFilterWindow_FilterStrengthen";

				// Must be set before the list arrives, because createBikeList sorts with
				// Grid.customSort and reads Grid.SortInfoData.
				Grid = bikeParent.GetComponent<BikeGrid> ();

				UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting (gameObject, "HaveBike", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending,false);
				// The reply arrives through onGetBikeList or onGetBikeListFailed; the screen fades
				// in only on success.
				RequestHelper.getBikeList (this);
		}

		public override void onLeave (MenuContents.CompleteEventHandler handler)
		{
				// Clears every generated child so the next entry rebuilds from scratch; Grid,
				// CurrentBikeData and the comparison panel are not reset here.
				destroyAllChilds (bikeParent);
				destroyAllChilds (bikeBoxParent);
				destroyAllChilds (feverParent);
				SortList = null;
				base.onLeave (handler);
		}

		private void createCommonObject ()
		{
				// Each parent is cleared before creating into it, so a repeated list response does
				// not stack duplicate widgets.
				destroyAllChilds (bikeBoxParent);
				UI_CustomBox.create (bikeBoxParent, bikeBoxPosition, UI_CustomBox.CustomType.Bike);

				destroyAllChilds (feverParent);
				UI_Fever.create (feverParent, feverPosition);
		}

		private void createBikeList (List<Bike> list)
		{
				// If the screen was deactivated before the reply arrived, the grid is not built,
				// although onGetBikeList still creates the common objects and calls startFadeIn.
				if (!gameObject.activeSelf) {
						return;
				}
				destroyAllChilds (bikeParent);
				// Sorts the caller's list in place, so items are created in the grid's current
				// sort order.
				list.Sort (Grid.customSort);

				for (int i = 0; i < list.Count; i++) {
						// The bounds check guards the preset index: with PresetList.Count 3 and
						// SetPresetNum 3 the test fails, no bike is taken as current, and every
						// bike becomes a grid item.
						if (UniqueComponent<gv>.Instance.My.SetPresetNum < UniqueComponent<gv>.Instance.My.PresetList.Count && 
								list [i].Id == UniqueComponent<gv>.Instance.My.PresetList [UniqueComponent<gv>.Instance.My.SetPresetNum].EquipBikeId) {
								CurrentBikeData = list [i];
								setCurrentBikeData ();
						} else {
								// The two strings name this class's public methods onCreate_Item
								// and onClick_ChangeEquipBikeItem, so keep them in step if either
								// is renamed.
								UI_BikeItem item = UI_BikeItem.create (bikeParent, gameObject, list [i], "onCreate_Item", "onClick_ChangeEquipBikeItem", UI_BikeItem.DispType.HitPoint);
								// Replaces the HitPoint display given at creation with the stat of
								// the current primary sort.
								item.setDispType (Grid.SortInfoData.Type1);
						}
				}


				NGUIUtils.resetScroll (scrollView, bikeParent);
		}

		/// <summary>
		/// Called once for each created item so the grid can apply its current filter to that item.
		/// </summary>
		public void onCreate_Item (UI_BikeItem item)
		{
				Grid.setEnableFilter (item.BikeData, item);
		}

		private void setCurrentBikeData ()
		{
				currentBikeName.text = Localization.Get (CurrentBikeData.Name);

				AssetBundleHelper.Instance.loadIcon (currentBikeIcon.gameObject, CurrentBikeData);
				currentBikeIconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Bike, CurrentBikeData.Rarity);

				// The equip marker shows when the bike is either the main equipped bike or used in
				// any preset.
				currentBikeEquip.SetActive (CurrentBikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || UniqueComponent<gv>.Instance.My.isPresetBike (CurrentBikeData.Id));
				// The preset style applies only when the bike is in a preset but is not the main
				// equipped bike; for the main bike this is false even if a preset also uses it.
				MenuHelper.setPresetEquip (currentBikeEquip, CurrentBikeData.Id != UniqueComponent<gv>.Instance.My.EquipBikeId && UniqueComponent<gv>.Instance.My.isPresetBike (CurrentBikeData.Id));

				currentBikeProtect.SetActive (CurrentBikeData.Protected);
				currentBikeNew.SetActive (CurrentBikeData.IsNew);
				currentBikeAntiEnemy.SetActive (CurrentBikeData.isAntiEnemyEnable (UniqueComponent<gv>.Instance.Now.ServerTime));
				currentBikeRarity.spriteName = MenuHelper.getRaritySpriteName (CurrentBikeData.Rarity);
				// Shows level over current limit, e.g. Level 35 and CurrentLimitLevel 50 give
				// "35/50".
				currentBikeLevel.text = string.Format ("{0}/{1}", CurrentBikeData.Level, CurrentBikeData.CurrentLimitLevel);
				
				setDispType (Grid.SortInfoData.Type1);

				// The marker shows only for a count above zero, but the label text below is filled
				// in either way.
				overLimitObject.SetActive (CurrentBikeData.CompositionCount > 0);
				overLimitLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), CurrentBikeData.CompositionCount);
				makoCompositionObject.SetActive (CurrentBikeData.MakoCompositionFrameCount > 0);
				makoCompositionLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"),
				                                           		CurrentBikeData.MakoCompositionFrameCount);
		}

		#region UI method

		/// <summary>
		/// Chooses which stat the current-bike panel shows for a sort type. Sort types without
		/// their own case, such as Rarity, Level or GetTiming, fall through to the hit point
		/// display.
		/// </summary>
		public void setDispType (GridBase.SortType sortType)
		{
				if (CurrentBikeData == null) {
						return;
				}

				switch (sortType) 
				{
						case GridBase.SortType.Handling:
								element.gameObject.SetActive(false);
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Handling");
								parameterValue.text = CurrentBikeData.Handling.ToString ();
								break;
						case GridBase.SortType.Acceleration :
								element.gameObject.SetActive(false);
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Acceleration");
								parameterValue.text = CurrentBikeData.Acceleration.ToString ();
								break;
						case GridBase.SortType.Defence:
								element.gameObject.SetActive(false);
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_TotalDefence");
								parameterValue.text = CurrentBikeData.getTotalDefence ().ToString ();
								break;
						// Physical uses fixed sprite names and the plain Defence value, not the
						// DefenceElement array.
						case GridBase.SortType.DefenceElementPhysical:
								element.gameObject.SetActive(true);
								element.spriteName = "icon_mt10a";
								elementText.spriteName = "ic_ele0010";
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Defence");
								parameterValue.text = CurrentBikeData.Defence.ToString ();
								break;
						case GridBase.SortType.DefenceElementFire :
						case GridBase.SortType.DefenceElementThunder :
						case GridBase.SortType.DefenceElementFreeze :
						case GridBase.SortType.DefenceElementWater :
						case GridBase.SortType.DefenceElementAir :
						case GridBase.SortType.DefenceElementEarth :
						case GridBase.SortType.DefenceElementGravity :
						case GridBase.SortType.DefenceElementPoison :
						case GridBase.SortType.DefenceElementHoly :
						case GridBase.SortType.DefenceElementNone :
								// The converted element, cast to int, indexes DefenceElement, so
								// the enum values must match the array positions.
								GameEnum.Element elementType = MenuHelper.convertSortTypeToElement (sortType);
				                element.gameObject.SetActive(true);
								element.spriteName = MenuHelper.getElementTypeSpriteName(elementType);
								elementText.spriteName = MenuHelper.getElementTypeTextSpriteName(elementType);
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Defence");
								parameterValue.text = CurrentBikeData.DefenceElement [(int)elementType].ToString ();
								break;
            case GridBase.SortType.HitPoint:
            default:
								element.gameObject.SetActive(false);
								parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_HitPoint");
								parameterValue.text = CurrentBikeData.HitPoint.ToString ();
								break;
						}
		}

		#endregion UI method
		#region GetBikeListListener.IEventListener

		public void onGetBikeList (List<Bike> list)
		{
				Logger.info ("===call onGetBikeList===");

				createCommonObject ();
				createBikeList (list);
				startFadeIn ();
		}

		public void onGetBikeListFailed ()
		{
				Logger.error ("===call onGetBikeListFailed===");

				// Only a Title result acts here, by returning to the title scene; any other result
				// leaves this screen unfaded with no list.
				MenuHelper.processCommonError (218, (CommonErrorHelper.Type type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle();
						}
				});
		}

		#endregion GetBikeListListener.IEventListener

		#region Sort

		#region UI

		public void onClick_Sort ()
		{
				Logger.info ("Click => Custom_Bike_Sort");
				// Registering the window as the active window follows the opening call.
				UniqueComponent<UI_SortFilterWindow>.Instance.open (gameObject, "Label_SortFilterWindow_Title_Bike", SortList, FilterList, GridBase.SortType.Defence);
				UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
		}

		/// <summary>
		/// Differs from onSetSort only in also repositioning the grid, so items move into the new
		/// order.
		/// </summary>
		public void onChangeActiveSort (GridBase.SortInfo sortInfo)
		{
				onSetSort (sortInfo);
				Grid.Reposition ();
		}

		public void onSetSort (GridBase.SortInfo sortInfo)
		{
				sortLabel.text = UI_FilterItem.getLabel (sortInfo.Type1);
				Grid.SortInfoData = sortInfo;
				// Reads the filter flags from the shared window at the moment of the call, not
				// from the sortInfo argument.
				Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn [0];
				if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn [1]) {
						Grid.BikeFilter = GridBase.BikeFilterType.IsStrengthen;
				} else {
						Grid.BikeFilter = GridBase.BikeFilterType.All;
				}

				// Items already in the grid are updated in place; new items pick up the type in
				// createBikeList.
				UI_BikeItem[] itemList = bikeParent.transform.GetComponentsInChildren<UI_BikeItem> ();
				foreach (UI_BikeItem item in itemList) {
						item.setDispType (sortInfo.Type1);
				}
				setDispType (sortInfo.Type1);
		}

		/// <summary>
		/// Hides the sortWindow object and changes only FavoritePrior, leaving the sort type and
		/// bike filter as they were.
		/// </summary>
		public void onChangeFavoritePrior (bool favoritePrior)
		{
				Logger.info ("===call onChangeFavoritePrior===");

				sortWindow.SetActive (false);
				BikeGrid bikeGrid = bikeParent.GetComponent<BikeGrid> ();
				bikeGrid.FavoritePrior = favoritePrior;

				bikeGrid.Reposition ();
		}

		#endregion Sort

		#endregion UI

		#region Event

		/// <summary>
		/// The first tap creates the comparison panel with the current and the selected bike; later
		/// taps refresh that panel's data and mode and show it again. CurrentBikeData may still be
		/// null if no preset bike matched.
		/// </summary>
		public void onClick_ChangeEquipBikeItem (Bike bike)
		{
				Logger.info ("OnClick => Bike Id : " + bike.Id);
				SelectBike = bike;
				if(BikeStatusComparison == null) {
						BikeStatusComparison = UI_BikeStatusComparison.create (gameObject, gameObject, CurrentBikeData, SelectBike, UI_BikeStatusComparison.StatusDispType.Comparision);
				}
				else {
						var comp = BikeStatusComparison.GetComponent<UI_BikeStatusComparison> ();
						comp.setData (CurrentBikeData, SelectBike);
						comp.setDispType (UI_BikeStatusComparison.StatusDispType.Comparision);
						BikeStatusComparison.SetActive(true);
				}
		}

		/// <summary>
		/// Confirmation from the comparison panel starts the equip request.
		/// </summary>
		public void onClick_StatusComparisonChange ()
		{
				changeEquipBike ();
		}

		#endregion Event

		#region Request

		private void changeEquipBike ()
		{
				// The preset number is read when the request is sent, so a retry uses whatever
				// preset is active at that time.
				RequestHelper.changeEquipBike (this, SelectBike, UniqueComponent<gv>.Instance.My.SetPresetNum);
		}

		#endregion Request

		#region ChangeEquipBikeEventListener

		public void onChangeEquipBike (ChangeEquipBikeResponse response)
		{
				//自身の現在装備バイクの更新
				UniqueComponent<gv>.Instance.CustomSelectedBike = response.NewBike;

				// The callback ignores which button was pressed; closing the message always goes
				// back one menu.
				UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Caption_Menu_Custom_ChangeEquip_Bike_Result"), Localization.Get ("Message_Menu_Custom_ChangeEquip_Bike_Result"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected) {
						UniqueComponent<MenuController>.Instance.back ();
				}, MessageBox.Selected.No);
		}

		public void onChangeEquipBikeFailed (int errorCode)
		{
				Logger.error ("===call onChangeEquipBikeFailed===");
				// Code 40 shows a "bike does not exist" message and stays on the screen; other
				// codes use the common handling, where Retry sends the same request again.
				switch (errorCode) {
						case 40 :
								UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), Localization.Get ("Error_Bike_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No);
								break;
						default :
								MenuHelper.processCommonError (errorCode, (CommonErrorHelper.Type type) => {
										if (type == CommonErrorHelper.Type.Title) {
												MenuHelper.changeSceneTitle();
										} else if (type == CommonErrorHelper.Type.Retry) {
												changeEquipBike();
										}
								});
								break;
				}
		}

		#endregion ChangeEquipBikeEventListener

		/// <summary>
		/// Back closes a visible comparison panel first; only when no panel is shown does it leave
		/// the screen.
		/// </summary>
		public void onClick_Back ()
		{
				Logger.info ("Click => Back Button");

				if (BikeStatusComparison != null && BikeStatusComparison.activeSelf) {
						BikeStatusComparison.SetActive (false);
				} else {
						UniqueComponent<MenuController>.Instance.back ();
				}
		}
}
