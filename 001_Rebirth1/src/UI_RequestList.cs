/*
 * Shows the friend requests the player has sent and lets each one be withdrawn. On entering, the
 * screen clears old rows, asks the server for the request list and sets up sorting. The list
 * callback then rebuilds rows for requests whose IsReceive is false and fades the screen in. A
 * cancel goes from a row click through a yes/no box to a server call. The clicked row and its
 * request are kept in fields, so the success callback can mark that row and a retry can resend the
 * same request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;

public class UI_RequestList : MenuContents
	, RequestCancelFriendListener.IEventListener
	, GetFriendRequestListListener.IEventListener
{
	[SerializeField] private GameObject	parent;
	[SerializeField] private GameObject	scrollView;
	[SerializeField] private GameObject	customBoxParent;
	[SerializeField] private UILabel	sortLabel;

	/// <summary>
	/// Row from the most recent cancel click; onRequestCancelFriend marks this row as canceled, so
	/// it has to point at the row whose request was sent.
	/// </summary>
	UI_FriendReceiveUser ItemData;
	/// <summary>
	/// Request sent by requestCancelFriend; set in onClick_FriendCancel and reused unchanged when a
	/// common-error retry resends the cancel.
	/// </summary>
	FriendRequest SelectedFriendRequest{get;set;}
	private FriendRequestGrid Grid;

	private List<GridBase.SortType> SortList;

	public override void onEnter( MenuContents.CompleteEventHandler handler )
	{
		base.onEnter(handler);
		
		UniqueComponent< CommonInformation >.Instance.setClickBackHandler( onClick_Back );

		SortList = new List<GridBase.SortType>(){
			GridBase.SortType.Level,
			GridBase.SortType.Login,
		};

		// Both containers are emptied before anything is added, so re-entering the screen does not
		// stack rows or custom boxes from an earlier visit.
		destroyAllChilds(parent);
		destroyAllChilds(customBoxParent);
		UI_CustomBox.create(customBoxParent, Vector3.zero, UI_CustomBox.CustomType.Friend);

		// The reply arrives through onGetFriendRequestList, which builds the rows and starts the
		// fade-in.
		RequestHelper.getFriendRequestList(this);

		Grid = parent.GetComponent<FriendRequestGrid>();

		UniqueComponent< UI_SortFilterWindow >.Instance.initializeSetting(this.gameObject, "Friend", GridBase.SortType.Login, GridBase.OrderType.Ascending, false);
	}

	public override void onLeave( MenuContents.CompleteEventHandler handler )
	{
		destroyAllChilds(parent);

		base.onLeave(handler);
	}

	public void onClick_Back()
	{
		Logger.info("Click => onClick_IdSearch");
		UniqueComponent< MenuController >.Instance.back();
	}
	
	/// <summary>
	/// フレンド申請一覧取得リクエスト(送信)
	/// </summary>
	public void onGetFriendRequestList (List<FriendRequest> list)
	{
		Logger.info("========friend.IsReceive list ==========="+ list.Count);
		// Rows are hidden before being handed to DelayedDestroy, so old rows vanish from the list
		// now rather than whenever that removal happens.
		foreach (var t in parent.transform) {
			var o = (Transform)t;
			o.gameObject.SetActive(false);
			DelayedDestroy.destroy(o.gameObject, 0);
		}
		foreach (var request in list) {
			// Only requests with IsReceive false get a row. An empty list, or one with only
			// received requests, leaves the list blank, but the screen still fades in.
			if (!request.IsReceive) {
				UI_FriendReceiveUser.create(this.gameObject, parent, request, true, false);
			}
		}
		NGUIUtils.resetScroll(scrollView, parent);

		startFadeIn();
	}
	
	/// <summary>
	/// フレンド申請キャンセル選択
	/// </summary>
	public void onClick_FriendCancel(UI_FriendReceiveUser item)
	{
		ItemData = item;
		SelectedFriendRequest = item.FriendRequestData;
		
		// A row already marked canceled gets a plain notice instead of a second cancel attempt.
		if (!ItemData.IsCanceled) {
			UniqueComponent< FriendMessageBox >.Instance.open (string.Empty,
			                                                   string.Format(Localization.Localize("Message_Friend_RequestDelete"), SelectedFriendRequest.Name ), 
					                                           FriendMessageBox.Kind.YesNo,
					                                           (FriendMessageBox.Selected selected) =>
					{
				// Only Yes sends the request; No, which is also the default choice, just closes
				// the box.
				if( selected == FriendMessageBox.Selected.Yes ){
					requestCancelFriend();
				}
			},
			FriendMessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Label_MessageBox_Yes",
			"Label_MessageBox_No"
			);
			
			// Passes the selected request to the box that was just opened.
			UniqueComponent< FriendMessageBox >.Instance.createFriendRequest( SelectedFriendRequest );
		} else {
			UniqueComponent< MessageBox >.Instance.open (string.Empty, Localization.Localize("Message_Friend_Canceled"), 
			                                             MessageBox.Kind.Ok, null, MessageBox.Selected.No,
			                                             "Label_MessageBox_Ok",
			                                             "Label_MessageBox_Yes",
			                                             "Label_MessageBox_No", false );
		}
	}
	
	public void requestCancelFriend()
	{
		RequestHelper.requestCancelFriend(this, SelectedFriendRequest);
	}
	
	public void onRequestCancelFriend(RequestCancelFriendResponse response )
	{
		UniqueComponent< MessageBox >.Instance.open ("Succes", Localization.Localize("Message_Friend_RequestCancel"), 
		                                             MessageBox.Kind.Ok, null, MessageBox.Selected.No,
		                                             "Label_MessageBox_Ok",
		                                             "Label_MessageBox_Yes",
		                                             "Label_MessageBox_No", false );
		// Marking the row sends any later click on it into the already-canceled branch of
		// onClick_FriendCancel.
		ItemData.setCanceled();
	}
	
	public void onRequestCancelFriendFailed(int errorCode )
	{
		// Codes 13, 15 and 17 each show their own localized message; every other code goes to the
		// shared error handler.
		switch(errorCode){
		//exit_status_friend_request_not_exist
		case 13:
			UniqueComponent< MessageBox >.Instance.open ("Failed", Localization.Localize("Error_Friend_Request_Not_Exist"), 
			                                             MessageBox.Kind.Ok, null, MessageBox.Selected.No,
			                                             "Label_MessageBox_Ok",
			                                             "Label_MessageBox_Yes",
			                                             "Label_MessageBox_No", false );
			break;
		//exit_status_friend_request_already_registed
		case 15:
			UniqueComponent< MessageBox >.Instance.open ("Failed", Localization.Localize("Error_Friend_Request_Already_Registed"), 
			                                             MessageBox.Kind.Ok, null, MessageBox.Selected.No,
			                                             "Label_MessageBox_Ok",
			                                             "Label_MessageBox_Yes",
			                                             "Label_MessageBox_No", false );
			break;
		//exit_status_friend_request_status_change_failed
		case 17:
			UniqueComponent< MessageBox >.Instance.open ("Failed", Localization.Localize("Error_Friend_Request_Status_Change_Failed"), 
			                                             MessageBox.Kind.Ok, null, MessageBox.Selected.No,
			                                             "Label_MessageBox_Ok",
			                                             "Label_MessageBox_Yes",
			                                             "Label_MessageBox_No", false );
			break;
		default:
			// A Title result returns to the title scene, and Retry resends the cancel for the same
			// SelectedFriendRequest; other results do nothing here.
			MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) => {
				if( type == CommonErrorHelper.Type.Title ){
					MenuHelper.changeSceneTitle();
				} else if( type == CommonErrorHelper.Type.Retry ){
					requestCancelFriend();
				}
			});
			break;
		}
	}

	public void onClick_Sort(){
		Logger.info("Click => Friend_FriendSearch_Sort");
		UniqueComponent< UI_SortFilterWindow >.Instance.open(this.gameObject, "Label_SortFilterWindow_Title_FriendSearch", SortList, null, GridBase.SortType.None);
		UniqueComponent< MenuController >.Instance.SetActiveWindow(UniqueComponent< UI_SortFilterWindow >.Instance.gameObject);
	}

	public void onChangeActiveSort(GridBase.SortType sortType){
		Logger.info( "===call onChangeActiveSort(SortType)===");
		// Looks the grid component up again instead of using the cached Grid; both come from
		// parent.
		var grid =parent.GetComponent<FriendRequestGrid>();
		grid.Type = sortType;
		grid.Reposition();
		sortLabel.text = UI_FilterItem.getLabel(sortType);
	}

	/// <summary>
	/// Unlike onSetSort alone, this overload also repositions the grid, so the new order shows at
	/// once.
	/// </summary>
	public void onChangeActiveSort(GridBase.SortInfo sortInfo){
		Logger.info( "===call onChangeActiveSort===");
		onSetSort(sortInfo);
		Grid.Reposition();
	}

	public void onSetSort(GridBase.SortInfo sortInfo){
		Logger.info( "===call onSetSort===");
		// The label shows only the first sort key, Type1.
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Logger.info("sortInfo"+ sortInfo);
		Grid.SortInfoData = sortInfo;
	}
}
