/*
 * Shows the friend requests this player has received and lets them accept or reject each one.
 * onEnter clears old rows, builds the custom box and asks the server for the request list;
 * onGetFriendRequestList then builds one row per received request and fades the screen in. Tapping
 * approve or reject stores the row and its request in ItemData and SelectedFriendRequest and opens
 * a Yes/No box. Only Yes sends the server call, and the success and failure callbacks later read
 * those same two fields. Failures show a message for known error codes, offer the friend-slot shop
 * when the own list is full, or go to the common error handler, whose Retry resends the same
 * request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_AcceptList : MenuContents ,AcceptFriendListener.IEventListener, RequestRejectFriendListener.IEventListener, GetFriendRequestListListener.IEventListener{

	[SerializeField]
	private GameObject parent;

	[SerializeField]
	private GameObject scrollView;

	[SerializeField]
	private GameObject customBoxParent;

	[SerializeField]
	private UILabel sortLabel;

    /// <summary>
    /// Set on each approve or reject tap; the send methods, their retries and the response handlers
    /// all read it, so it must be set before any request goes out.
    /// </summary>
    private Rebirth1.Model.FriendRequest SelectedFriendRequest{ get; set;}

	/// <summary>
	/// Sort choices offered by the sort window; stays null until onEnter builds it.
	/// </summary>
	private List<GridBase.SortType> SortList;

	/// <summary>
	/// Row last tapped; the success handlers mark this row approved or rejected.
	/// </summary>
	private UI_FriendReceiveUser ItemData;

	/// <summary>
	/// Grid component on parent, fetched in onEnter; the SortInfo overloads below store sort
	/// settings on it and reposition it.
	/// </summary>
	private FriendRequestGrid Grid;

	//--------------------------------------------------
	// MenuContents
	//--------------------------------------------------
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter (handler);

        // Sends the shared back button to this screen's onClick_Back while the screen is shown.
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		SortList = new List<GridBase.SortType>{
			GridBase.SortType.Level,
			GridBase.SortType.Login,
		};

		// Both containers are emptied before rebuilding, so entering again never stacks rows or
		// custom boxes.
		destroyAllChilds (parent);
		destroyAllChilds (customBoxParent);

		// extendFriend later reads the UI_CustomBox component from customBoxParent to refresh it
		// after a purchase.
		UI_CustomBox.create (customBoxParent, Vector3.zero, UI_CustomBox.CustomType.Friend);

		//リクエスト受信リスト取得
		RequestHelper.getFriendRequestList (this);

		Grid = parent.GetComponent<FriendRequestGrid> ();

		//ソート設定の初期化
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting (this.gameObject,"Friend",GridBase.SortType.Login, GridBase.OrderType.Ascending, false);
	}

	public override void onLeave(CompleteEventHandler handler){
		// Rows are removed on leaving, so the next onEnter starts with an empty grid.
		destroyAllChilds (parent);
		base.onLeave(handler);
    }

	public void onClick_Back()
	{
		Logger.info ("Click => onClick_IdSearch");
		UniqueComponent<MenuController>.Instance.back();
	}

	//--------------------------------------------------
	// GetFriendRequestListListener
	//--------------------------------------------------
	public void onGetFriendRequestList(List<FriendRequest> list)
	{
		// Rows are built before the fade-in starts, so the screen appears with its list already in
		// place.
		createFriendRequestList (list);
		startFadeIn ();
	}

	private void createFriendRequestList(List<FriendRequest> list)
	{
		// A reply that arrives while this screen's object is inactive builds nothing and leaves
		// parent as it is.
		if (gameObject.activeSelf == false) {
			return;
		}
		
		//destroy済の画面にアイテムを追加してるかもしれないから消す
		foreach (Transform childTransform in parent.transform) {
			// Each child is hidden at once and then handed to DelayedDestroy, so old rows stop
			// showing even if the removal itself lands later.
			childTransform.gameObject.SetActive (false);
			DelayedDestroy.destroy (childTransform.gameObject, 0f);
		}		

		foreach(FriendRequest FriendRequestData in list){
			// The list can also hold entries with IsReceive false; those get no row here.
			if( FriendRequestData.IsReceive == true ){
				UI_FriendReceiveUser.create (this.gameObject, parent, FriendRequestData, true, false);
			}
		}

		// The scroll view is reset after all rows exist, so it measures the new content.
		NGUIUtils.resetScroll (scrollView, parent);
	}

	//--------------------------------------------------
	// 招待:承認
	//--------------------------------------------------
	public void onClick_FriendApproval(UI_FriendReceiveUser item){

		//承認処理
		ItemData = item;

		// Kept for the confirm callback, acceptFriend and onAcceptFriend, which all use this
		// request rather than the row.
		SelectedFriendRequest = item.FriendRequestData;

		// This snapshot is taken on every approve tap, even one that sends no request;
		// onAcceptFriend compares the current MaxGasoline with it.
		UniqueComponent<gv>.Instance.BeforeRecoverGasoline = UniqueComponent<gv>.Instance.My.MaxGasoline;

		// A row already marked approved only gets an info box, and no request is sent.
		if(ItemData.IsApprovaled ==false ){
			// The accept call goes out only on Yes; any other choice closes the box without a
			// request.
			UniqueComponent<FriendMessageBox>.Instance.open( string.Empty, string.Format(Localization.Localize("Message_Friend_RequestApprovalConfrim"), SelectedFriendRequest.Name ) ,FriendMessageBox.Kind.YesNo, selected => {
				if( selected == FriendMessageBox.Selected.Yes){
			        this.acceptFriend();
				}
			});

			UniqueComponent<FriendMessageBox>.Instance.createFriendRequest(SelectedFriendRequest);
		}
		else{
			UniqueComponent<MessageBox>.Instance.open( string.Empty, Localization.Localize("Message_Friend_Approvaled"),MessageBox.Kind.Ok, null);
		}
		
	}

	private void acceptFriend()
	{	
		// Sends only the request Id; the reply comes back to this object's onAcceptFriend or
		// onAcceptFriendFailed.
		RequestHelper.acceptFriend (this, SelectedFriendRequest.Id);
	}

	public void onClick_FriendReject(UI_FriendReceiveUser item){

		ItemData = item;

		SelectedFriendRequest = item.FriendRequestData;
		
		// Same flow as approval: rows already rejected get only an info box, and others need a Yes
		// before the reject is sent.
		if(ItemData.IsRejected == false ){

			UniqueComponent<FriendMessageBox>.Instance.open( string.Empty, string.Format(Localization.Localize("Message_Friend_RequestRejectConfrim"),SelectedFriendRequest.Name), FriendMessageBox.Kind.YesNo , selected => {
				if( selected == FriendMessageBox.Selected.Yes){
					this.requestRejectFriend();
				}
			});

			//拒否相手のみ
			UniqueComponent<FriendMessageBox>.Instance.createFriendRequest( SelectedFriendRequest );
		}
		else{
			UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Localize("Message_Friend_Rejected"), MessageBox.Kind.Ok, null);
		}
	}

	private void requestRejectFriend()
	{		
		// Unlike acceptFriend, this passes the whole request object, not just its Id.
		RequestHelper.requestRejectFriend (this, SelectedFriendRequest);
	}

	//--------------------------------------------------
	// AcceptFriendListener
	//--------------------------------------------------
	public void onAcceptFriend(AcceptFriendResponse result)
	{
		// The reply text depends on how MaxGasoline compares with the value saved when the row was
		// tapped: equal gives a plain message, otherwise an Up or Down variant. Higher than before
		// picks Up and lower picks Down.
		if( UniqueComponent<gv>.Instance.My.MaxGasoline == UniqueComponent<gv>.Instance.BeforeRecoverGasoline )
		{
			UniqueComponent<FriendMessageBox>.Instance.open( string.Empty, string.Format ( Localization.Localize("Message_Friend_AcceptRequest"), SelectedFriendRequest.Name ), FriendMessageBox.Kind.Ok, null );
		}
		else if( UniqueComponent<gv>.Instance.My.MaxGasoline > UniqueComponent<gv>.Instance.BeforeRecoverGasoline )
		{
			UniqueComponent<FriendMessageBox>.Instance.addMessage(FriendMessageBox.AddValue.Up, string.Empty, Localization.Localize("Message_Friend_AcceptRequest") );
		}
		else if( UniqueComponent<gv>.Instance.My.MaxGasoline < UniqueComponent<gv>.Instance.BeforeRecoverGasoline )
		{
			UniqueComponent<FriendMessageBox>.Instance.addMessage(FriendMessageBox.AddValue.Down, string.Empty, Localization.Localize("Message_Friend_AcceptRequest") );
		}
		
		UniqueComponent<FriendMessageBox>.Instance.createFriendRequest(SelectedFriendRequest);
		// After this, tapping approve on the same row takes the info-box branch and sends nothing.
		ItemData.setApprovaled();
	}

	public void onAcceptFriendFailed(int errorCode)
	{
		switch (errorCode) {
			//自分側がフレンド上限
			case ErrorCode.Error_Friend_Count_Limit:
				// The player's own friend list is full, so the shop box for more friend slots
				// opens instead of an error.
				extendFriend();
				break;
			//相手側がフレンド上限
			case ErrorCode.Error_Receiver_Friend_Count_Limit:
				UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Message_CanNotAccept_OtherUserFriendListFull"), MessageBox.Kind.Ok, null);
				break;
			//承認・拒否リクエストは削除されているため処理できません   Error 14
			case ErrorCode.Error_Friend_Request_Already_Canceled:
				UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_Friend_Request_Already_Canceled"), MessageBox.Kind.Ok, null);
				break;
			//すでにリクエストは登録されています  Error 15
			case ErrorCode.Error_Friend_Request_Already_Registed:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Registed"), MessageBox.Kind.Ok, null);
				break;
			//フレンドリクエストの登録に失敗しました   Error 16
			case ErrorCode.Error_Friend_Request_Regist_Failed:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Regist_Failed"), MessageBox.Kind.Ok, null);
				break;
			//フレンドリクエストのステータス変更に失敗しました   Error 17
			case ErrorCode.Error_Friend_Request_Status_Change_Failed:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Status_Change_Failed"), MessageBox.Kind.Ok, null);
				break;
			//すでにリクエストを受け取っています  Error 18 
			case ErrorCode.Error_Friend_Request_Already_Received:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Received"), MessageBox.Kind.Ok, null);
				break;
			//すでにリクエストを送信しています  Error 19
			case ErrorCode.Error_Friend_Request_Already_Send:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Send"), MessageBox.Kind.Ok, null);
				break;
			//フレンドリクエストが存在しない   Error 20
			case ErrorCode.Error_Friend_Request_Failed:
				UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_Friend_Request_Not_Exist"), MessageBox.Kind.Ok, null);
				break;
			default:
				// Unlisted codes go to the shared handler: Title returns to the title scene, and
				// Retry calls acceptFriend again with the same SelectedFriendRequest.
				MenuHelper.processCommonError(
					errorCode,
					delegate(CommonErrorHelper.Type type) {
						if (type == CommonErrorHelper.Type.Title) {
							MenuHelper.changeSceneTitle();
						} else if (type == CommonErrorHelper.Type.Retry) {
							acceptFriend();
						}
					}
				);
				break;
		}
	}

	//--------------------------------------------------
	// RequestRejectFriendListener
	//--------------------------------------------------
	public void onRequestRejectFriend(RequestRejectFriendResponse response)
	{
		UniqueComponent<MessageBox>.Instance.open("Success", Localization.Localize("Message_Friend_RequestReject"), MessageBox.Kind.Ok, null);
		// After this, a reject tap on the same row only shows the "already rejected" box.
		ItemData.setRejected();

	}
	
	public void onRequestRejectFriendFailed(int errorCode)
	{
		switch(errorCode){
			//Error code 13	フレンドリクエストが存在しない
			case ErrorCode.Error_Friend_Request_Not_Exist:
				// This case and the next show the same text and differ only in the caption.
				UniqueComponent<MessageBox>.Instance.open( "Failed", Localization.Localize("Error_Friend_Request_Not_Exist"), MessageBox.Kind.Ok,null );
				break;
			
			case ErrorCode.Error_Friend_Request_Already_Canceled:
				UniqueComponent<MessageBox>.Instance.open( "Error", Localization.Localize("Error_Friend_Request_Not_Exist"), MessageBox.Kind.Ok,null );
				break;

			default:
				MenuHelper.processCommonError(
					errorCode,
					delegate(CommonErrorHelper.Type type) {
						if (type == CommonErrorHelper.Type.Title) {
							MenuHelper.changeSceneTitle();
						} else if (type == CommonErrorHelper.Type.Retry) {
							// Retry resends the reject for the request still stored in
							// SelectedFriendRequest.
							requestRejectFriend();
						}
					}
				);
				break;
		}
	}

	private void extendFriend()
	{
		// On Ok the custom box is refreshed through setCustomData; any other choice leaves the
		// screen as it is.
		UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendFriend, delegate(ShopMessageBox.Selected selected) {
			if (selected == ShopMessageBox.Selected.Ok) {
				customBoxParent.GetComponent<UI_CustomBox>().setCustomData();
			}
		}, Localization.Localize("Message_CanNotAccept_MyFriendListFull"));
	}


	//--------------------------------------------------
	// Sort
	//--------------------------------------------------

	public void onClick_Sort()
	{
		Logger.info ("Click => Friend_FriendAccept_Sort");	
		// SortList supplies the choices, Level and Login.
		UniqueComponent<UI_SortFilterWindow>.Instance.open(this.gameObject, Localization.Localize("Label_SortFilterWindow_Title_FriendAccept"), SortList, null);	
		// Registers the sort window as the active window with the menu controller.
		UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	public void onChangeActiveSort(GridBase.SortType sortType)
	{
		Logger.info("===call onChangeActiveSort(SortType)===");
		// This overload fetches the grid from parent itself, sets the sort type directly and
		// repositions before updating the label.
		FriendRequestGrid targetGrid = parent.GetComponent <FriendRequestGrid>();
		targetGrid.Type = sortType;
		targetGrid.Reposition();
		
		sortLabel.text = UI_FilterItem.getLabel(sortType);
	}

	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		Logger.info("===call onChangeActiveSort===");
		// onSetSort only stores the settings and the label; the Reposition call after it applies
		// them to the rows.
		onSetSort (sortInfo);
		Grid.Reposition ();
	}

	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		Logger.info("===call onSetSort===");
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Logger.info ("sortInfo"+ sortInfo);
		// Stored on the grid only; the row order changes on the grid's next Reposition.
		Grid.SortInfoData = sortInfo;
    }


}
