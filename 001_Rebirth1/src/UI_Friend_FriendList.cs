using System.Collections.Generic;
using System;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;

/// <summary>
/// Friend list screen: loads friends from the server, removes friends, toggles favourites and sorts
/// the list.
/// </summary>
public class UI_Friend_FriendList : MenuContents,
                                    RejectFriendListener.IEventListener,
                                    GetFriendListListener.IEventListener,
									ChangeFavoriteFriendListener.IEventListener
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
    Rebirth1.Model.Friend FriendData { get; set; }
    FriendGrid Grid;

    #region menucontents

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance
            .setClickBackHandler(new CommonInformation.ClickBackHandler(this.onClick_Back));

        this.destroyAllChilds(this.customBoxParent);
        UI_CustomBox.create(this.customBoxParent, Vector3.zero, UI_CustomBox.CustomType.Friend);

        SortList = new List<GridBase.SortType> {
            GridBase.SortType.Level,
            GridBase.SortType.Login
        };
        this.destroyAllChilds(this.parent);
        sortLabel.text = Localization.Get("Caption_Menu_Friend_FriendList_SortWindow");
        Grid = parent.GetComponent<FriendGrid>();
        // The list is built in onGetFriendList once the server replies, and the screen fades in
        // only then.
        RequestHelper.getFriendList(this);

        UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "Friend", GridBase.SortType.Login, GridBase.OrderType.Ascending, false);
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        // Item children are cleared before base.onLeave, so nothing is left over when the screen
        // is entered again.
        this.destroyAllChilds(this.parent);
        base.onLeave(handler);
    }
    #endregion

    #region RequestFriendス
    public void onGetFriendList(List<Rebirth1.Model.Friend> result)
    {
        Logger.info("===call onGetFriendList===");
        createFriendList(result);
        this.startFadeIn();
    }

    /// <summary>
    /// フレンドリストを生成する
    /// </summary>
    private void createFriendList(List<Rebirth1.Model.Friend> friendList)
    {
        Logger.info(string.Format("friend is {0}", friendList.Count));

        if (!this.gameObject.activeSelf)
        {
            return;
        }
        this.destroyAllChilds(this.parent);
        #region for test
        // Adds five generated users (Ids "1" to "5", levels 0 to 4) to the received list, so a
        // build with FRIEND_LIST_TEST_USERS defined shows five extra entries.
#if FRIEND_LIST_TEST_USERS
        for (int i = 0; i < 5; i++)
        {
            Rebirth1.Model.Friend friend1 = new Rebirth1.Model.Friend();
            friend1.Id = (i+1)+"";
            friend1.Name = "testuser"+i;
            friend1.Level = (long)i;
            friendList.Add(friend1);
        }
#endif
        #endregion
        // Sorting has to happen before the items are created, because the creation index follows
        // list order.
        friendList.Sort(Grid.customSort);
        for (int i = 0; i < friendList.Count; i++)
        {
            UI_FriendListItem.create(this.gameObject, this.parent, friendList[i], i);
        }
        NGUIUtils.resetScroll(this.scrollView, this.parent);
		Grid.Reposition();
    }

    /// <summary>
    /// ボタン(onClick_Back)を押したときの処理
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click =>  FriendList Back");
        UniqueComponent<MenuController>.Instance.back();
    }

    /// <summary>
    /// ボタン(onClick_FriendReject)を押したときの処理
    /// </summary>
    public void onClick_FriendReject(Rebirth1.Model.Friend friend)
    {
        // Stored so a retry from the error dialog can resend the removal for the same friend.
        FriendData = friend;
        UniqueComponent<FriendMessageBox>.Instance.open(
            string.Empty,
            string.Format(Localization.Localize("Message_Friend_DeleteFriendCheck"), friend.Name),
            FriendMessageBox.Kind.YesNo,
            delegate (FriendMessageBox.Selected selected)
            {
                if (selected == FriendMessageBox.Selected.Yes)
                {
                    RequestHelper.rejectFriend(this,friend);
                }
            },
            FriendMessageBox.Selected.No,
            "Label_MessageBox_Ok",
            "Confirm_Friend_DeleteFriendCheck_Yes",
            "Label_Menu_Cancel"
        );
        UniqueComponent<FriendMessageBox>.Instance.createFriendUser(FriendData);
    }

    #region RequestFriend
    public void onRejectFriend(RejectFriendResponse response)
    {
        Logger.info("===call onRejectFriend===");
        UniqueComponent<MessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_Friend_DeleteFriend"), response.rejectFriendName),
                    MessageBox.Kind.Ok,
                    null);

        // After a removal the whole list is fetched again rather than dropping a single item
        // locally.
        RequestHelper.getFriendList(this);

    }

    public void onRejectFriendFailed(int errorCode)
    {
        switch (errorCode)
        {
            case 21:
                //もう既に拒否している
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Friend_Already_Rejected"),
                    MessageBox.Kind.Ok,
                    null);

                break;
            case 22:
                 //更新に失敗している
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Friend_Update_Failed"),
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
                            RequestHelper.rejectFriend(this, FriendData);
                        }
                    }
                    );
                break;
        }
    }
    #endregion

    /// <summary>
    /// ボタン(onClick_AllCheer)を押したときの処理
    /// </summary>
    public void onClick_AllCheer()
    {
        UniqueComponent<MessageBox>.Instance.open(string.Empty, "未対応",
                    MessageBox.Kind.Ok,
                    null);

    }
    #endregion
    /// <summary>
    /// A SortType from the friend sort window applies the sort directly; a SortInfo from the shared
    /// window goes through onSetSort below.
    /// </summary>
    public void onChangeActiveSort(GridBase.SortType sortType)
    {
        FriendGrid Grid = parent.GetComponent<FriendGrid>();
		Grid.Type = sortType;
		Grid.Reposition();
		sortLabel.text = UI_FilterItem.getLabel (sortType);
    }

    public void onClick_Sort()
    {
        Logger.info("Click => Friend_FriendList_Sort");
        UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, Localization.Localize("Label_SortFilterWindow_Title_FriendList"), SortList, null);
        UniqueComponent<MenuController>.Instance.SetActiveWindow (UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
    }

    #region ui_sortfilterWindow
    public void onChangeActiveSort(GridBase.SortInfo sortInfo)
    {
        onSetSort(sortInfo);
		Grid.Reposition();
    }

    public void onSetSort(GridBase.SortInfo sortInfo)
    {
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
        Grid.SortInfoData = sortInfo;
    }
    #endregion

    #region ChageFavority
    public void onClick_FriendFavorite(Rebirth1.Model.Friend friendUser)
    {
        Logger.info("Click => onClick_FavoriteWindow");
        string title = string.Empty;
        string subTitle = string.Empty;
        string buttonTitle = string.Empty;

        // IsProtected marks a favourite, so a protected friend is offered removal of the favourite
        // and any other friend is offered adding it.
        if (friendUser.IsProtected)
        {
            title = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
            subTitle = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
            buttonTitle = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Yes");
        }
        else
        {
            title = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
            subTitle = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
            buttonTitle = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavorite_Yes");
        }

        // Stored so the Yes callback, retry and the success handler all work on the same friend.
        FriendData = friendUser;
        UniqueComponent<FriendMessageBox>.Instance.open(
            title,
            subTitle,
            FriendMessageBox.Kind.YesNo,
            delegate(FriendMessageBox.Selected selected)
            {
                if (selected == FriendMessageBox.Selected.Yes)
                {
                    favoriteFriend();
                }
            },
            FriendMessageBox.Selected.No,
            "Label_MessageBox_Ok",
            buttonTitle,
            "Label_Menu_Cancel"
        );
        UniqueComponent<FriendMessageBox>.Instance.createFriendUser(FriendData);
    }

    private void favoriteFriend()
    {
        RequestHelper.changeFavoriteFriend(this, FriendData);
    }

    public void onChangeFavoriteFriend(ChangeFavoriteFriendResponse response)
    {
        string title = string.Empty;
        string subTitle = string.Empty;

        // The branches are the reverse of the confirmation dialog, so IsProtected is expected to
        // hold the new state by the time this callback runs.
        if (FriendData.IsProtected)
        {
            title = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
            subTitle = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
        }
        else
        {
            title = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
            subTitle = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
        }
        UniqueComponent<FriendMessageBox>.Instance.open(
            title,
            subTitle,
            FriendMessageBox.Kind.Ok,
            null
        );
        UniqueComponent<FriendMessageBox>.Instance.createFriendUser(FriendData);

    }

    public void onChangeFavoriteFriendFailed(int errorCode)
    {
        Logger.error("===call onChangeFavoriteFriendFailed===");
        switch (errorCode)
        {
            // Favourite errors use the same 21 and 22 codes and messages as friend removal.
            case 21:
                //もう既に拒否している
                UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_Friend_Already_Rejected"),
                    MessageBox.Kind.Ok,
                    null);

                break;
            case 22:
                 //更新に失敗している
                UniqueComponent<MessageBox>.Instance.open("Error", Localization.Localize("Error_Friend_Update_Failed"),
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
                            // Retry reuses the stored FriendData, so it toggles the same friend
                            // again.
                            favoriteFriend();
                        }
                    }
                    );
                break;
        }
    }

    #endregion

}
