/*
 * Drives the gift box menu. On entry it requests the unreceived gift list, and each network
 * callback rebuilds the row container with one placeholder row per gift, sorted by numeric Id,
 * while CreateList tracks the row at each position. The history button switches between the
 * unreceived and received lists through the same request-and-rebuild path, and CurrentGiftListType
 * decides which list to ask for next. Clicking a row or the receive-all button sends a receive
 * request. The response picks a result message from the mode and count stored before the request,
 * and closing that message reloads the list. Filter choices come back from the filter window and
 * are applied to the container's GiftGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;

public class UI_GiftBox : MenuContents
	, GetGiftListListener.IEventListener
	, GetReceivedGiftListListener.IEventListener
	, ReceiveGiftListener.IEventListener {
	[SerializeField]
	private GameObject scrollView = null;
	/// <summary>
	/// Container holding every row; its children are what receive-all collects and what the
	/// GiftGrid lays out.
	/// </summary>
	[SerializeField]
	private GameObject parent = null;
	[SerializeField]
	private UILabel listTitleLabel = null;
	[SerializeField]
	private GameObject filterWindow = null;
	[SerializeField]
	private UILabel filterLabel = null;
	[SerializeField]
	private UILabel listChangeButton = null;
	/// <summary>
	/// Shown only while the unreceived list is on screen.
	/// </summary>
	[SerializeField]
	private GameObject allReceiveButton = null;
	/// <summary>
	/// Shows gift counts taken from gv, not the length of the fetched list.
	/// </summary>
	[SerializeField]
	private UILabel boxValue = null;

	/// <summary>
	/// Set by onChangeActiveFilter and read on entry to label the filter button; the active filter
	/// itself is held by the GiftGrid.
	/// </summary>
	private GridBase.ItemFilterType CurrentItemFilterType = GridBase.ItemFilterType.None;
	/// <summary>
	/// Number of gifts sent in the last receive request; compared with the server's ReceivedCount
	/// to choose the result message.
	/// </summary>
	private int ReceiveRequestCount = 0;
	/// <summary>
	/// True when the last request came from receive-all, false for a single row.
	/// </summary>
	private bool IsAllReceive = false;
	/// <summary>
	/// Gift of the last single-row request; its type and count shape the success message.
	/// </summary>
	private Gift SelectedGift = null;
	/// <summary>
	/// Which list is on screen; set by the two build methods and read by the history button to
	/// request the other list.
	/// </summary>
	private GiftListType CurrentGiftListType = GiftListType.NonReceive;
	private List<Gift>				GiftList			= null;
	private List<ReceivedGift>		ReceivedGiftList	= null;
	/// <summary>
	/// One entry per row, indexed by row position, so a built row can replace its placeholder.
	/// </summary>
	private List<GameObject>		CreateList			= null;

	private enum GiftListType{
		NonReceive,
		Received
	};

	/// <summary>
	/// Registers the back handler and asks for the unreceived list; the screen fades in only after
	/// onGetGiftList has built the rows.
	/// </summary>
	public override void onEnter( MenuContents.CompleteEventHandler handler ) {
		base.onEnter( handler );

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler( this.onClick_Back );

		var grid = this.parent.GetComponent<UIGrid>();
		var panel = this.scrollView.GetComponent<UIPanel>();
		RequestHelper.getGiftList( this );
		this.filterLabel.text = UI_FilterItem.getLabel( this.CurrentItemFilterType );

	}


	/// <summary>
	/// Rows are destroyed and the list references dropped before the base leave runs; the next
	/// entry fetches everything again.
	/// </summary>
	public override void onLeave( MenuContents.CompleteEventHandler handler ) {
		this.destroyAllChilds( this.parent );
		GiftList		= null;
		ReceivedGiftList= null;
		CreateList  	= null;
		base.onLeave( handler );
	}

	public void	onClick_Back() {
		UniqueComponent<MenuController>.Instance.back();
	}

	/// <summary>
	/// Callback for getGiftList, reached on entry, from the history button, and after a receive
	/// result is closed.
	/// </summary>
	public void onGetGiftList(List<Gift> list) {
		this.GiftList = list;
		boxValue.text = string.Format( Localization.Get("Label_UI_CustomBox_Value"), UniqueComponent<gv>.Instance.My.GiftCount, UniqueComponent<gv>.Instance.My.LimitedGiftCount);
		this.createGiftList( list, GiftListType.NonReceive );
		this.startFadeIn();
	}

	/// <summary>
	/// Routes the failure through the common error handler and returns to the title scene when that
	/// handler reports the Title type.
	/// </summary>
	public void onGetGiftListFailed() {
		Logger.info("ギフト一覧取得に失敗");

		// エラーハンドリング
		MenuHelper.processCommonError( 218, ( CommonErrorHelper.Type type ) => {
			if( type == CommonErrorHelper.Type.Title ) {
				MenuHelper.changeSceneTitle();
			}
		} );
	}

	/// <summary>
	/// Rebuilds the rows for unreceived gifts, marks that list as current and shows the receive-all
	/// button.
	/// </summary>
	private void createGiftList(List<Gift> list, GiftListType giftListType) {
		this.CurrentGiftListType = GiftListType.NonReceive;
		this.allReceiveButton.SetActive(true);
		this.listChangeButton.text = Localization.Get("Label_Menu_Gift_ReceiveHistory");
		this.listTitleLabel.text = Localization.Get("Label_Menu_Home_GiftBox_ListTitle");

		this.destroyAllChilds( this.parent );

		// Ids are strings compared as integers, so Id "9" sorts before "10"; a plain string
		// comparison would put "10" first.
		list.Sort((x, y) => {
			return int.Parse(x.Id) - int.Parse(y.Id);
		});

		this.CreateList = new List<GameObject>();
		this.GiftList = list;
		this.ReceivedGiftList = null;
		// Each row starts as a placeholder (last argument true); UI_GiftBoxItem builds the real
		// row later and reports it through onCreate_GiftBoxItem, which writes into CreateList at
		// the row's index.
		for(int i = 0; i < list.Count; i++) {
			this.CreateList.Add(
				UI_GiftBoxItem.create( gameObject, this.parent, list[ i ] ,i, true)
			);
		}
		NGUIUtils.resetScroll( this.scrollView, this.parent );
	}

	#region ReceivedGift

	/// <summary>
	/// Callback for getReceivedGiftList, which only the history button requests.
	/// </summary>
	public void onGetReceivedGiftList(List<ReceivedGift> list) {
		this.createReceivedGiftList( list );
	}

	public void onGetReceivedGiftListFailed() {
		Logger.info("受取済みギフト一覧取得に失敗");

		// エラーハンドリング
		MenuHelper.processCommonError( 218, ( CommonErrorHelper.Type type ) => {
			if( type == CommonErrorHelper.Type.Title ) {
				MenuHelper.changeSceneTitle();
			}
		} );
	}

	/// <summary>
	/// Mirror of createGiftList for already received gifts: it hides receive-all and relabels the
	/// toggle button to lead back to the unreceived list.
	/// </summary>
	private void createReceivedGiftList(List<ReceivedGift> list) {
		this.CurrentGiftListType = GiftListType.Received;
		this.allReceiveButton.SetActive( false );
		this.listChangeButton.text = Localization.Get("Label_Menu_Gift_NonReceive");
		this.listTitleLabel.text = Localization.Get("Label_Menu_Home_GiftBox_ListTitle_Log");

		this.destroyAllChilds( this.parent );

		list.Sort((x, y) => {
			return int.Parse(x.Id) - int.Parse(y.Id);
		});

		this.CreateList = new List<GameObject>();
		this.GiftList = null;
		this.ReceivedGiftList = list;
		for( int i = 0; i < list.Count; i++ ) {
			this.CreateList.Add(
				UI_GiftBoxItem.create( gameObject, this.parent, list[ i ] ,i, true)
			);
		}
		NGUIUtils.resetScroll( this.scrollView, this.parent );
	}

	/// <summary>
	/// Called by a placeholder once its real row exists; Index is the position given at creation,
	/// so the new object takes the placeholder's slot in CreateList.
	/// </summary>
	public void onCreate_GiftBoxItem(UI_GiftBoxItem item, GameObject go) {
		this.CreateList[ item.Index ] = go;
	}

	#endregion ReceivedGift

	private bool isEqualItemType(GridBase.ItemFilterType filterType, GameEnum.Item itemType) {
		switch(filterType) {
		case GridBase.ItemFilterType.Bike:
			if(itemType == GameEnum.Item.Bike)
				return true;
			break;
		case GridBase.ItemFilterType.Consume:
			if(itemType == GameEnum.Item.Consume)
				return true;
			break;
		case GridBase.ItemFilterType.Crystal:
			if(itemType == GameEnum.Item.Crystal)
				return true;
			break;
		case GridBase.ItemFilterType.Gil:
			if(itemType == GameEnum.Item.Gil)
				return true;
			break;
		case GridBase.ItemFilterType.Icon:
			if(itemType == GameEnum.Item.Icon)
				return true;
			break;
		case GridBase.ItemFilterType.Materia:
			if(itemType == GameEnum.Item.Materia)
				return true;
			break;
		case GridBase.ItemFilterType.Material:
			if(itemType == GameEnum.Item.Material || itemType == GameEnum.Item.Consume)
				return true;
			break;
		case GridBase.ItemFilterType.Supporter:
			if(itemType == GameEnum.Item.Supporter)
				return true;
			break;
		case GridBase.ItemFilterType.Weapon:
			if(itemType == GameEnum.Item.Weapon)
				return true;
			break;
		}

		return false;
	}

	/// <summary>
	/// Reached through SendMessage from a row's onClick_ListItem. The method records single-receive
	/// mode with a count of one before sending, because onReceiveGift reads these fields.
	/// </summary>
	private void onClick_GiftBoxItem(Gift gift) {
		this.SelectedGift = gift;
		this.IsAllReceive = false;
		this.ReceiveRequestCount = 1;

		RequestHelper.receiveGift( this, new List<Gift>() {
			gift
		});
	}

	/// <summary>
	/// Collects the gift of every row that is active in the hierarchy. Inactive rows are left out,
	/// while placeholder rows are included because they also carry GiftData.
	/// </summary>
	public void onClick_GetAllButton() {
		//受取り可能リストなければ関数抜ける
		if( this.parent.transform.childCount < 1 ) {
			return;
		}
		//隙間のないリストを作成
		List<Gift> list =  new List<Gift>();

		foreach( Transform child in parent.transform ) {
			if( !child.gameObject.activeInHierarchy) {
				continue;
			}
			var item = child.GetComponent<UI_GiftBoxItem>();
			list.Add( item.GiftData );
		}

		// All rows may be inactive, which leaves the list empty; no request is sent then.
		if( list.Count < 1 ) {
			return;
		}
		// Mode and count are stored before the request because onReceiveGift compares them with
		// the response.
		this.IsAllReceive = true;
		this.ReceiveRequestCount = list.Count;

		RequestHelper.receiveGift( this, list );
	}

	/// <summary>
	/// Clears the rows at once and requests the other list. The matching build callback flips
	/// CurrentGiftListType, so if the request fails, the screen stays empty and the type is
	/// unchanged.
	/// </summary>
	public void onClick_HistoryButton() {
		this.destroyAllChilds( this.parent );
		
		NGUIUtils.resetScroll( this.scrollView );
		if( this.CurrentGiftListType == GiftListType.NonReceive ) {
			RequestHelper.getReceivedGiftList( this );
		}
		else {
			RequestHelper.getGiftList( this );
		}
	}

	/// <summary>
	/// Opens the filter window and registers it with MenuController as the active window;
	/// UI_GiftFilterWindow rebuilds its entries in OnEnable.
	/// </summary>
	public void onClick_FilterButton() {
		Logger.info( "Click => Filter" );

		this.filterWindow.gameObject.SetActive( true );
		UniqueComponent<MenuController>.Instance.SetActiveWindow( this.filterWindow );
	}

	public void onReceiveGift(ReceiveGiftResponse response) {
		string massage = string.Empty;
		if(this.IsAllReceive) {
			// For receive-all, the result depends on how many gifts the server received. If every
			// requested gift was received, the all-received text is shown; none gives the
			// not-possible text; anything in between, such as 3 of 5, gives the partial text.
			if(this.ReceiveRequestCount == response.ReceivedCount)
				massage = Localization.Get("Message_Menu_Gift_AllReceived");
			else if(response.ReceivedCount == 0)
				massage = Localization.Get("Message_Menu_Gift_AllReceivedNotPossible");
			else
				massage = Localization.Get("Message_Menu_Gift_AllReceivedOnlyPossible");
		}
		else {
			// For a single gift, a received count of zero shows the expired message.
			if(response.ReceivedCount == 0) {
				massage = Localization.Get("Error_Gift_Receive_Already_Expired");
			}
			else {
				// Gil, AP and the default case format a count; Crystal uses the gem label as its
				// name; Supporter shows only the localized name.
				switch(this.SelectedGift.ItemType) {
				case GameEnum.Item.Gil:
					massage = string.Format(
						Localization.Get("Message_Menu_Gift_Received_Gil"),
						this.SelectedGift.Count);
					break;
				case GameEnum.Item.Crystal:
					massage = string.Format(
						Localization.Get("Message_Menu_Gift_Received"),
						Localization.Get("Label_Menu_Gift_Jem"),
						this.SelectedGift.Count);
					break;
				case GameEnum.Item.AchievementPoint:
					massage = string.Format(
						Localization.Get("Message_Menu_Gift_Received_AP"),
						this.SelectedGift.Count);
					break;
				case GameEnum.Item.Supporter:
					massage = string.Format(
					Localization.Get("Message_Menu_Gift_Received_Supporter"),
					Localization.Get(this.SelectedGift.Name));
					break;
				default:
					massage = string.Format(
						Localization.Get("Message_Menu_Gift_Received"),
						Localization.Get(this.SelectedGift.Name),
						this.SelectedGift.Count);
					break;
				}
			}
		}


		// Closing the box reloads the unreceived list, which rebuilds every row, and then opens
		// CustomEquipment when gv's CustomEquipmentList is non-empty.
		UniqueComponent<MessageBox>.Instance.open(
			"Success",
			massage,
			MessageBox.Kind.Ok,
			( MessageBox.Selected selected ) => {
				RequestHelper.getGiftList( this );
				if( UniqueComponent<gv>.Instance.CustomEquipmentList != null && UniqueComponent<gv>.Instance.CustomEquipmentList.Count > 0){
					UniqueComponent<CustomEquipment>.Instance.open(null);
				}
			},
			MessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Label_MessageBox_Yes",
			"Label_MessageBox_No"
		);
		// The achievement bar opens right away, not after the message box is closed.
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) { UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount); }
	}

	public void onReceiveGiftFailed(int errorCode) {
		Logger.error("===call onReceiveGiftFailed===");

		// Listed error codes get a specific message; any other code goes through the common error
		// handler.
		switch(errorCode) {
			case 28:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Not_Type_Gift"),
					MessageBox.Kind.Ok,
					null, MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
					);
				break;
			case 30:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Gift_Update_Failed"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
					);
				break;
			case 37:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Gift_Not_Exist"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No");
				break;
			// The three capacity cases (212, 213, 210) share one rule. While the player's current
			// limit is below the matching gv extend limit, a shop box offers the extension;
			// otherwise the matching ExtendLimit message is shown.
			case 212:
				if(UniqueComponent<gv>.Instance.My.LimitedWeaponCount < UniqueComponent<gv>.Instance.ExtendWeaponLimit)
					this.openShopMessageBox(GameEnum.Shop.ExtendWeapon, "Error_Over_Weapon_Count");
				else
					UniqueComponent<MessageBox>.Instance.open(
						"Error_Message",
						Localization.Localize("Error_Over_Weapon_Count_ExtendWeaponLimit"),
						MessageBox.Kind.Ok,
						null,
						MessageBox.Selected.No,
						"Label_MessageBox_Ok",
						"Label_MessageBox_Yes",
						"Label_MessageBox_No"
						);
				break;
			case 213:
				if(UniqueComponent<gv>.Instance.My.LimitedBikeCount < UniqueComponent<gv>.Instance.ExtendBikeLimit)
					this.openShopMessageBox(GameEnum.Shop.ExtendBike, "Error_Over_Bike_Count");
				else{
					UniqueComponent<MessageBox>.Instance.open(
						"Error_Message",
						Localization.Localize("Error_Over_Bike_Count_ExtendBikeLimit"),
						MessageBox.Kind.Ok,
						null,
						MessageBox.Selected.No,
						"Label_MessageBox_Ok",
						"Label_MessageBox_Yes",
						"Label_MessageBox_No"
						);
				}
				break;
			case 210:
				if(UniqueComponent<gv>.Instance.My.LimitedMateriaCount < UniqueComponent<gv>.Instance.ExtendMateriaLimit)
					this.openShopMessageBox(GameEnum.Shop.ExtendMateria, "Error_Over_Materia_Count");
				else {
					UniqueComponent<MessageBox>.Instance.open(
						"Error_Message",
						Localization.Localize("Error_Over_Materia_Count_ExtendMateriaLimit"),
						MessageBox.Kind.Ok,
						null,
						MessageBox.Selected.No,
						"Label_MessageBox_Ok",
						"Label_MessageBox_Yes",
						"Label_MessageBox_No"
						);
				}
				break;
			case 237:
				UniqueComponent<MessageBox>.Instance.open("Error_Message", 
					Localization.Localize("Error_Over_Gem_Limit"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
					);
				break;
			case 266:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Over_Achievement_Point_Count"),
					MessageBox.Kind.Ok,
					null, MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
					);
				break;
			default:
				MenuHelper.processCommonError( errorCode, ( CommonErrorHelper.Type type ) => {
					if( type == CommonErrorHelper.Type.Title ) {
						MenuHelper.changeSceneTitle();
					}
				} );
				break;
		}
	}

	/// <summary>
	/// Shows the shop box for the given shop type, with the localized text of beforeMessageId.
	/// </summary>
	private void openShopMessageBox(GameEnum.Shop shopType, string beforeMessageId) {
		UniqueComponent<ShopMessageBox>.Instance.open(
			shopType,
			(ShopMessageBox.Selected selected) => {
				if(selected == ShopMessageBox.Selected.Ok) { }
			},
			Localization.Localize(beforeMessageId)
		);
	}

	/// <summary>
	/// Called by UI_GiftFilterWindow through SendMessage. It hides the window, updates the label
	/// and hands the filter to the container's GiftGrid, whose Reposition lays the rows out again.
	/// </summary>
	public void onChangeActiveFilter(GridBase.ItemFilterType itemType) {
		this.filterWindow.gameObject.SetActive( false );
		this.filterLabel.text = UI_FilterItem.getLabel( itemType );

		this.CurrentItemFilterType = itemType;
		var giftGrid = this.parent.GetComponent<GiftGrid>();
		giftGrid.ItemFilter = itemType;
		giftGrid.Reposition();
	}

}
