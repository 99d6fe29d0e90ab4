/*
 * Lets the user pick a new profile icon. Entering the screen shows the current icon and asks the
 * server for the icon list. That list's callback rebuilds the scrollable grid and fades the screen
 * in once. Tapping an item stores it in Icon and opens a confirm window showing the current and
 * chosen icons side by side; confirming sends the change request, and cancelling clears Icon. A
 * successful change shows a message and calls setData again, which reloads the current icon and
 * refetches the list without fading in a second time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Others_SelectUserIcon : MenuContents, GetUserIconListListener.IEventListener, ChangeUserIconListener.IEventListener
{
    #region ===Fields===

    [SerializeField]
    private GameObject scrollView;

    [SerializeField]
    private GameObject parent;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UISprite beforeIcon;

    [SerializeField]
    private UISprite afterIcon;

    [SerializeField]
    private GameObject confirmWindow;

    /// <summary>
    /// Icon chosen in the confirm window. changeUserIcon sends it, also on a retry after a failed
    /// change, and cancel resets it to null.
    /// </summary>
    private UserIcon Icon;

    /// <summary>
    /// Set by onEnter so that only the first list result after entering fades the screen in;
    /// refreshes after an icon change skip the fade.
    /// </summary>
    private bool IsFade;

    #endregion

    #region ===MenuContents Override===

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        IsFade = true;

        setData();
    }

    #endregion

    #region ===SetData===

    private void setData()
    {
        AssetBundleHelper.Instance.loadIcon(this.icon.gameObject, UniqueComponent<gv>.Instance.My.UserIcon);

        RequestHelper.getUserIconList(this);
    }


    #endregion

    #region ===GetUserIconListListener Override===

    public void onGetUserIconList(List<UserIcon> list)
    {
        Logger.info("===onGetUserIconList===");

        // Sorts by IconId as a number rather than as text, so "2" comes before "10" (2 - 10 = -8).
        list.Sort((x, y) => int.Parse(x.IconId) - int.Parse(y.IconId));

        // Clearing the old items first keeps a refresh from adding a second copy of each icon.
        base.destroyAllChilds(this.parent);

        foreach (UserIcon icon in list)
        {
            UI_UserIconItem.create(this.gameObject, this.parent, icon);
        }

        // The reset runs after the items exist so the scroll view measures the new content.
        NGUIUtils.resetScroll(this.scrollView, this.parent);

        if (IsFade)
        {
            startFadeIn();

            IsFade = false;
        }
    }

    public void onGetUserIconListFailed()
    {
        Logger.error("===onGetUserIconListFailed===");

        // Any list failure is reported as Error_Unknown. Only the Title choice acts here; there is
        // no retry for the list.
        MenuHelper.processCommonError(ErrorCode.Error_Unknown,
            delegate(CommonErrorHelper.Type type)
            {
                if (type == CommonErrorHelper.Type.Title)
                {
                    MenuHelper.changeSceneTitle();
                }
            }
        );
    }

    #endregion  

    #region ===Event===

    #region ===Common===

    public void onClick_BackButton()
    {
        UniqueComponent<MenuController>.Instance.back();
    }

    #endregion

    #region ===UserIconItem===

    public void createUserIconList(List<UserIcon> list)
    {
        Logger.info("UserIconList Count" + list.Count);

        // Children are hidden at once because their destruction is deferred; otherwise the old
        // items would stay visible beside the new ones until destroyed. Unlike onGetUserIconList,
        // this keeps the given order and never fades in.
        foreach (Transform child in this.parent.transform)
        {
            child.gameObject.SetActive(false);
            DelayedDestroy.destroy(child.gameObject);
        }

        foreach (UserIcon icon in list)
        {
            UI_UserIconItem.create(this.gameObject, this.parent, icon);
        }

        NGUIUtils.resetScroll(this.scrollView, this.parent);
    }

    public void onClick_UserIconItem(UserIcon icon)
    {
        Logger.info(string.Format("icon Name : {0}, ID : {1}, IconId : {2}", icon.Name, icon.Id, icon.IconId));

        this.Icon = icon;

        // The before preview is loaded from the user's current icon, and the after preview from
        // the tapped one.
        AssetBundleHelper.Instance.loadIcon(this.beforeIcon.gameObject, UniqueComponent<gv>.Instance.My.UserIcon);
        AssetBundleHelper.Instance.loadIcon(this.afterIcon.gameObject, icon);

        this.confirmWindow.SetActive(true);
        UniqueComponent<MenuController>.Instance.SetActiveWindow(confirmWindow);
    }

    #endregion

    #region ===ConfirmWindow===

    public void onClick_Decide()
    {
        Logger.info("===onClick_Decide===");

        // The window is hidden before the request, and Icon is kept so that a Retry can resend it.
        this.confirmWindow.SetActive(false);
        this.changeUserIcon();
    }

    private void changeUserIcon()
    {
        RequestHelper.changeUserIcon(this, this.Icon);
    }

    public void onClick_Cancel()
    {
        Logger.info("===onClick_Cancel===");

        this.confirmWindow.SetActive(false);
        this.Icon = null;
    }

    #endregion

    #endregion

    #region ===ChangeUserIconListener Override===

    public void onChangeUserIcon(ChangeUserIconResponse response)
    {
        Logger.info("===onChangeUserIcon===");

        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_ChangeUserIcon_Success"), Localization.Get("Message_ChangeUserIcon_Success"), MessageBox.Kind.Ok, null, MessageBox.Selected.No);

        // Refreshes the displayed icon and the list from the updated user data.
        setData();
    }

    public void onChangeUserIconFailed(int errorCode)
    {
        Logger.error("===onChangeUserIconFailed===");

        switch (errorCode)
        {
            case ErrorCode.Error_User_Icon_Not_Exist:

                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_User_Icon_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;

            case ErrorCode.Error_Stamina_Not_Enough:

                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Stamina_Update_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;

            default:

                MenuHelper.processCommonError(errorCode,
                    delegate(CommonErrorHelper.Type type) {
                        if (type == CommonErrorHelper.Type.Title)
                        {
                            MenuHelper.changeSceneTitle();
                        }
                        else if (type == CommonErrorHelper.Type.Retry)
                        {
                            // Resends the same stored Icon.
                            changeUserIcon();
                        }
                    }
                );
                break;
        }
    }

    #endregion
}
