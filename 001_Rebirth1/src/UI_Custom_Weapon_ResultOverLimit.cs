/*
 * Shows the weapon after a limit break, together with gv.CustomWeaponAddValue and the
 * great-success marker. When reached from the over-limit material screen, gv.CustomSelectedWeapon
 * already holds the server's result. The status panel and 3D model therefore show the new state.
 */
using UnityEngine;

using Rebirth1.Model;
using Network = Rebirth1.Network;
using GameEnum;

public class UI_Custom_Weapon_ResultOverLimit : MenuContents
{
    [SerializeField]
    private GameObject weaponStatusParent;
    private UI_WeaponStatus weaponStatus;

    [SerializeField]
    private GameObject success;

    private Weapon SelectedWeaponData;

    private mbCommonModel2 CommonModel;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
        SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;

        //武器のステータスを表示
        setWeaponData();
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
        {
            UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
        }

        startFadeIn();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        // CommonModel is created in setWeaponData during onEnter, so leaving expects onEnter to
        // have run.
        CommonModel.setMode(eCommonModel2.NONE);
        base.onLeave(handler);
    }

    public void onClick_Confirm()
    {
        Logger.info("Click => Custom_Weapon_ResultOverLimit");
        // Confirm and Back both return to the weapon detail menu, popping the stack down to it.
        UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_Selected");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Selected", false);
    }

    #region UI生成関連
    private void setWeaponData()
    {
        //前回表示していたステータスをクリア
        destroyAllChilds(this.weaponStatusParent);
        GameObject weaponStatObj = UI_WeaponStatus.create(base.gameObject, this.weaponStatusParent, this.SelectedWeaponData, UniqueComponent<gv>.Instance.CustomWeaponAddValue, false, true, true, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatObj.GetComponent<UI_WeaponStatus>();
        weaponStatObj.transform.localPosition = Vector3.zero;
        success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);

        CommonModel = MenuHelper.getCommonModel2();
        CommonModel.setMode(eCommonModel2.WEAPON);
        CommonModel.setWeapon(SelectedWeaponData.WeaponId, true);
        // The model camera stays off until the shared coroutine sees that loading has finished.
        StartCoroutine(UI_Custom_Weapon_ResultStrengthen.setModel(CommonModel));

    }
    #endregion
}
