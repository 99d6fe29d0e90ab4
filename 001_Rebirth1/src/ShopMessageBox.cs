/*
 * Drives a shop confirmation dialog that spends crystals. open(shopType) fills a Yes/No panel with
 * the cost and current holdings, onClick_Yes sends a useCrystal request with this object as
 * listener, and the reply arrives at onUseCrystal, which switches to an Ok panel showing before
 * and after values, or at onUseCrystalFailed, which hides the box and shows an error through
 * MessageBox. ShopType, BoxKind, defaultSelect and Handler are shared state: they are set when the
 * box opens and read later by the click and reply methods. The caller's handler runs only inside
 * close, after the box is deactivated, so a handler may reopen the box. A second open overload
 * shows arbitrary before/after numbers without any request and colours them by direction.
 */
using System;
using UnityEngine;
using UnityLibs;

/// <summary>
/// This instance is passed to RequestHelper.useCrystal as the listener, and onUseCrystal and
/// onUseCrystalFailed are the reply methods it provides.
/// </summary>
public class ShopMessageBox : UniqueComponent<ShopMessageBox>
                            , Rebirth1.Network.UseCrystalListener.IEventListener
{
    /// <summary>
    /// Receives the button that closed the box.
    /// </summary>
    public delegate void ClickEventHandler(Selected selected);

    /// <summary>
    /// Caller's callback, stored by both open overloads and invoked only in close(Selected), which
    /// then clears it unless the handler reopened the box.
    /// </summary>
    private ClickEventHandler Handler { get; set;}

    /// <summary>
    /// Decides what a close without a choice reports: YesNo boxes report No and Ok boxes report Ok.
    /// </summary>
    public enum Kind
    {
        YesNo,
        Ok,
    }
    public enum Selected
    {
        Yes,  No,  Ok
    }

    /// <summary>
    /// Panel holding the Yes and No buttons, shown only while a purchase is being asked.
    /// </summary>
    [SerializeField]
    private GameObject yesNo;
    
    /// <summary>
    /// Panel with the single confirmation button, shown for purchase results and for the generic
    /// open overload.
    /// </summary>
    [SerializeField]
    private GameObject confirm;
    
    /// <summary>
    /// Holds No while a purchase is being asked, and Ok once a result is shown; the generic open
    /// picks Ok or No from its kind.
    /// </summary>
    private Selected defaultSelect;

    [SerializeField]
    private GameObject shopMessage;
    
    [SerializeField]
    private GameObject message;

    [SerializeField]
    private GameObject addMessage;

    [SerializeField]
    private GameObject addMessageValue;

    [SerializeField]
    private GameObject addMessageAddValue;


    [SerializeField]
    private GameObject possessionJem;

    [SerializeField]
    private GameObject possessionJemValue;
    
    [SerializeField]
    private GameObject possessionJemAddValue;
    
    [SerializeField]
    private GameObject ShortageJem;

    [SerializeField]
    private GameObject NeedShortage;

    [SerializeField]
    private GameObject yesButtonMessage;
    
    [SerializeField]
    private GameObject yesButton;

    [SerializeField]
    private GameObject NoButton;

    [SerializeField]
    private GameObject ConfirmationButton;

    [SerializeField]
    private GameObject ConfirmationButtonMessage;

    [SerializeField]
    private GameObject arrow1;

    [SerializeField]
    private GameObject arrow2;

    [SerializeField]
    private GameObject SpriteBar2;

    /// <summary>
    /// Colour for values that went up; setLabelColorFromValue uses white when a value is unchanged.
    /// </summary>
    [SerializeField]
    private Color plusColor;

    [SerializeField]
    private Color minusColor;

    public Kind BoxKind {get; set;}

    GameEnum.Shop ShopType {get;set;}
    /// <summary>
    /// Crystal cost of the current ShopType, read from gv; it stays 0 when showMessageBox has no
    /// case for the shop type.
    /// </summary>
    long useGemCount {get;set;}

    /// <summary>
    /// Optional text placed on its own line ahead of the cost message in showMessageBox.
    /// </summary>
    string BeforeMessage{get;set;}

    private static void DefaultEventHandler(Selected selected)
    {
        Logger.info("[ShopMessageBox] Seleted => " + selected);
    }

    /// <summary>
    /// Hides the box at startup so it only appears through open or onUseCrystal.
    /// </summary>
    void Start()
    {
        this.deactivate();
    }

    /// <summary>
    /// Deactivates before calling the handler, so the handler sees the box hidden and can open it
    /// again.
    /// </summary>
    private void close(Selected selected)
    {
        this.deactivate();

        if (Handler == null)
        {
            Logger.info("[ShopMessageBox] No Target.");
        }
        else
        {
            Handler(selected);

            // If the handler reopened the box, open has already stored a new Handler and clearing
            // it here would drop it; otherwise the handler is released so it is not called a
            // second time.
            if (!this.gameObject.activeSelf)
            {
                Handler = null;
            }
        }

        // Restores the tutorial step that open hid.
        if (UniqueComponent<UI_Tutorial>.Instance != null)
        {
            UniqueComponent<UI_Tutorial>.Instance.showStep(true);
        }
    }

    /// <summary>
    /// Back uses this: result boxes close as Ok, question boxes close as No.
    /// </summary>
    public void close()
    {
        if (BoxKind == Kind.Ok)
        {
            close(Selected.Ok); 
        }
        else
        {
            close(Selected.No);
        }
    }

    /// <summary>
    /// Starts a purchase by resetting the per-open state, showing the Yes/No panel and filling it
    /// from gv via showMessageBox. useGemCount is zeroed first so that an unhandled shop type does
    /// not keep the previous cost.
    /// </summary>
    public void open(GameEnum.Shop shopType,  ClickEventHandler handler=null, string beforeMessage=null)
    {
        this.activate(true);
        
        this.BoxKind = Kind.YesNo;
        Handler = handler;
        ShopType = shopType;
        useGemCount = 0;
        BeforeMessage = beforeMessage;

        yesNo.SetActive(true);
        confirm.SetActive(false);
        this.defaultSelect = Selected.No;
        showMessageBox();

        // Hides the tutorial step while the box is up; close(Selected) shows it again.
        if (UniqueComponent<UI_Tutorial>.Instance != null)
        {
            UniqueComponent<UI_Tutorial>.Instance.hideStep();
        }
    }

    public void onClick_Ok()
    {
        close(Selected.Ok);
    }

    /// <summary>
    /// The Yes/No panel is hidden while the request runs, but the box itself stays active until a
    /// reply arrives or close runs.
    /// </summary>
    public void onClick_Yes()
    {
        yesNo.SetActive(false);
        useCrystal();
    }

    /// <summary>
    /// RecoverSupport sends no request here: the box closes at once and the caller's handler
    /// receives Yes. Every other type sends the request, whose result comes back through
    /// onUseCrystal or onUseCrystalFailed; onUseCrystalFailed also calls this method to retry.
    /// </summary>
    private void useCrystal()
    {
        if (ShopType == GameEnum.Shop.RecoverSupport)
        {
            close(Selected.Yes);
            return;
        }

        // The gasoline level is stored before the request so that onUseCrystal can show it as the
        // value before recovery.
        if (ShopType == GameEnum.Shop.RecoverStamina)
        {
            UniqueComponent<gv>.Instance.BeforeRecoverGasoline = UniqueComponent<gv>.Instance.My.NowGasoline;
        }

        Rebirth1.Network.RequestHelper.useCrystal(this, ShopType);
    }

    public void onClick_No()
    {
        close(Selected.No);
    }

    /// <summary>
    /// This maps a default input to the button chosen in defaultSelect. Both open overloads and
    /// onUseCrystal set defaultSelect.
    /// </summary>
    public void onClick_Default()
    {
        switch (defaultSelect)
        {
        case Selected.Yes:
            onClick_Yes();
            break;
        case Selected.No:
            onClick_No();
            break;
        case Selected.Ok:
            onClick_Ok();
            break;
        }
    }

    /// <summary>
    /// Goes through close(), so the answer depends on BoxKind.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => onClick_Back");        
        close();
    }

    /// <summary>
    /// Builds the question view for ShopType. Shared widgets are reset first, then each case sets
    /// useGemCount, the title, the main message and, for box extensions, the current limit. In
    /// every case ShortageJem and addMessageAddValue end up hidden.
    /// </summary>
    private void showMessageBox()
    {
        UnityLibs.NGUIUtils.setText(possessionJem, Localization.Get("Label_Menu_Shop_Jem_Count"));
        // Shows the crystals held now. onUseCrystal doesn't rewrite this label, so after a
        // purchase it still shows the count from before.
        UnityLibs.NGUIUtils.setText(possessionJemValue, UniqueComponent<gv>.Instance.My.Crystal.ToString());
        UnityLibs.NGUIUtils.setText(possessionJemAddValue, string.Empty);

        arrow1.SetActive(false);
        arrow2.SetActive(false);
        SpriteBar2.SetActive(true);
        possessionJem.SetActive(true);
        NeedShortage.SetActive(false);

        UnityLibs.NGUIUtils.setText(yesButtonMessage, Localization.Get("Label_Menu_Shop_Add_Message_Expand"));
        // Example: a BeforeMessage of "Stage cleared" gives "Stage cleared\n" followed by the
        // formatted cost text, and null gives only the cost text.
        string beforeMessage = string.Empty;
        if (BeforeMessage != null)
        {
            beforeMessage = BeforeMessage + "\n";
        }

        // Crystals shown on the right always go down and capacities always go up, so these colours
        // are fixed here instead of being computed.
        possessionJemAddValue.GetComponent<UILabel>().color = minusColor;
        addMessageAddValue.GetComponent<UILabel>().color = plusColor;

        switch (ShopType)
        {
        // Gasoline recovery uses the recover button label and hides the second bar because no
        // capacity is shown.
        case GameEnum.Shop.RecoverStamina:

            useGemCount = UniqueComponent<gv>.Instance.RecoverGasolineGem;
            UnityLibs.NGUIUtils.setText(yesButtonMessage, Localization.Get("Label_Menu_Shop_Add_Message_Recover"));
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Recovery_Gasoline"));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Recovery_Gasoline_Message"), useGemCount.ToString());
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(addMessage, string.Empty);
            UnityLibs.NGUIUtils.setText(addMessageValue, string.Empty);
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.MaxGasoline.ToString());
            UnityLibs.NGUIUtils.setText(ShortageJem, Localization.Get("Label_Menu_Shop_Jem_Shortage"));
            SpriteBar2.SetActive(false);
            break;
        // Box extensions show the current limit in addMessageValue, and the message formats the
        // cost, the box name and the number of slots added, in that order.
        case GameEnum.Shop.ExtendWeapon:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendWeaponGem;
            UnityLibs.NGUIUtils.setText(addMessageValue, UniqueComponent<gv>.Instance.My.LimitedWeaponCount.ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, string.Empty);
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Extend_Weapon_Box"));
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Capacity"), Localization.Get("Label_Menu_Custom_TopWeapon_WeaponBox")));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Add_Message"), UniqueComponent<gv>.Instance.ExtendWeaponGem, Localization.Get("Label_Menu_Custom_TopWeapon_WeaponBox"), UniqueComponent<gv>.Instance.ExtendWeaponCount);
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(ShortageJem, Localization.Get("Label_Menu_Shop_Extend_Gem_Shortage"));
            break;
        case GameEnum.Shop.ExtendMateria:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendMateriaGem;
            UnityLibs.NGUIUtils.setText(addMessageValue, UniqueComponent<gv>.Instance.My.LimitedMateriaCount.ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, string.Empty);
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Extend_Materia_Box"));
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Capacity"), Localization.Get("Label_Menu_Custom_TopMateria_MateriaBox")));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Add_Message"), UniqueComponent<gv>.Instance.ExtendMateriaGem, Localization.Get("Label_Menu_Custom_TopMateria_MateriaBox"), UniqueComponent<gv>.Instance.ExtendMateriaCount);
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(ShortageJem, Localization.Get("Label_Menu_Shop_Extend_Gem_Shortage"));
            break;
        // Bike extension follows the same pattern with the bike limit, cost and added count.
        case GameEnum.Shop.ExtendBike:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendBikeGem;
            UnityLibs.NGUIUtils.setText(addMessageValue, UniqueComponent<gv>.Instance.My.LimitedBikeCount.ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, string.Empty);
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Extend_Bike_Box"));
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Capacity"), Localization.Get("Label_Menu_Custom_TopBike_BikeBox")));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Add_Message"), UniqueComponent<gv>.Instance.ExtendBikeGem, Localization.Get("Label_Menu_Custom_TopBike_BikeBox"), UniqueComponent<gv>.Instance.ExtendBikeCount);
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(ShortageJem, Localization.Get("Label_Menu_Shop_Extend_Gem_Shortage"));
            break;
        // Friend extension follows the same pattern with the friend limit, cost and added count.
        case GameEnum.Shop.ExtendFriend:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendFriendGem;
            UnityLibs.NGUIUtils.setText(addMessageValue, UniqueComponent<gv>.Instance.My.LimitedFriendCount.ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, string.Empty);
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Extend_Friend_Count"));
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Capacity"), Localization.Get("Label_Menu_Custom_TopFriend_FriendBox")));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Add_Message"), UniqueComponent<gv>.Instance.ExtendFriendGem, Localization.Get("Label_Menu_Custom_TopFriend_FriendBox"), UniqueComponent<gv>.Instance.ExtendFriendCount);
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(ShortageJem, Localization.Get("Label_Menu_Shop_Extend_Gem_Shortage"));
            break;

        // Format arguments are the localized supporter name, the Minutes component of
        // SelectedSupporterSortieDiffSpan and the cost; Minutes is only the minutes part of the
        // TimeSpan, so a span of 1 h 5 min formats as 5.
        case GameEnum.Shop.RecoverSupport:
            useGemCount = UniqueComponent<gv>.Instance.RecoverSupporterGem;
            UnityLibs.NGUIUtils.setText(yesButtonMessage, Localization.Get("Menu_Support_Recovery_ConfirmYes"));
            UnityLibs.NGUIUtils.setText(shopMessage, Localization.Get("Label_Menu_Shop_Recovery_Support"));
            beforeMessage += string.Format(Localization.Get("Label_Menu_Shop_Recovery_Support_Message"), Localization.Get(UniqueComponent<gv>.Instance.SelectedSupporterName), UniqueComponent<gv>.Instance.SelectedSupporterSortieDiffSpan.Minutes, useGemCount.ToString());
            UnityLibs.NGUIUtils.setText(message, beforeMessage);
            UnityLibs.NGUIUtils.setText(addMessage, string.Empty);
            arrow2.SetActive(false);
            UnityLibs.NGUIUtils.setText(addMessageValue, string.Empty);
            UnityLibs.NGUIUtils.setText(addMessageAddValue, string.Empty);
            SpriteBar2.SetActive(false);
            break;
        }
        
        // Logs the cost at error level for every shop type.
        Logger.error(string.Format("need count:{0}", useGemCount));
        // Applies to every case; onUseCrystal shows addMessageAddValue again for the result.
        ShortageJem.SetActive(false);
        addMessageAddValue.SetActive(false);
    }

    /// <summary>
    /// Turns the same box into a result view: Ok panel, arrows and both bars shown, and a close
    /// without a choice now reports Ok. Values are read from gv when the reply arrives, so the
    /// extension cases treat the current limit as the new value and subtract the added count to get
    /// the old one.
    /// </summary>
    public void onUseCrystal(Rebirth1.Network.UseCrystalResponse response)
    {
        // Re-activates the box, which matters when a retry from onUseCrystalFailed succeeds after
        // the box was hidden.
        this.activate(true);
        
        yesNo.SetActive(false);
        confirm.SetActive(true);
        this.BoxKind = Kind.Ok;
        this.defaultSelect = Selected.Ok;
        this.arrow1.SetActive(true);
        this.arrow2.SetActive(true);
        this.SpriteBar2.SetActive(true);

        addMessage.SetActive(true);
        addMessageValue.SetActive(true);
        addMessageAddValue.SetActive(true);

        UnityLibs.NGUIUtils.setText(ConfirmationButtonMessage, Localization.Get("Label_Menu_Custom_Weapon_ResultCreate_ButtonConfirm"));

        possessionJemAddValue.GetComponent<UILabel>().color = minusColor;
        addMessageAddValue.GetComponent<UILabel>().color = plusColor;

        switch (ShopType)
        {
        // Shows the gasoline stored in useCrystal as the value before and MaxGasoline as the value
        // after; possessionJemAddValue shows the crystals left.
        case GameEnum.Shop.RecoverStamina:

            useGemCount = UniqueComponent<gv>.Instance.RecoverGasolineGem;
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_CommonMenu_Gasoline")));
            UnityLibs.NGUIUtils.setText(message, string.Format(Localization.Get("Label_Menu_Shop_Recovery_Gasoline_Result"),useGemCount.ToString()));
            UnityLibs.NGUIUtils.setText(addMessageValue, UniqueComponent<gv>.Instance.BeforeRecoverGasoline.ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.MaxGasoline.ToString());
            UnityLibs.NGUIUtils.setText(possessionJemAddValue,UniqueComponent<gv>.Instance.My.Crystal.ToString());
            break;
        // Example: LimitedWeaponCount 55 and ExtendWeaponCount 5 show 50 as before and 55 as
        // after.
        case GameEnum.Shop.ExtendWeapon:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendWeaponGem;
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Add_Capacity"), Localization.Get("Label_Menu_Custom_TopWeapon_WeaponBox")));
            UnityLibs.NGUIUtils.setText(message, string.Format(Localization.Get("Label_Menu_Shop_Add_Extension_Message"), useGemCount, Localization.Get("Label_Menu_Custom_TopWeapon_WeaponBox")));
            UnityLibs.NGUIUtils.setText(addMessageValue, (UniqueComponent<gv>.Instance.My.LimitedWeaponCount - UniqueComponent<gv>.Instance.ExtendWeaponCount).ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.LimitedWeaponCount.ToString());
            UnityLibs.NGUIUtils.setText(possessionJemAddValue,UniqueComponent<gv>.Instance.My.Crystal.ToString());
            break;
        // Materia, bike and friend results repeat the weapon pattern with their own limits and
        // counts.
        case GameEnum.Shop.ExtendMateria:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendMateriaGem;
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Add_Capacity"), Localization.Get("Label_Menu_Custom_TopMateria_MateriaBox")));
            UnityLibs.NGUIUtils.setText(message, string.Format(Localization.Get("Label_Menu_Shop_Add_Extension_Message"), useGemCount, Localization.Get("Label_Menu_Custom_TopMateria_MateriaBox")));
            UnityLibs.NGUIUtils.setText(addMessageValue, (UniqueComponent<gv>.Instance.My.LimitedMateriaCount - UniqueComponent<gv>.Instance.ExtendMateriaCount).ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.LimitedMateriaCount.ToString());
            UnityLibs.NGUIUtils.setText(possessionJemAddValue,UniqueComponent<gv>.Instance.My.Crystal.ToString());
            break;
        case GameEnum.Shop.ExtendBike:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendBikeGem;
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Add_Capacity"), Localization.Get("Label_Menu_Custom_TopBike_BikeBox")));
            UnityLibs.NGUIUtils.setText(message, string.Format(Localization.Get("Label_Menu_Shop_Add_Extension_Message"), useGemCount, Localization.Get("Label_Menu_Custom_TopBike_BikeBox")));
            UnityLibs.NGUIUtils.setText(addMessageValue, (UniqueComponent<gv>.Instance.My.LimitedBikeCount - UniqueComponent<gv>.Instance.ExtendBikeCount).ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.LimitedBikeCount.ToString());
            UnityLibs.NGUIUtils.setText(possessionJemAddValue,UniqueComponent<gv>.Instance.My.Crystal.ToString());

            break;

        case GameEnum.Shop.ExtendFriend:
            
            useGemCount = UniqueComponent<gv>.Instance.ExtendFriendGem;
            UnityLibs.NGUIUtils.setText(addMessage, string.Format(Localization.Get("Label_Menu_Shop_Add_Capacity"), Localization.Get("Label_Menu_Custom_TopFriend_FriendBox")));
            UnityLibs.NGUIUtils.setText(message, string.Format(Localization.Get("Label_Menu_Shop_Add_Extension_Message"), useGemCount, Localization.Get("Label_Menu_Custom_TopFriend_FriendBox")));
            UnityLibs.NGUIUtils.setText(addMessageValue, (UniqueComponent<gv>.Instance.My.LimitedFriendCount - UniqueComponent<gv>.Instance.ExtendFriendCount).ToString());
            UnityLibs.NGUIUtils.setText(addMessageAddValue, UniqueComponent<gv>.Instance.My.LimitedFriendCount.ToString());
            UnityLibs.NGUIUtils.setText(possessionJemAddValue,UniqueComponent<gv>.Instance.My.Crystal.ToString());
            break;
        }

    }

    /// <summary>
    /// Hides the box without calling the handler, then reports the error through MessageBox with an
    /// Ok button.
    /// </summary>
    public void onUseCrystalFailed(int errorCode)
    {
        this.deactivate();

        Logger.error("ShopMessageBox => call onUseCrystalFailed===");

        // The listed codes map to fixed localized messages. The box is already hidden, so Handler
        // stays stored until the next open replaces it.
        switch (errorCode)
        {
        case 41:
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Shop_Not_Exist"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 40:

            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Gil_Not_Enough"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        // Only this code also calls close(Selected.Yes), so the handler receives Yes and the
        // tutorial step is restored before the error box opens.
        case 228: // ガソリンが最大でため込めない
            
            close(Selected.Yes);
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Gasoline_Already_Full"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 233: // 拡張武器数オーバー
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Limit_Extent_Weapon_Count"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 234: // 拡張機体数オーバー
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Limit_Extent_Bike_Count"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 235: // 拡張マテリア数オーバー
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Limit_Extent_Materia_Count"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        default:
            // Other codes go to the common error handler. Title returns to the title scene, and
            // Retry sends the same request again with the ShopType still stored.
            MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
                    if (type == CommonErrorHelper.Type.Title) {
                        MenuHelper.changeSceneTitle();
                    } else if (type == CommonErrorHelper.Type.Retry) {
                        useCrystal();
                    }
                });
            break;
        }
    }

    /// <summary>
    /// Shows arbitrary before/after numbers on the confirmation panel without any request. kind
    /// only changes what Back and the default input report (Ok for Ok, No otherwise), since only
    /// the confirm panel is shown. Both change colours are derived from the values rather than
    /// fixed.
    /// </summary>
    public void open(string caption,
        string paramMessage,
        long paramPossessionJemValue,
        long paramPossessionJemAddValue,
        string paramAddMessage,
        long paramAddMessageValue,
        long paramAddMessageAddValue,
        Kind kind = Kind.Ok,
        ClickEventHandler handler=null,
        string okText = "Label_MessageBox_Ok")
    {
        this.activate(true);

        yesNo.SetActive(false);
        confirm.SetActive(true);
        Handler = handler;
        this.BoxKind = kind;
        this.defaultSelect = (kind == Kind.Ok) ? Selected.Ok : Selected.No;
        this.arrow1.SetActive(true);
        this.arrow2.SetActive(true);
        this.SpriteBar2.SetActive(true);

        addMessage.SetActive(true);
        addMessageValue.SetActive(true);
        addMessageAddValue.SetActive(true);

        // Shortage labels from an earlier purchase view are hidden so they don't leak into this
        // message.
        ShortageJem.SetActive(false);
        NeedShortage.SetActive(false);

        // A null or empty caption falls back to the localized default title.
        UnityLibs.NGUIUtils.setText(shopMessage, !string.IsNullOrEmpty(caption)? caption:
                                                                                 Localization.Get("Label_UI_Common_MessageBox_Message"));
        UnityLibs.NGUIUtils.setText(message, paramMessage);
        // okText is a localization key, not display text.
        UnityLibs.NGUIUtils.setText(ConfirmationButtonMessage, Localization.Get(okText));
        UnityLibs.NGUIUtils.setText(possessionJemValue,paramPossessionJemValue.ToString());
        UnityLibs.NGUIUtils.setText(possessionJemAddValue,paramPossessionJemAddValue.ToString());
        // Example: 120 before and 100 after colours the crystal change with minusColor.
        setLabelColorFromValue(possessionJemAddValue, paramPossessionJemValue, paramPossessionJemAddValue);

        UnityLibs.NGUIUtils.setText(addMessage, paramAddMessage);
        UnityLibs.NGUIUtils.setText(addMessageValue,paramAddMessageValue.ToString());
        UnityLibs.NGUIUtils.setText(addMessageAddValue, paramAddMessageAddValue.ToString());
        // Example: 30 before and 35 after colours the added value with plusColor.
        setLabelColorFromValue(addMessageAddValue, paramAddMessageValue, paramAddMessageAddValue);
    }

    /// <summary>
    /// Picks plusColor when the value rises, minusColor when it falls and white when it is equal;
    /// does nothing if the object has no UILabel.
    /// </summary>
    private void setLabelColorFromValue(GameObject labelObj, long beforeValue, long afterValue)
    {
        UILabel targetLabel = labelObj.GetComponent<UILabel>();
        if (targetLabel != null)
        {
            if (beforeValue < afterValue)
            {
                targetLabel.color = this.plusColor;
            }
            else if (beforeValue > afterValue)
            {
                targetLabel.color = this.minusColor;
            }
            else
            {
                targetLabel.color = Color.white;
            }
        }
    }

}
