/*
 * Friend search by user ID. On entry the page shows the player's own ID, and the search button
 * sends the typed label text to RequestHelper.searchUser with this page as listener. A successful
 * reply simply goes back. A failure either shows a single no-result message box for a fixed set of
 * codes or hands the code to the common error handling, which can return to the title or resend
 * the search.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

//! Menu_IdSearch
public class UI_IdSearch : MenuContents, SearchUserListener.IEventListener
{
	//Object
	[SerializeField]
	private UILabel userId;

    [SerializeField]
    private GameObject yourId;

	//***********************************************************
	public override void onEnter (MenuContents.CompleteEventHandler handler)
	{
		base.onEnter (handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
        NGUIUtils.setText(yourId, UniqueComponent<gv>.Instance.My.UserId.ToString ());
        startFadeIn ();
	}

    public void onClick_IdSearch()
    {
        Logger.info("Click => onClick_IdSearch");
        searchUser();
    }

	//***********************************************************
	public void searchUser ()
	{
		// The label is read at call time, so a retry sends whatever ID the label holds then.
		RequestHelper.searchUser (this, GameEnum.SearchUserType.Id, userId.text);
	}
	
	//***********************************************************
	public void onClick_Back ()
	{
        Logger.info("Click => onClick_Back");
        UniqueComponent<MenuController>.Instance.back();
	}

	//***********************************************************
	public void onSearchUser (SearchUserResponse result)
	{
		Logger.info ("RequestHelper.searchUser => onSearchUser");

        onClick_Back();
	}

	//***********************************************************
	public void onSearchUserFailed (int errorCode)
	{
		Logger.info ("RequestHelper.searchUser => onSearchUserFailed");

		// The listed codes all show the same Message_Friend_NoSearch text, whether the cause is
		// missing data, period, daily limit or the player's own ID.
		switch (errorCode) {
		case 15:	// Message 15: 当該情報が存在しません。
		case 18:	// Message 18: 期間外です
		case 19:	// Message 19: 日別の制限回数を超えました
		case 21:	// Message 21: 一致する情報が見つかりません
        case 186:   // Message 186: 自分のユーザーIDです
        case 187:   // Message 187: 同じユーザーが見つかりません
                    //Message_Friend_NoSearch
            UniqueComponent<MessageBox>.Instance.open (
                "Failed",
                Localization.Localize("Message_Friend_NoSearch"),
                MessageBox.Kind.Ok);
			break;
		default:
            // Other codes go to processCommonError. Its callback returns to the title for Title,
            // calls searchUser again for Retry, and does nothing for any other type.
            MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) =>
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        searchUser();
                    }
                });
			break;
		}
	}
}
