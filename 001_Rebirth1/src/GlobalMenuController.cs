/*
 * Drives the global menu bar. Each onClick handler clears shared selection state in gv through
 * resetStatus, advances the tutorial for some buttons, empties the MenuController stack and
 * selects a named menu. changeCurrentButton takes a menu name and highlights the matching button
 * by swapping its sprite, while setButtonEnabled toggles and tints buttons. The button,
 * buttonSprite and three sprite-name arrays are parallel and indexed by ButtonKind values 0 to 7,
 * so each needs at least eight entries.
 */
using UnityEngine;

public class GlobalMenuController : UniqueComponent<GlobalMenuController>
{
    /// <summary>
    /// Values 0 to 7 index the parallel serialized arrays; All is 8 and serves both as the loop
    /// bound and as a wildcard in setButtonEnabled.
    /// </summary>
    public enum ButtonKind
    {
        Home = 0,
        Roulette,
        Custom,
        Mission,
        Talk,
        Shop,
        Friend,
        Others,
        All = 8
    }

    [SerializeField]
    private UIButton[] button;

    [SerializeField]
    private UISprite[] buttonSprite;

    /// <summary>
    /// Sprite names per button: the default one for unselected buttons, the current one for the
    /// highlighted button, and a special one that changeCurrentButton never overwrites.
    /// </summary>
    [SerializeField]
    private string[] defaultSpriteName;
    [SerializeField]
    private string[] currentSpriteName;
    [SerializeField]
    private string[] specialSpriteName;

    public void enable(bool active = true)
    {
        foreach (UIButton b in button)
        {
            b.isEnabled = active;
        }

        if (active == false)
        {
            enable(true);
        }
    }

    public void changeCurrentButton(string menuName)
    {
        //全部戻す
        for (int i = 0; i < (int)ButtonKind.All; ++i)
        {
            // A button already showing its special sprite keeps it; every other button goes back
            // to its default sprite before one is highlighted.
            if (button[i].normalSprite != specialSpriteName[i])
            {
                button[i].normalSprite = defaultSpriteName[i];
            }
        }

        // Stays -1 when no pattern matches, which leaves every button unhighlighted apart from
        // those showing special sprites.
        int buttonIndex = -1;

        // Checks run in this order, so any name containing Menu_Home is decided here; for example
        // Menu_Home_Event contains Event and highlights Mission (index 3), while plain Menu_Home
        // highlights Home (index 0).
        if (menuName.Contains("Menu_Home") == true)
        {
            if(menuName.Contains("Event") == true)
            {
                buttonIndex = (int)ButtonKind.Mission;
            }
            else
            {
                buttonIndex = (int)ButtonKind.Home;
            }
        }
        else if (menuName.Contains("Menu_Roulette") == true)
        {
            buttonIndex = (int)ButtonKind.Roulette;
        }
        else if (menuName.Contains("Menu_Custom_ChangeEquip") == true)
        {
            // Only names containing the ChangeEquip custom menu match; other Custom names fall
            // through to later checks.
            buttonIndex = (int)ButtonKind.Custom;
        }
        else if (menuName.Contains("Menu_Mission") == true)
        {
            buttonIndex = (int)ButtonKind.Mission;
        }
        else if (menuName.Contains("Menu_Address") == true)
        {
            buttonIndex = (int)ButtonKind.Talk;
        }
        else if (menuName.Contains("Menu_Shop") == true)
        {
            buttonIndex = (int)ButtonKind.Shop;
        }
        else if (menuName.Contains("Menu_Friend") == true)
        {
            buttonIndex = (int)ButtonKind.Friend;
        }
        else if (menuName.Contains("Menu_Others") == true)
        {
            buttonIndex = (int)ButtonKind.Others;
        }

        //指定ボタンだけ、テクスチャ変更
        if(buttonIndex >= 0 && button[buttonIndex].normalSprite != specialSpriteName[buttonIndex])
        {
            // The special sprite takes priority over the current-screen sprite here too.
            button[buttonIndex].normalSprite = currentSpriteName[buttonIndex];
        }
    }

