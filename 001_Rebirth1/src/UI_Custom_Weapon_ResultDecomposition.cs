/*
 * Shows the materials returned from breaking down a weapon. onEnter reads the broken-down weapon
 * and the material list from gv. It writes a message with the weapon's localized name and level
 * and builds one row per material. It also shows the great-success marker and the achievement bar
 * when those are flagged.
 */
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_Custom_Weapon_ResultDecomposition : MenuContents
{

    [SerializeField]
    private GameObject success;
    [SerializeField]
    private UILabel resultMessage;

    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject parent;

    private Weapon DecomposedWeapon
    {
        get;
        set;
    }

    private List<Item> ResultMaterials
    {
        get;
        set;
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
        DecomposedWeapon = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
        ResultMaterials = UniqueComponent<gv>.Instance.DecomposeMaterials;

        success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
        resultMessage.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_ResultComposition_ResultMessage"), Localization.Get(DecomposedWeapon.Name), DecomposedWeapon.Level);

        // An empty list leaves the scroll view with no rows, and the scroll is still reset.
        createDecomposeMaterialList(ResultMaterials);

        if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
        {
            UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
        }

        startFadeIn();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);
        // Rows are destroyed on leave as well as before each rebuild.
        destroyAllChilds(parent);
    }

    #region UI生成関連

    private void createDecomposeMaterialList(List<Item> list)
    {
        destroyAllChilds(parent);
        foreach (Item item in list)
        {
            UI_DecomposeResultItem.create(parent, item);
        }
        NGUIUtils.resetScroll(scrollView, parent);
    }
    #endregion




    public void onClick_Confirm()
    {
        Logger.info("Click => Custom_Weapon_ResultOverLimit");
        // Confirm and Back both return to Menu_Custom_TopWeapon, popping the stack down to it
        // first.
        UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_TopWeapon");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopWeapon", false);
    }
}
