/*
 * Shows a screen of other users who can be sent friend requests, backed by the shared
 * OtherUserList on gv. On entry it reuses that list when it holds entries, and otherwise asks the
 * server through RequestHelper.searchUser, whose success callback builds one UI_OtherUser row per
 * user and fades the screen in. Tapping a row's request button stores the row and its user, asks
 * for confirmation, and sends RequestHelper.requestFriend; the success callback, the failure
 * callback and any retry all work on those stored values. Sort choices arrive as a SortType or a
 * SortInfo and are applied to the gvOtherUserGrid on parent, which also supplies the comparison
 * used when rows are built.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;


/// <summary>
/// Implements both listener interfaces so this screen can be passed as the callback target to
/// RequestHelper.searchUser and RequestHelper.requestFriend.
/// </summary>
public class UI_FriendSearch : MenuContents,
                               RequestFriendListener.IEventListener,
                               SearchUserListener.IEventListener
{
    [SerializeField]
    private GameObject parent = null;
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject customBoxParent;
    [SerializeField]
    private UILabel sortLabel;
    private List<GridBase.SortType> SortList;
    private string[] FilterList;
    /// <summary>
    /// Cached in onEnter, and createOtherUserList, onChangeActiveSort(SortInfo) and onSetSort use
    /// it, so they must run after onEnter.
    /// </summary>
    private gvOtherUserGrid Grid;
    /// <summary>
    /// Set together with ItemData in onClick_FriendRequest and read by requestFriend, its retry and
    /// both request callbacks, so all of them refer to the row tapped last.
    /// </summary>
    private gv.OtherUser SelectedOtherUser { get; set; }
    private UI_OtherUser ItemData;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance
            .setClickBackHandler(new CommonInformation.ClickBackHandler(this.onClick_Back));
        // Old custom box children are removed first so that repeated entries do not stack boxes.
        this.destroyAllChilds(this.customBoxParent);
        UI_CustomBox.create(this.customBoxParent, Vector3.zero, UI_CustomBox.CustomType.Friend);

        // Offered to UI_SortFilterWindow in onClick_Sort, so this screen offers only level and
        // login sorting there.
        SortList = new List<GridBase.SortType> {
            GridBase.SortType.Level,
            GridBase.SortType.Login
        };
        // Rows left from a previous visit are cleared before the list is either rebuilt or
        // requested.
        this.destroyAllChilds(this.parent);
        Grid = parent.GetComponent<gvOtherUserGrid>();
        // A null or empty cached list starts a fresh search, and onClick_Back sets the list to
        // null so that leaving and coming back searches again. With entries, for example three
        // cached users, three rows are rebuilt at once and the fade-in starts here instead of in
        // onSearchUser.
        if(UniqueComponent<gv>.Instance.OtherUserList == null || UniqueComponent<gv>.Instance.OtherUserList.Count ==0){
            searchUser();
        }else{
            this.createOtherUserList();
            this.startFadeIn();
        }
        // Registers this screen with the shared sort window, starting from login order, ascending.
        UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "Friend", GridBase.SortType.Login, GridBase.OrderType.Ascending, false);
    }

    private void searchUser()
    {
        // Searches by Id with an empty string; the reply arrives in onSearchUser or in
        // onSearchUserFailed.
        RequestHelper.searchUser(this, GameEnum.SearchUserType.Id, string.Empty);
    }

    public void onClick_FriendSearch()
    {
        Logger.info("Click => onClick_FriendSearch");
        // Clears the current rows so stale entries are not shown while the new search runs.
        this.destroyAllChilds(this.parent);
        searchUser();
    }

    public void onClick_IdSearch()
    {
        Logger.info("Click => onClick_IdSearch");
        // Unlike onClick_Back, this keeps the cached OtherUserList, so a later onEnter with
        // entries rebuilds from it without searching.
        UniqueComponent<MenuController>.Instance.select("Menu_Friend_IDSearch");
    }

    public void onClick_Back()
    {
        Logger.info("Click => onClick_FriendSearch Back");
        UniqueComponent<gv>.Instance.OtherUserList = null;
        UniqueComponent<MenuController>.Instance.back();
    }

    public void onClick_FriendRequest(UI_OtherUser item)
    {
        Logger.info("Click => onClick_FriendRequrest");
        ItemData = item;
        SelectedOtherUser = item.OtherUserData;
        // A row already marked as requested only gets an Ok notice; otherwise Yes in the
        // confirmation sends the request, and No does nothing.
        if(!ItemData.IsAlereadyFriendRequest)
        {
            UniqueComponent<FriendMessageBox>.Instance.open(
                string.Empty,
                string.Format(Localization.Localize("Message_Friend_Request"),SelectedOtherUser.Name),
                FriendMessageBox.Kind.YesNo,
                delegate(FriendMessageBox.Selected selected)
                {
                    if(selected == FriendMessageBox.Selected.Yes)
                        requestFriend();
                }
            );
        }else{
            UniqueComponent<FriendMessageBox>.Instance.open(
                string.Empty,
                Localization.Localize("Message_Friend_AlereadyFriendRequest"),
                FriendMessageBox.Kind.Ok,
                null
            );
        }
            // Runs on both branches after open, so the box shows the selected user whichever
            // message was chosen.
            UniqueComponent<FriendMessageBox>.Instance.createGvOtherUser(SelectedOtherUser);

    }

    private void requestFriend()
    {
        // Uses the stored SelectedOtherUser, so the Retry path in onRequestFriendFailed resends
        // for the same user.
        RequestHelper.requestFriend(this, SelectedOtherUser);
    }

    public void onSearchUser(SearchUserResponse result)
    {
        Logger.info("=============onSearchUser===============");
        Logger.info("RequestHelper.searchUser => onSearchUser");
		Logger.info("onSearchUser => gv.Instance.OtherUserList" + UniqueComponent<gv>.Instance.OtherUserList);
        // The response argument is not read; the rows are built from gv's OtherUserList, so that
        // list has to hold the results by the time this callback runs.
        this.createOtherUserList();
        this.startFadeIn();
    }

    public void onSearchUserFailed(int errorCode)
    {
        Logger.info("RequestHelper.searchUser => onSearchUserFailed");
        // Code 186 gets its own message and no retry; any other code goes to
        // MenuHelper.processCommonError.
        switch (errorCode)
        {
            case 186: // ユーザーが見つかりませんでした。自身のユーザーしか存在しない場合
                UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_User_Not_Exist"),
                    MessageBox.Kind.Ok,
                    null);
                break;
            default:
                MenuHelper.processCommonError(errorCode,
                        delegate(CommonErrorHelper.Type type)
                        {
                            // Only Title and Retry are handled, and other result types leave the
                            // screen as it is. Retry repeats the same empty Id search.
                            if (type == CommonErrorHelper.Type.Title)
                            {
                                MenuHelper.changeSceneTitle();
                            }
                            else if (type == CommonErrorHelper.Type.Retry)
                            {
                                searchUser();
                            }
                        }
                    );
                break;
        }
    }

    public void createOtherUserList()
    {
        // Returns early when the screen object is inactive, so a search reply that arrives after
        // the screen was hidden builds nothing.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // Sorts the shared gv list in place with the grid's comparison before any rows exist, so
        // the index passed to each row follows the sorted order, and the cached list stays sorted
        // for later visits.
        UniqueComponent<gv>.Instance.OtherUserList.Sort(Grid.customSort);
        this.destroyAllChilds(this.parent);
        for (int i = 0; i < UniqueComponent<gv>.Instance.OtherUserList.Count; i++)
        {
            // Creates one UI_OtherUser per entry under parent, with this screen object as owner
            // and i as its index; an empty list creates no rows.
            UI_OtherUser.create(this.gameObject, this.parent, UniqueComponent<gv>.Instance.OtherUserList[i], i);
        }
        NGUIUtils.resetScroll(this.scrollView, this.parent);
    }

    public void onCreate_Item(UI_OtherUser item)
    {
    }

    public void onRequestFriend(RequestFriendResponse response)
    {
        // Marks the row stored in onClick_FriendRequest as requested before the success message is
        // shown.
        ItemData.setRequested(true);
        UniqueComponent<FriendMessageBox>.Instance.open(
            string.Empty,
            Localization.Localize("Message_Friend_RequestSuccess"),
            FriendMessageBox.Kind.Ok,
            null
        );

            // As in onClick_FriendRequest, the user is attached to the box after it opens.
            UniqueComponent<FriendMessageBox>.Instance.createGvOtherUser(SelectedOtherUser);
    }

    public void onRequestFriendFailed(int errorCode)
    {
        // 189 opens the friend-slot shop through extendFriend with the own-list-full message, 190
        // reports that the other user's list is full, 15, 18, 19 and 20 show fixed messages, and
        // any unlisted code goes to the common error handler.
        switch(errorCode){
            case 189:
                extendFriend();
                break;
            case 190:
                UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Message_CanNotAccept_OtherUserFriendListFull"),
                    MessageBox.Kind.Ok,
                    null);
                break;
            case 15:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Registed"),
                    MessageBox.Kind.Ok,
                    null);
                break;
            case 18:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Received"),
                    MessageBox.Kind.Ok,
                    null);
                break;
            case 19:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Friend_Request_Already_Send"),
                    MessageBox.Kind.Ok,
                    null);
                // Code 19 also marks the stored row as requested, the same as a successful request
                // does.
                ItemData.setRequested(true);

                break;
            case 20:
                UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_Friend_Request_Failed"),
                    MessageBox.Kind.Ok,
                    null);
                break;
            default:
                MenuHelper.processCommonError(errorCode,
                    delegate(CommonErrorHelper.Type type)
                    {
                        if (type == CommonErrorHelper.Type.Title)
                        {
                            MenuHelper.changeSceneTitle();
                        }
                        else if (type == CommonErrorHelper.Type.Retry)
                        {
                            // Retry resends the request for the stored SelectedOtherUser.
                            requestFriend();
                        }
                    }
                    );
                break;
        }
    }

    private void extendFriend(){
        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendFriend, delegate(ShopMessageBox.Selected selected)
                {
                    // Only Ok refreshes the custom box data on customBoxParent; any other choice
                    // changes nothing here.
                    if (selected == ShopMessageBox.Selected.Ok) {
                        this.customBoxParent.GetComponent<UI_CustomBox>().setCustomData();
                    }
                }, Localization.Localize("Message_CanNotAccept_MyFriendListFull"));
    }

    public void onClick_Sort()
    {
        Logger.info("Click => Friend_FriendSearch_Sort");
        // Opens the shared window with SortList and no filter list, then registers it with
        // MenuController as the active window.
        UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, Localization.Localize("Label_SortFilterWindow_Title_FriendSearch"), SortList, null);
        UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
    }
    public void onChangeActiveSort(GridBase.SortType sortType)
    {
        Logger.info("===call onChangeActiveSort(SortType)===");

        // Looks up a local Grid from parent, which shadows the field but gets the same component
        // onEnter caches. UI_FriendSortWindow reaches this overload by sending onChangeActiveSort
        // with a SortType.
        gvOtherUserGrid Grid = parent.GetComponent<gvOtherUserGrid>();
		Grid.Type = sortType;
		// Reposition reorders the existing rows by the new Type; this path does not re-sort gv's
		// OtherUserList.
		Grid.Reposition();
		sortLabel.text = UI_FilterItem.getLabel (sortType);
    }

    #region ui_sortfilterwindow
    public void onChangeActiveSort(GridBase.SortInfo sortInfo)
    {
        Logger.info("===call onChangeActiveSort===");
        // onSetSort only stores the info, so Reposition is called afterwards to apply it.
        onSetSort(sortInfo);

        Grid.Reposition();
    }

    public void onSetSort(GridBase.SortInfo sortInfo)
    {
        Logger.info("===call onSetSort===");

		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
        Logger.info ("sortInfo" + sortInfo);
        // Stores the sort info without repositioning, leaving the caller to decide when the grid
        // reorders.
        Grid.SortInfoData = sortInfo;
    }
    #endregion

}
