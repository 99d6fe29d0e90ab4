/*
 * Shows one reward entry of a serial-code result: create instantiates the prefab under parent and
 * fills it from a Gift. Gil, Crystal and AchievementPoint use fixed sprites from iconAtlas, fold
 * the count into the name and hide the separate count field. Every other type loads its icon
 * through AssetBundleHelper and shows the count on its own. The background and rarity frames are
 * set for every type.
 */
using System;
using Rebirth1.Model;
using UnityEngine;
using System.Linq;

public class UI_SerialCodeItem : MyMonoBehaviour
{
    #region Property
    [SerializeField] private UISprite icon;
    [SerializeField] private UISprite iconBg;
    [SerializeField] private UILabel name;
    [SerializeField] private GameObject countObject;
    [SerializeField] private UILabel count;
    [SerializeField] private UISprite rarity;
    [SerializeField] private UIAtlas iconAtlas;
    #endregion


    #region New Method


    public static GameObject create(GameObject parent, GameObject target,  Gift gift)
    {
        var instance = PrefabFactory.create("Prefabs/UI/UI_SerialCodeItem", "UI_SerialCodeItem", parent, true);
        var component = instance.GetComponent<UI_SerialCodeItem>();
        component.setData(gift);

        return instance;
    }
    void setData(Gift gift)
    {
        GiftData = gift;

        if (GiftData.ItemType == GameEnum.Item.Gil || GiftData.ItemType == GameEnum.Item.Crystal)
        {
            icon.atlas = iconAtlas;
            // Only Gil and Crystal reach this branch, so the false side of each ternary here means
            // Crystal.
            icon.spriteName = GiftData.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
            // The count is appended to the localized label, e.g. a Count of 500 gives the label
            // text followed by ×500.
            name.text =string.Format("{0}×{1}", Localization.Get(GiftData.ItemType == GameEnum.Item.Gil
                ? "Label_Menu_Gift_Gil"
                : "Label_Menu_Gift_Jem"),  GiftData.Count);
            countObject.SetActive(false);

        }
        else if (GiftData.ItemType == GameEnum.Item.AchievementPoint)
        {
            icon.atlas = iconAtlas;
            icon.spriteName = "ic_ap_l";
            name.text =string.Format("{0}×{1}", Localization.Get("Label_Menu_Gift_AP"), GiftData.Count);
            countObject.SetActive(false);

        }
        else
        {
            AssetBundleHelper.Instance.loadIcon(icon.gameObject, GiftData);
            // For these types the gift's Name is used as a localization key, not shown as-is.
            name.text =Localization.Get(GiftData.Name);
            countObject.SetActive(true);
            count.text =string.Format("×{0}", GiftData.Count.ToString());
        }


        iconBg.spriteName = MenuHelper.getIconBgSpriteName(GiftData.ItemType, GiftData.Rarity, GiftData.IconBackground);
        rarity.spriteName = MenuHelper.getRaritySpriteName(GiftData.Rarity);
    }

    private GameObject Target { get; set; }

    private Gift GiftData { get; set; }
    #endregion
}
