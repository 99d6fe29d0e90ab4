/*
 * Weapon detail screen for gv.CustomSelectedWeapon, leading to the strengthen, limit-break,
 * materia, mako composition and breakdown menus. onEnter clears the weapon's new flag in the local
 * database if it is set, configures the buttons through setButton, and builds the status panel
 * before calling base.onEnter. Equipping goes through a comparison panel that is created once and
 * then reused; its change action sends a change-equip request, and the reply refreshes the buttons
 * and the status panel. The WeaponStatus value that setButton picks decides what the strengthen
 * button opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

using Rebirth1.Model;
using Network = Rebirth1.Network;
using GameEnum;
using static CommonErrorHelper;

public partial class UI_Custom_Weapon_Selected : MenuContents, Network.ChangeEquipWeaponListener.IEventListener
{
    /// <summary>
    /// Which action the strengthen button performs, set by setButton from the weapon's level.
    /// </summary>
    public enum WeaponStatus
    {
        Strengthen,
        OverLimit,
        StrengthenLimit
    }

    private const int MateriaSlotCount = 4;
    [SerializeField]
    private UIButton buttonEquip;
    [SerializeField]
    private UILabel buttonEquipLabel;
    [SerializeField]
    private UIButton buttonStrengthen;
    [SerializeField]
    private UILabel buttonStrengthenLabel;
    [SerializeField]
    private UIButton buttonDecomposition;
    [SerializeField]
    private UIButton buttonEquipMateria;
    [SerializeField]
    private UIButton buttonMakoCompose;

    [SerializeField]
    private GameObject weaponStatusParent;
    private UI_WeaponStatus weaponStatus;

    private Weapon SelectedWeaponData;
    private List<Materia> materiaList;

    /// <summary>
    /// Comparison panel, created on the first Equip click and afterwards only shown or hidden.
    /// </summary>
    private GameObject WeaponStatusComparison
    {
        get;
        set;
    }

    private WeaponStatus status;


    private void Awake()
    {
        UI_ButtonLabelColor.setActive(buttonEquip, true, true);
        UI_ButtonLabelColor.setActive(buttonStrengthen, true, true);
        UI_ButtonLabelColor.setActive(buttonDecomposition, true, true);
        UI_ButtonLabelColor.setActive(buttonEquipMateria, true, true);
        UI_ButtonLabelColor.setActive(buttonMakoCompose, true, true);
    }

    public override void onEnter(CompleteEventHandler handler)
    {

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
        SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;

        if (SelectedWeaponData.IsNew)
        {
            updateItem();
        }
        setButton();

        //前回表示していたステータスをクリア
        destroyAllChilds(this.weaponStatusParent);
        GameObject weaponStatObj = UI_WeaponStatus.create(base.gameObject, this.weaponStatusParent, UniqueComponent<gv>.Instance.CustomSelectedWeapon, null, true, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatObj.GetComponent<UI_WeaponStatus>();
        weaponStatObj.transform.localPosition = Vector3.zero;

        // base.onEnter is called only after the buttons and the status panel are in place.
        base.onEnter(handler);

        startFadeIn();
    }

    private void setButton()
    {
        // The hard maximum is checked before the current cap, as on the bike screen.
        if (SelectedWeaponData.Level == SelectedWeaponData.StrengthenLimit)
        {
            status = WeaponStatus.StrengthenLimit;
            buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Weapon_Selected_ButtonStrengthenLimit");
            buttonStrengthen.isEnabled = false;
        }
        else if (SelectedWeaponData.Level == SelectedWeaponData.CurrentLimitLevel)
        {
            // Example: level 40 with CurrentLimitLevel 40 and StrengthenLimit 80 lands here and
            // offers a limit break. At level 80 with both limits at 80, the first branch wins and
            // the button is disabled.
            status = WeaponStatus.OverLimit;
            buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Weapon_Selected_ButtonOverLimit");
            buttonStrengthen.isEnabled = true;
        }
        else
        {
            // Any level equal to neither limit can still be strengthened.
            status = WeaponStatus.Strengthen;
            buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Weapon_Selected_ButtonStrengthen");
            buttonStrengthen.isEnabled = true;
        }
        // Compared by Id with the player's equipped weapon id. When this weapon is already
        // equipped, the equip button is disabled and relabelled.
        bool isEquipped = SelectedWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId;
        buttonEquip.isEnabled = !isEquipped;
        buttonEquipLabel.text = Localization.Get(isEquipped ? "Label_Menu_Custom_Weapon_Selected_ButtonEquipment" : "Label_Menu_Custom_Weapon_Selected_ButtonEquip");
        // Breakdown and mako composition are unavailable while a tutorial plays.
        buttonDecomposition.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
        buttonMakoCompose.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
    }

    private void updateItem()
    {
        // Changes the shared weapon object, then writes its serialized row back with replace so
        // the cleared flag is also kept in local storage.
        UniqueComponent<gv>.Instance.CustomSelectedWeapon.IsNew = false;
        Database.Instance.replace(UniqueComponent<gv>.Instance.CustomSelectedWeapon.TableName
                                  , UniqueComponent<gv>.Instance.CustomSelectedWeapon.serialize().ToArray()
                                  );
    }

    public void onClick_Equip()
    {
        Logger.info("Click => Custom_Weapon_Equip");
        // The first click builds a panel comparing the currently equipped weapon with this one.
        // Later clicks load fresh data into the same panel and show it again.
        if (this.WeaponStatusComparison == null)
        {
            this.WeaponStatusComparison = UI_WeaponStatusComparison.create(base.gameObject, base.gameObject, UniqueComponent<gv>.Instance.CurrentEquipWeapon, this.SelectedWeaponData, UI_WeaponStatusComparison.StatusDispType.Comparision);
        }
        else
        {
            UI_WeaponStatusComparison comp = this.WeaponStatusComparison.GetComponent<UI_WeaponStatusComparison>();
            comp.setData(UniqueComponent<gv>.Instance.CurrentEquipWeapon, this.SelectedWeaponData);
            comp.setDispType(UI_WeaponStatusComparison.StatusDispType.Comparision);
            this.WeaponStatusComparison.SetActive(true);
        }
    }

    public void onClick_StatusComparisonChange()
    {
        changeEquipWeapon();
    }

    private void changeEquipWeapon()
    {
        // Sends the player's current preset number along with the weapon.
        Network.RequestHelper.changeEquipWeapon(this, this.SelectedWeaponData, UniqueComponent<gv>.Instance.My.SetPresetNum);
    }

    public void onChangeEquipWeapon(Network.ChangeEquipWeaponResponse response)
    {
        // From here on, the screen works with the weapon from the response;
        // gv.CustomSelectedWeapon is not changed.
        this.SelectedWeaponData = response.NewWeapon;

        //装備が外れたwの情報でstatus表示
        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeWeapon_Result"), Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeWeapon_Result"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
        {
            // The buttons and status panel are refreshed only after the result dialog is
            // dismissed.
            setButton();

            this.weaponStatus.setData(this.SelectedWeaponData, null, true, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        });

    }

    public void onChangeEquipWeaponFailed(int errorCode)
    {
        Logger.error("===call onChangeEquipWeaponFailed===");

        switch (errorCode)
        {
            // Code 48 shows the localized weapon-not-exist message. Other codes go to the common
            // handler, where Retry resends the same change.
            case 48:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok, null);
                break;
            default:
                MenuHelper.processCommonError(errorCode, delegate(Type type)
                {
                    if (type == Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == Type.Retry)
                    {
                        changeEquipWeapon();
                    }
                });
                break;
        }
    }

    public void onClick_EquipMateria()
    {
        Logger.info("Click => Custom_Weapon_EquipMateria");
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ChangeMateria", true);
    }

    public void onClick_Strengthen()
    {
        Logger.info("Click => Custom_Weapon_Strengthen");
        // StrengthenLimit has no case, so a click in that state does nothing; setButton also
        // disables the button then.
        switch (status)
        {
            case WeaponStatus.Strengthen:
                // The tutorial advances only on the plain strengthen path.
                UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Strengthen", true);
                break;
            case WeaponStatus.OverLimit:
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimit", true);
                break;
        }
    }

    public void onClick_MakoCompose()
    {
        Logger.info("Click => Custom_Weapon_MakoCompose");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", true);
    }

    public void onClick_Decomposition()
    {
        Logger.info("Click => Custom_Weapon_Decomposition");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Decomposition", true);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        // Back first hides an open comparison panel and leaves the menu only when no panel is
        // shown.
        if ((this.WeaponStatusComparison != null) && (this.WeaponStatusComparison.activeSelf))
        {
            this.WeaponStatusComparison.SetActive(false);
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }
}
