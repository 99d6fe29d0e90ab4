/*
 * Shop menu screen. On entering, it waits out any tutorial explanation step, then hides the common
 * back control, shows the item-exchange button if the shared game data allows it, fills four
 * possession labels and fades in. Buttons either move to another menu (gem purchase, gem exchange)
 * or open the shared ShopMessageBox for stamina recovery or a box extension. When that dialog
 * closes with Ok, the possession labels are rebuilt from the shared game data, so new counts and
 * limits appear without re-entering the screen.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Network;

public class UI_Shop : MenuContents
{
    #region Member Variable

    [SerializeField] private UILabel wepaonPossession;
    [SerializeField] private UILabel materiaPossession;
    [SerializeField] private UILabel bikePossession;
    [SerializeField] private UILabel friendCount;
    [SerializeField] private GameObject itemExchangeButton;
    #endregion

    #region Property

    private GameEnum.Shop ShopType { get; set; }

    private long useGemCount { get; set; }


    #endregion

    #region Overwrite Method

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // initialize runs once per entry: at once, or from the coroutine after the tutorial leaves
        // its explanation step.
        if (!UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
        {
            initialize();
        }
        else
        {
            StartCoroutine(waitExplanationStepFinish());
        }
    }

    IEnumerator waitExplanationStepFinish()
    {
        while (UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
        {
            // yield return 0 resumes on the next frame, so the tutorial state is polled once per
            // frame.
            yield return 0;
        }
        initialize();
    }



    void initialize()
    {
        UniqueComponent<CommonInformation>.Instance.setCommonBackNonActive();

        itemExchangeButton.SetActive(UniqueComponent<gv>.Instance.IsUsableItemExcahnge);

        setBoxCount();
        useGemCount = 0;
        startFadeIn();
    }


    #endregion

    #region New Method

    /// <summary>
    /// Each localized format string gets two values, owned count then limit; e.g. 85 weapons
    /// against a limit of 100 fill {0} with 85 and {1} with 100.
    /// </summary>
    void setBoxCount()
    {
        wepaonPossession.text = string.Format(Localization.Get("Label_Menu_Custom_WeaponBox"),
            UniqueComponent<gv>.Instance.My.WeaponCount, UniqueComponent<gv>.Instance.My.LimitedWeaponCount);
        materiaPossession.text = string.Format(Localization.Get("Label_Menu_Custom_ChangeMateria_MateriaBox_Value"),
            UniqueComponent<gv>.Instance.My.MateriaCount, UniqueComponent<gv>.Instance.My.LimitedMateriaCount);
        bikePossession.text = string.Format(Localization.Get("Label_Menu_Custom_BikeBoxNum"),
            UniqueComponent<gv>.Instance.My.BikeCount, UniqueComponent<gv>.Instance.My.LimitedBikeCount);
        friendCount.text = string.Format(Localization.Get("Label_Menu_Friend_Possession_Count_Value"),
            UniqueComponent<gv>.Instance.My.FriendCount, UniqueComponent<gv>.Instance.My.LimitedFriendCount);
    }

    #endregion

    #region Button Callback (Public)

    public void onClick_BuyJem()
    {
        Logger.info("Click => Buy_Jem");

        UniqueComponent<MenuController>.Instance.select("Menu_Shop_Jem", true);
    }

    public void onClick_RecoveryGasoline()
    {
        Logger.info("Click => Recovery_Gasoline");

        // The callback runs when the dialog closes; only Ok refreshes the labels, and any other
        // choice leaves them as they were.
        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.RecoverStamina, (selected) =>
        {
            if (selected == ShopMessageBox.Selected.Ok)
            {
                setBoxCount();
            }
        });
    }

    public void onClick_GemExchange()
    {
        Logger.info("Click => GemExchange");

        UniqueComponent<MenuController>.Instance.select("Menu_Shop_GemExchange", true);
    }


    public void onClick_ExtendWeapon()
    {
        Logger.info("Click => Extend_Weapon");

        // This screen does no extension work itself; after Ok it only rereads counts and limits
        // from the shared data.
        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendWeapon, (selected) =>
        {
            if (selected == ShopMessageBox.Selected.Ok)
            {
                setBoxCount();
            }
        });
    }

    public void onClick_ExtendMateria()
    {
        Logger.info("Click => Extend_Materia");

        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendMateria, (selected) =>
        {
            if (selected == ShopMessageBox.Selected.Ok)
            {
                setBoxCount();
            }
        });
    }

    public void onClick_ExtendBike()
    {
        Logger.info("Click => Extend_Bike");

        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendBike, (selected) =>
        {
            if (selected == ShopMessageBox.Selected.Ok)
            {
                setBoxCount();
            }
        });
    }

    public void onClick_ExtendFriend()
    {
        Logger.info("Click => Extend_Friend");

        UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.ExtendFriend, (selected) =>
        {
            if (selected == ShopMessageBox.Selected.Ok)
            {
                setBoxCount();
            }
        });
    }

    #endregion
}
