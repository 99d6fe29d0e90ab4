/*
 * On entry, shows the player's icon, ID, name and introduction from the current user data. Its
 * buttons open the menus for editing the name, icon or comment by menu name.
 */
using UnityEngine;

public class UI_Others_UserSetting : MenuContents
{
    [SerializeField]
    private UISprite Icon;

    [SerializeField]
    private UILabel userId;

    [SerializeField]
    private UILabel userName;

    [SerializeField]
    private UILabel comment;

    #region ===MenuContents Override===

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        Logger.info("----UserSetting onEnter---");

        // Points the shared back button at onClick_BackButton, which leaves this menu.
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_BackButton);

        setUserData();

        startFadeIn();
    }

    /// <summary>
    /// Reads the values again on each entry, so changes made in the edit menus show when this
    /// screen is entered again.
    /// </summary>
    private void setUserData()
    {
        AssetBundleHelper.Instance.loadIcon(this.Icon.gameObject, UniqueComponent<gv>.Instance.My.UserIcon);
        this.userId.text = UniqueComponent<gv>.Instance.My.UserId;
        this.userName.text = UniqueComponent<gv>.Instance.My.Name;
        this.comment.text = UniqueComponent<gv>.Instance.My.Introduction;
    }
    #endregion

    #region ===event===

    #region ===Common===

    public void onClick_BackButton() {

        UniqueComponent<MenuController>.Instance.back();
    }

    #endregion

    public void onClick_ChangeName()
    {
        Logger.info("Click => ChageName");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_ChangeName", true);
    }

    public void onClick_ChangeIcon()
    {
        Logger.info("Click => ChangeIcon");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_SelectUserIcon", true);
    }

    public void onClick_ChangeComment()
    {
        Logger.info("Click => ChangeComment");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_ChangeComment", true);
    }

    #endregion
}
