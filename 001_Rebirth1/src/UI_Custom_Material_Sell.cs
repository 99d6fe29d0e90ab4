/*
 * Lets the user pick how many of the selected material to sell, then sells them. The quantity
 * starts at 1, and the step buttons keep it between 1 and the owned count. Each change redraws the
 * quantity and total through updateDisplay. Execute asks for confirmation with the displayed
 * total, and Yes sends a single-entry sell request. On success, an achievement bar may open, and
 * the menu stack returns to the top material menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_Material_Sell : MenuContents,
        SellMaterialListener.IEventListener
{
    [SerializeField]
    UISprite iconBg = default(UISprite);
    [SerializeField]
    GameObject icon = default(GameObject);
    [SerializeField]
    GameObject isNew = default(GameObject);
    [SerializeField]
    UISprite rarity = default(UISprite);
    [SerializeField]
    UILabel name = default(UILabel);
    [SerializeField]
    UILabel count = default(UILabel);
    [SerializeField]
    UILabel sellPrice = default(UILabel);
    [SerializeField]
    UILabel sellCount = default(UILabel);
    [SerializeField]
    UILabel totalSellPrice = default(UILabel);

    Item SelectedItemData;
    /// <summary>
    /// Quantity to sell; the minus buttons never take it below 1, and the plus buttons stop at the
    /// item's Count.
    /// </summary>
    int SetSellCount;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        setData(UniqueComponent<gv>.Instance.CustomSelectedMaterial);
        startFadeIn();
    }

    void setData(Item item)
    {
        SelectedItemData = item;
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, item.Rarity, item.IconBackground);
        AssetBundleHelper.Instance.loadIcon(icon, item);
        isNew.SetActive(item.IsNew);
        rarity.spriteName = MenuHelper.getRaritySpriteName(item.Rarity);
        name.text = Localization.Get(item.Name);
        sellPrice.text = MenuHelper.getGilString(item.Price);
        count.text = string.Format(Localization.Get("Label_Menu_Custom_Material_Sell_CountValue"), item.Count);
        // Each entry starts at one unit, whatever was chosen before.
        SetSellCount = 1;
        updateDisplay();
    }

    /// <summary>
    /// The total is the unit price times the quantity, e.g. 120 * 5 = 600.
    /// </summary>
    void updateDisplay()
    {
        sellCount.text = SetSellCount.ToString();
        totalSellPrice.text = MenuHelper.getGilString(SelectedItemData.Price * SetSellCount);
    }

    public void onClick_TenMinus()
    {
        Logger.info("Click => Custom_Material_TenMinus");
        // From 7, ten minus gives Max(-3, 1) = 1.
        SetSellCount = Mathf.Max(SetSellCount - 10, 1);
        updateDisplay();
    }

    public void onClick_OneMinus()
    {
        Logger.info("Click => Custom_Material_OneMinus");
        SetSellCount = Mathf.Max(SetSellCount - 1, 1);
        updateDisplay();
    }

    public void onClick_OnePlus()
    {
        Logger.info("Click => Custom_Material_OnePlus");
        // Count is cast to int for Mathf.Min.
        SetSellCount = Mathf.Min(SetSellCount + 1, (int)SelectedItemData.Count);
        updateDisplay();
    }

    public void onClick_TenPlus()
    {
        Logger.info("Click => Custom_Material_TenPlus");
        // With a Count of 15 and a quantity of 8, this gives Min(18, 15) = 15.
        SetSellCount = Mathf.Min(SetSellCount + 10, (int)SelectedItemData.Count);
        updateDisplay();
    }

    public void onClick_Reset()
    {
        Logger.info("Click => Custom_Material_Reset");
        SetSellCount = 1;
        updateDisplay();
    }

    public void onClick_Max()
    {
        Logger.info("Click => Custom_Material_Max");
        // Jumps straight to the whole owned count.
        SetSellCount = (int)SelectedItemData.Count;
        updateDisplay();
    }

    public void onClick_Execute()
    {
        Logger.info("Click => Custom_Material_Sell_Execute");
        // The message reuses the total label's text so the dialog matches the screen; No is the
        // default choice.
        UniqueComponent<MessageBox>.Instance.open(
            Localization.Get("Caption_Menu_Custom_Material_Sell_Check"),
            string.Format(Localization.Get("Message_Menu_Custom_Material_Sell_Check"), totalSellPrice.text),
            MessageBox.Kind.YesNo,
            delegate(MessageBox.Selected selected) {
                if (selected == MessageBox.Selected.Yes)
                {
                    sellMaterial();
                }
            },
            MessageBox.Selected.No,
            "Label_MessageBox_Ok",
            "Confirm_Menu_Custom_Material_Sell_Yes",
            "Label_Menu_Cancel"
        );
    }

    void sellMaterial()
    {
        // The list holds one entry: the selected item with the current quantity.
        List<SellMaterialRequest.SellMaterial> sellMaterialList = new List<SellMaterialRequest.SellMaterial>();
        sellMaterialList.Add(SellMaterialRequest.SellMaterial.create(SelectedItemData, SetSellCount));
        RequestHelper.sellMaterial(this, sellMaterialList);
    }

    /// <summary>
    /// Shows the achievement bar when the user's data flags a cleared achievement. It then unwinds
    /// the menu stack to Menu_Custom_TopMaterial and selects that menu instead of going back one
    /// step.
    /// </summary>
    public void onSellMaterial(SellMaterialResponse response)
    {
        Logger.info("===call onSellMaterial===");
        // アチーブメントクリア
        if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
        {
            UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
        }

        // 戻る
        UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_TopMaterial");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMaterial");
    }

    public void onSellMaterialFailed(int errorCode)
    {
        Logger.info("===call onSellMaterialFailed===");
        // Code 183 gets its own message with no retry. Every other code uses the common handler,
        // whose Retry sends the request again with the current quantity.
        switch (errorCode)
        {
            default:
                MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        sellMaterial();
                    }
                });
                break;
            case 183:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Sell_Material_Not_Exist"), MessageBox.Kind.Ok, null);
                break;

        }
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }
}
