/*
 * Drives the shared header: it sets the title text, help text and title sprite for the current
 * menu. It also owns the back button, which calls a registered handler or, with none, returns to
 * Menu_Home. Hiding the back button clears the handler, so a handler must be set again after
 * setCommonBackNonActive.
 */
using UnityEngine;
using Rebirth1;

public class CommonInformation : UniqueComponent<CommonInformation>
{
    public delegate void ClickBackHandler();

    [SerializeField]
    private UILabel title;

	[SerializeField]
	private UISprite titleBackGroundSprite;

    [SerializeField]
    private UISprite titleSprite;

    [SerializeField]
    private UILabel helpMessage;

    [SerializeField]
    private UIButton commonBack;

    [SerializeField]
    private UISprite commonBackSprite;

	/// <summary>
	/// Sprite names chosen by changeTitleSprite; some menu families share one, for example event
	/// home screens use the mission sprite.
	/// </summary>
	private string titleHomeSprite = "hd_home";
	private string titleRouletteSprite = "hd_roulette";
	private string titleCustomSprite = "hd_custom";
	private string titleAddressSprite = "hd_talk";
	private string titleMissionSprite = "hd_mission";
	private string titleShopSprite = "hd_shop";
	private string titleFriendSprite = "hd_friend";
	private string titleOthersSprite = "hd_etc";

    private CommonInformation.ClickBackHandler Handler
    {
        get;
        set;
    }

    protected override void initialize()
    {
        UI_ButtonLabelColor.setActive(this.commonBack, true, true);
    }

    /// <summary>
    /// 表示するタイトル名を変更。
    /// ※ローカライズ済みの的な情報渡しとく。
    /// </summary>
    /// <param name="titleName">Title name.</param>
    public void changeCommonTitle(string titleName)
    {
        this.title.text = titleName;
    }

    public void changeCommonHelpMessage(string help)
    {
        this.helpMessage.text = help;
    }

    /// <summary>
    /// 表示するタイトル画像を変更。
    /// </summary>
    public void changeTitleSprite(string menuName)
    {

		// Checks run in order and use Contains, so Menu_Home_EventDetail gets the mission sprite.
		// Menu_Custom_ChangeEquip_Bike gets the custom sprite, while Menu_Custom_TopWeapon matches
		// nothing and leaves the sprite as it was.
		if (menuName.Contains ("Menu_Home")) {
			if (menuName.Contains ("Event")) {
				this.titleSprite.spriteName = titleMissionSprite;
			} else {
				this.titleSprite.spriteName = titleHomeSprite;
			}
		} else if (menuName.Contains ("Menu_Roulette")) {
			this.titleSprite.spriteName = titleRouletteSprite;
		} else if (menuName.Contains ("Menu_Custom_ChangeEquip")) {
			this.titleSprite.spriteName = titleCustomSprite;
		} else if (menuName.Contains ("Menu_Address")) {
			this.titleSprite.spriteName = titleAddressSprite;
		} else if (menuName.Contains ("Menu_Mission")) {
			this.titleSprite.spriteName = titleMissionSprite;
		} else if (menuName.Contains ("Menu_Shop")) {
			this.titleSprite.spriteName = titleShopSprite;
		} else if (menuName.Contains ("Menu_Friend")) {
			this.titleSprite.spriteName = titleFriendSprite;
		} else if (menuName.Contains ("Menu_Others")) {
			this.titleSprite.spriteName = titleOthersSprite;
		}


    }

    public void setClickBackHandler(CommonInformation.ClickBackHandler handler)
    {
        this.Handler = handler;

        // Registering a handler also shows the back button, the title and its background.
        this.setCommonBackActive();
    }

    public void setCommonBackNonActive()
    {
        // With the handler cleared, a later onClickBack goes to Menu_Home.
        this.Handler = null;
        this.commonBack.gameObject.SetActive(false);
        this.title.gameObject.SetActive(false);
        this.titleBackGroundSprite.gameObject.SetActive(false);
    }

    public void setCommonBackActive()
    {
        this.commonBack.gameObject.SetActive(true);
        this.title.gameObject.SetActive(true);
		this.titleBackGroundSprite.gameObject.SetActive(true);
    }

    public void onClickBack()
    {
        if (this.Handler != null)
        {
            this.Handler();
        }
        else
        {
            UniqueComponent<MenuController>.Instance.select("Menu_Home", true);
        }
    }

    public void setCommonBackEnabled(bool enabled)
    {
        // Only the UIButton component is disabled and the object stays shown; the gray tint marks
        // the disabled state and white restores it.
        this.commonBack.enabled = enabled;
        this.commonBackSprite.color = enabled ? Color.white : Color.gray;
    }
}
