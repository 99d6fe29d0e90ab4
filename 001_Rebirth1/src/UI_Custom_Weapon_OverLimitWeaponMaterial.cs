/*
 * Lets the player choose a second weapon to feed into the selected weapon's limit break, then
 * sends the request and plays its result animation. On entry the screen requests the weapon list
 * for the selected weapon's WeaponId. The reply fills a scrollable list of items. A click on an
 * item can pass through a warning dialog and then a final confirmation before the request goes
 * out. A successful reply writes the resulting weapon into gv.CustomSelectedWeapon and starts a
 * timed animation that Update watches; when it ends, the result menu opens. IsRunDirection,
 * DirectionObject and DirectionStopwatch together hold the state of that animation phase.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using GameEnum;
using static CommonErrorHelper;

public class UI_Custom_Weapon_OverLimitWeaponMaterial : MenuContents,
    GetWeaponListListener.IEventListener,
    OverLimitWeaponListener.IEventListener
{
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject weaponMaterialParent;
    [SerializeField]
    private UI_WeaponMakoMessageBox makoMessageBox;
    [SerializeField]
    private GameObject feverParent;
    [SerializeField]
    private Vector3 feverPosition;

    [SerializeField]
    private GameObject direction;
    /// <summary>
    /// Length of the result animation in seconds. Update compares it with the stopwatch in
    /// milliseconds, so the default of 10 means 10000 ms.
    /// </summary>
    [SerializeField]
    private float directionSecond = 10f;

    private Weapon SelectedWeaponData
    {
        get;
        set;
    }

    /// <summary>
    /// Material weapon the player picked. It stays null until the final confirmation is accepted,
    /// and while it is null overLimitWeapon sends "0" as the material id.
    /// </summary>
    private Weapon WeaponData
    {
        get;
        set;
    }

    private Rebirth1.Model.Item Ticket
    {
        get;
        set;
    }

    /// <summary>
    /// True only between startDirection and endDirection. Update and onClick_Back both read it to
    /// tell whether the animation is still playing.
    /// </summary>
    private bool IsRunDirection
    {
        get;
        set;
    }

    private GameObject DirectionObject
    {
        get;
        set;
    }

    private Stopwatch DirectionStopwatch
    {
        get;
        set;
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
        SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
        // Clears any material left from an earlier visit, so a new request cannot send an old
        // choice.
        WeaponData = null;
        makoMessageBox.gameObject.SetActive(false);
        // The list is requested by WeaponId; the reply arrives in onGetWeaponList or
        // onGetWeaponListFailed.
        RequestHelper.getWeaponList(this, SelectedWeaponData.WeaponId);
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);
        // Item rows are rebuilt on every entry, so they are destroyed on leave.
        destroyAllChilds(weaponMaterialParent);
    }

    private void Update()
    {
        if (IsRunDirection == false)
        {
            return;
        }
        // Ends the animation when the elapsed time reaches directionSecond seconds (10 s by
        // default, so 10000 ms) or on a left mouse press, whichever comes first. endDirection
        // clears IsRunDirection, so this fires once per animation.
        if (((DirectionStopwatch != null) && (DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000f)) ||
            Input.GetMouseButtonDown(0))
        {
            endDirection();
        }
    }

    public void onGetWeaponList(List<Weapon> list)
    {
        // A reply that arrives after the screen has been deactivated is ignored.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        destroyAllChilds(weaponMaterialParent);

        //リスト生成
        foreach (Weapon weaponbase in list)
        {
            //生成対称はコンポーネントのものと違うものに限る
            if (SelectedWeaponData.Id == weaponbase.Id)
            {
                continue;
            }
            // Each entry becomes a UI_WeaponItem whose clicks reach onClick_WeaponMaterialItem by
            // method name. The selected weapon is skipped by Id, not by the WeaponId the list was
            // requested with.
            UI_WeaponItem.create(weaponMaterialParent, gameObject, weaponbase, "onCreate_Item", "onClick_WeaponMaterialItem", UI_WeaponItem.DispType.TotalAttackPower);
        }
        // Runs after every row exists, even when all entries were skipped and the list is empty.
        NGUIUtils.resetScroll(scrollView, weaponMaterialParent);

        startFadeIn();
    }

    public void onGetWeaponListFailed()
    {
        Logger.error("===call onGetWeaponListFailed===");
        // This callback gets no error code, so the fixed code 218 is passed. Choosing Title in the
        // resulting dialog returns to the title scene; any other choice does nothing here.
        MenuHelper.processCommonError(218, delegate(Type type)
        {
            if (type == Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    private void createCommonObject()
    {
        destroyAllChilds(feverParent);
        UI_Fever.create(feverParent, feverPosition, null);
    }

    public void onClick_WeaponMaterialItem(Weapon weapon)
    {
        Logger.info("OnClick => UserWeapon Id : " + weapon.Id);
        // The two flags choose the dialog. Example: selected CompositionCount 2, material
        // CompositionCount 3 and MakoCompositionFrameCount 1 set both flags and show the combined
        // mako warning. A material with CompositionCount 2 and 0 frames sets neither and goes
        // straight to finalConfirm.
        bool overLimitOver = weapon.CompositionCount > SelectedWeaponData.CompositionCount;
        bool makoCompositionUse = weapon.MakoCompositionFrameCount > 0;
        if (makoCompositionUse)
        {
            //照会モードの場合もあるので、ここでMakoMessageBox
            makoMessageBox.setData(weapon);
        }
        // Every accepted path ends in finalConfirm; choosing No in any warning stops without
        // sending a request.
        if (overLimitOver && makoCompositionUse)
        {
            //過剰限界突破+マコ精錬使用
            makoMessageBox.open(Localization.Get("Message_UI_OverLimitWeaponMaterialItem_MoreOverLimit_MakoComposition"), (UI_WeaponMakoMessageBox.Selected selected) =>
            {
                if (selected == UI_WeaponMakoMessageBox.Selected.Yes)
                {
                    finalConfirm(weapon);
                }
            });
        }
        else if (makoCompositionUse)
        {
            //マコ精錬使用
            makoMessageBox.open(Localization.Get("Message_UI_OverLimitWeaponMaterialItem_MakoComposition"), (UI_WeaponMakoMessageBox.Selected selected) =>
            {
                if (selected == UI_WeaponMakoMessageBox.Selected.Yes)
                {
                    finalConfirm(weapon);
                }
            });
        }
        else if (overLimitOver)
        {
            //過剰限界突破
            UniqueComponent<MessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_UI_OverLimitWeaponMaterialItem_MoreOverLimit"), weapon.CompositionCount), MessageBox.Kind.YesNo, delegate(MessageBox.Selected selected)
            {
                if (selected == MessageBox.Selected.Yes)
                {
                    finalConfirm(weapon);
                }
            }, MessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_UI_OverLimitWeaponMaterialItem_Worning_Yes", "Label_Menu_Cancel");
        }
        else
        {
            finalConfirm(weapon);
        }
    }

    private void finalConfirm(Weapon weapon)
    {
        // The message names the target weapon and its level. If the material is in a preset, a
        // line is added with the preset number shown one-based, so getPresetNumWeapon returning 0
        // prints 1.
        UniqueComponent<IconMessageBox>.Instance.open(Localization.Get("Caption_Menu_Custom_Weapon_OverLimitWeaponMaterial_Check"), string.Format(Localization.Get("Message_Menu_Custom_Weapon_OverLimitWeaponMaterial_Check"), Localization.Get(this.SelectedWeaponData.Name), this.SelectedWeaponData.Level) + (UniqueComponent<gv>.Instance.My.isPresetWeapon(weapon.Id) ? "\n" + string.Format(Localization.Get("Message_Menu_Custom_SelectWeaponMaterialPreseted"), UniqueComponent<gv>.Instance.My.getPresetNumWeapon(weapon.Id) + 1) : string.Empty), IconMessageBox.Kind.YesNo, delegate(IconMessageBox.Selected selected)
        {
            if (selected == IconMessageBox.Selected.Yes)
            {
                // WeaponData is set only on Yes, so overLimitWeapon and any later retry send this
                // material.
                WeaponData = weapon;
                overLimitWeapon();
            }
        }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Custom_Weapon_OverLimitWeaponMaterial_Yes", "Label_Menu_Cancel");
        // The icon and its equipped, protected, new and preset badges describe the target weapon,
        // not the material.
        UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, SelectedWeaponData, SelectedWeaponData.Rarity);
        UniqueComponent<IconMessageBox>.Instance.setIconInfo((SelectedWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId), SelectedWeaponData.Protected, SelectedWeaponData.IsNew, UniqueComponent<gv>.Instance.My.isPresetWeapon(SelectedWeaponData.Id));
    }

    private void overLimitWeapon()
    {
        // Sends the target Id, the material Id (or "0" when none is set) and Ticket. The reply
        // comes back to onOverLimitWeapon or onOverLimitWeaponFailed.
        RequestHelper.overLimitWeapon(this, this.SelectedWeaponData.Id, (this.WeaponData != null) ? this.WeaponData.Id : "0", this.Ticket);
    }

    public void onOverLimitWeapon(OverLimitWeaponResponse response)
    {
        Logger.info("===call onOverLimitWeapon===");
        // Stored before the animation starts, so the result menu that endDirection opens reads the
        // limit-broken weapon from gv.
        UniqueComponent<gv>.Instance.CustomSelectedWeapon = response.OverLimitWeapon;
        startDirection(response);
    }

    private void startDirection(OverLimitWeaponResponse response)
    {
        IsRunDirection = true;

        // The camera stays off and the global filter stays shown for the whole animation;
        // endDirection hides the filter and turns the camera back on.
        MenuHelper.setCameraEnable(false);
        UniqueComponent<GlobalFilter>.Instance.show(true);
        // SelectedWeaponData still holds the weapon as it was before the request, so the animation
        // gets both the old target and the material along with the response.
        DirectionObject = DirectionEvolutionBike.create(direction, this.SelectedWeaponData, this.WeaponData, response, null);
        DirectionStopwatch = new Stopwatch();
        DirectionStopwatch.Start();
    }

    private void endDirection()
    {
        // Expects startDirection to have run; Update and onClick_Back call this only while
        // IsRunDirection is true.
        DirectionStopwatch.Stop();
        Destroy(DirectionObject);

        UniqueComponent<GlobalFilter>.Instance.hide();
        MenuHelper.setCameraEnable(true);

        IsRunDirection = false;

        // The result menu opens last, after the camera and filter are restored.
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ResultOverLimit", true);
    }

    public void onOverLimitWeaponFailed(int errorCode)
    {
        Logger.info("===call onOverLimitWeaponFailed===");
        switch (errorCode)
        {
            // Codes 40 and 201 each get their own localized Ok dialog. Any other code goes to the
            // common handler, where Retry resends the request with the current WeaponData.
            case 40:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null);
                break;
            case 201:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Over_Limit_Weapon_Failed"), MessageBox.Kind.Ok, null);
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
                        overLimitWeapon();
                    }
                });
                break;
        }
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        // Back is handled in order of priority: skip a running animation, then close the mako
        // dialog if it is shown, and only then leave the menu.
        if (IsRunDirection)
        {
            endDirection();
        }
        else if (makoMessageBox.gameObject.activeSelf)
        {
            makoMessageBox.close();
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }
}
