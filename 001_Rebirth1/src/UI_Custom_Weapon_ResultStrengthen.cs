/*
 * Shows the weapon after strengthening and decides where the player goes next. onEnter copies
 * gv.StrengthenWeaponResult into gv.CustomSelectedWeapon, so later screens work on the
 * strengthened weapon. It then builds the status panel and 3D model. The public static setModel
 * coroutine is also used by the create and limit-break result screens to place the model once it
 * has loaded.
 */
using System.Collections;
using UnityEngine;
using UnityLibs;

using Rebirth1.Model;
using Rebirth1.Network;
using GameEnum;

public class UI_Custom_Weapon_ResultStrengthen : MenuContents
{
    [SerializeField]
    private GameObject weaponStatusParent;
    private UI_WeaponStatus weaponStatus;
    [SerializeField]
    private GameObject success;
    [SerializeField]
    private UIButton buttonConfirm;

    private mbCommonModel2 CommonModel;

    private Weapon SelectedWeaponData
    {
        get;
        set;
    }

    private Weapon ResultWeaponData
    {
        get;
        set;
    }

    private void Awake()
    {
        UI_ButtonLabelColor.setActive(buttonConfirm, true, true);
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
        // The old selection is read before it is overwritten on the next line; in the reverse
        // order both fields would hold the result.
        SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
        ResultWeaponData = UniqueComponent<gv>.Instance.StrengthenWeaponResult;
        UniqueComponent<gv>.Instance.CustomSelectedWeapon = ResultWeaponData;

        Logger.info("on enter");
        //武器のステータスを表示
        setWeaponData();

        if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
        {
            UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
        }
        //tutorial
        buttonConfirm.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
        startFadeIn();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        CommonModel.setMode(eCommonModel2.NONE);
        base.onLeave(handler);
    }

    public void onClick_Confirm()
    {
        Logger.info("Click => Custom_Weapon_ResultStrengthen");
        //tutorial
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        if (UniqueComponent<gv>.Instance.IsChangeEquip)
        {
            // In the change-equip flow, a weapon still under its current cap goes back one menu
            // (for example level 30 with a cap of 40). At the cap (40 of 40), the stack is cleared
            // and Menu_Custom_ChangeEquip opens.
            if (ResultWeaponData.Level < ResultWeaponData.CurrentLimitLevel)
            {
                UniqueComponent<MenuController>.Instance.back();
            }
            else
            {
                UniqueComponent<MenuController>.Instance.clearMenuStack();
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_ChangeEquip", false);
            }
        }
        else
        {
            // Outside the change-equip flow, returns to the weapon detail menu.
            UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_Selected");
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Selected", false);
        }
    }

    #region UI生成関連
    private void setWeaponData()
    {
        //前回表示していたステータスをクリア
        destroyAllChilds(this.weaponStatusParent);
        GameObject weaponStatObj = UI_WeaponStatus.create(base.gameObject, this.weaponStatusParent, this.ResultWeaponData, UniqueComponent<gv>.Instance.CustomWeaponAddValue, false, true, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatObj.GetComponent<UI_WeaponStatus>();
        weaponStatObj.transform.localPosition = Vector3.zero;
        success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);

        CommonModel = MenuHelper.getCommonModel2();
        CommonModel.setMode(eCommonModel2.WEAPON);
        CommonModel.setWeapon(ResultWeaponData.WeaponId, true);
        StartCoroutine(setModel(CommonModel));
    }

    public static IEnumerator setModel(mbCommonModel2 CommonModel)
    {
        // The camera is disabled first. The do-while yields at least one frame before its first
        // isLoading check, so loading started this frame is seen.
        CommonModel.getLocalCamera().enabled = false;
        do
        {
            yield return null;
        } while (CommonModel.isLoading());
        CommonModel.getLocalCamera().enabled = true;
        Camera cam = CommonModel.getLocalCamera();
        GameObject rot = CommonModel.getLocalRotObj();
        // The viewport rect is in normalized screen units (x 0.64, y 0.27, width 0.53, height
        // 0.6), and the model pivot is turned 180 degrees about Y.
        cam.rect = new Rect(0.64f, 0.27f, 0.53f, 0.6f);
        rot.transform.eulerAngles = new Vector3(0, 180, 0);

    }


    #endregion
}
