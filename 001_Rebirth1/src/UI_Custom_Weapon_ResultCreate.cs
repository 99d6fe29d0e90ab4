/*
 * Shows the result of creating a weapon: the status panel and 3D model of gv.CreateWeaponResult, a
 * great-success marker, and the achievement bar when an achievement was cleared. onEnter builds
 * all of this through setWeaponData before fading in. onLeave resets the shared model, so it
 * depends on CommonModel having been set during onEnter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;
using GameEnum;

public class UI_Custom_Weapon_ResultCreate : MenuContents
{
    private const int MateriaSlotCount = 4;

    [SerializeField]
    private GameObject success;

    [SerializeField]
    private GameObject weaponStatusParent;
    private UI_WeaponStatus weaponStatus;

    private mbCommonModel2 CommonModel;

    private Weapon CreatedWeaponData
    {
        get;
        set;
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        // Back runs the same handler as the confirm button.
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);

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
        // Returns the shared model, put into WEAPON mode in setWeaponData, to NONE; CommonModel is
        // null if onEnter never ran.
        CommonModel.setMode(eCommonModel2.NONE);
        base.onLeave(handler);
    }

    public void onClick_Confirm()
    {
        Logger.info("Click => Custom_Weapon_ResultOverLimit");
        // Both outcomes of the fever-point check pop the stack to Menu_Custom_Weapon_CreateList
        // and select it.
        if (UniqueComponent<gv>.Instance.MyFeverInfo.Point == 100)
        {
            UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_CreateList");
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_CreateList", false);
        }
        else
        {
            UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_CreateList");
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_CreateList", false);
        }
    }

    private void setWeaponData()
    {
        CreatedWeaponData = UniqueComponent<gv>.Instance.CreateWeaponResult;
		
        //前回表示していたステータスをクリア
        destroyAllChilds(this.weaponStatusParent);
        // Old status panel children are destroyed first so only one panel exists. This one shows
        // the created weapon with no added values.
        GameObject weaponStatObj = UI_WeaponStatus.create(base.gameObject, this.weaponStatusParent, CreatedWeaponData, null, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatObj.GetComponent<UI_WeaponStatus>();
        weaponStatObj.transform.localPosition = Vector3.zero;

        success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);

		CommonModel = MenuHelper.getCommonModel2();
		CommonModel.setMode(eCommonModel2.WEAPON);
		CommonModel.setWeapon(CreatedWeaponData.WeaponId, true);
		// The static coroutine in UI_Custom_Weapon_ResultStrengthen waits for the model to load
		// before it turns on and places the model camera.
		StartCoroutine(UI_Custom_Weapon_ResultStrengthen.setModel(CommonModel));
    }

	private IEnumerator setModel()
	{
		yield return null;
		UI_Custom_Weapon_ResultStrengthen.setModel(CommonModel);
	}
    
}