    public void onClick_GlobalMenu_Custom()
    {
        Logger.info("Click => CUSTOM");
        resetStatus();

        // Home, Custom and Mission advance the tutorial by one step; the other buttons do not.
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

        // Every handler here empties the menu stack before selecting the named menu.
        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_ChangeEquip");
    }

    public void onClick_GlobalMenu_Friend()
    {
        Logger.info("Click => FRIEND");
        resetStatus();

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Friend");
    }

    public void onClick_GlobalMenu_Home()
    {
        Logger.info("Click => HOME");
        resetStatus();

        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Home");
    }

    public void onClick_GlobalMenu_Mission()
    {
        Logger.info("Click => MISSION");
        resetStatus();

        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        
        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Mission");
    }

    public void onClick_GlobalMenu_Others()
    {
        Logger.info("Click => OTHERS");
        resetStatus();

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Others");
    }

    public void onClick_GlobalMenu_Shop()
    {
        Logger.info("Click => SHOP");
        resetStatus();

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Shop");
    }

    public void onClick_GlobalMenu_Address()
    {
        Logger.info("Click => ADDRESS");
		// The SelectTalk tutorial log is sent only on the first click, because the ExplanationMenu
		// flag for Address is set right after it.
		if (GameSetting.ExplanationMenu[GameSetting.Menu.Address] == false) {
			Rebirth1.Network.RequestHelper.logging(GameEnum.TutorialLogValue.SelectTalk);
			GameSetting.ExplanationMenu[GameSetting.Menu.Address] = true;
		}
        resetStatus();

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Address");
    }

    public void onClick_GlobalMenu_Roulette()
    {
        Logger.info("Click => ROULETTE");
        resetStatus();

        UniqueComponent<MenuController>.Instance.clearMenuStack();
        UniqueComponent<MenuController>.Instance.select("Menu_Roulette");
    }

    public void resetStatus()
    {
        // Clears the chapter, daily mission and raid selections and the equip and raid-result
        // flags held in gv; every onClick handler calls this before switching menus.
        UniqueComponent<gv>.Instance.SelectChapterData = null;
        UniqueComponent<gv>.Instance.SelectDailyMissionChapterData = null;

        UniqueComponent<gv>.Instance.IsChangeEquip = false;
        UniqueComponent<gv>.Instance.SelectedRunningRaidData = null;
        UniqueComponent<gv>.Instance.SelectedRescueRaidData = null;
        UniqueComponent<gv>.Instance.IsRaidBossKilled = false;
        UniqueComponent<gv>.Instance.IsAddRaidRouletteRewardFinish = false;
    }

    public GameObject getMissionButton()
    {
        // Mission is index 3 in the button array.
        return button[(int)GlobalMenuController.ButtonKind.Mission].gameObject;
    }

    /// <summary>
    /// ボタンの有効、無効状態設定
    /// </summary>
    /// <param name="enabled">有効、無効</param>
    /// <param name="buttonKind">ボタンの種別</param>
    public void setButtonEnabled(bool enabled, ButtonKind buttonKind = ButtonKind.All)
    {
        // With All, every index from 0 to 7 matches; otherwise only the index equal to buttonKind
        // matches, so setButtonEnabled(false, ButtonKind.Shop) touches index 5 only.
        for (int i = 0; i < (int)ButtonKind.All; ++i)
        {
            if (buttonKind == (ButtonKind)i || buttonKind == ButtonKind.All)
            {
                // This sets the component's enabled flag, not isEnabled as enable does; the sprite
                // is tinted white when enabled and dark grey (0.25 per channel) when disabled.
                button[i].enabled = enabled;
                buttonSprite[i].color = (enabled == true) ? Color.white : new Color(0.25f, 0.25f, 0.25f);
            }
        }
    }
}
