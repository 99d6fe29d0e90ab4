/*
 * Shows the material held in gv.CustomSelectedMaterial with its icon, type, price and count, and
 * links to the sell and way-of-taken menus. An item still flagged new is cleared and saved to the
 * local Database before display. When the item can craft equipment, that equipment is shown, and
 * the create button appears only if the last menu on the stack is the top material menu. Create
 * fetches the unlock list for weapons or bikes, shows a loading overlay until the reply, then
 * stores the matching entry in gv and opens the matching create menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_Material_Selected : MenuContents,
        GetUnlockBikeListListener.IEventListener,
        GetUnlockWeaponListListener.IEventListener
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
    UILabel type = default(UILabel);
    [SerializeField]
    UILabel sellPrice = default(UILabel);
    [SerializeField]
    UILabel count = default(UILabel);
    [SerializeField]
    UIButton sellButton = default(UIButton);
    [SerializeField]
    GameObject creatableParent = default(GameObject);
    [SerializeField]
    GameObject creatableMaterialName = default(GameObject);
    [SerializeField]
    GameObject creatableEquipmentName = default(GameObject);
    [SerializeField]
    GameObject creatableEquipmentCount = default(GameObject);
    [SerializeField]
    GameObject creatableEquipementIcon = default(GameObject);
    [SerializeField]
    GameObject creatableEquipementIconBackground = default(GameObject);
    [SerializeField]
    UISprite creatableEquipmentRarity = default(UISprite);
    [SerializeField]
    GameObject createButton = default(GameObject);

    /// <summary>
    /// Kept so onClick_Create and the unlock callbacks can read CreatableEquipment after display.
    /// </summary>
    private Item SelectedMaterialData;

    /// <summary>
    /// Sets the sell button's label colour state once, when the component wakes.
    /// </summary>
    void Awake()
    {
        UI_ButtonLabelColor.setActive(sellButton, true, true);
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // Runs before setMaterialData, so the new badge already reads false and stays hidden on
        // this first view.
        if (UniqueComponent<gv>.Instance.CustomSelectedMaterial.IsNew)
        {
            updateItem();
        }

        setMaterialData(UniqueComponent<gv>.Instance.CustomSelectedMaterial);
        startFadeIn();
    }

    /// <summary>
    /// Clears the flag in memory, then writes the item's serialized row into its own table with
    /// replace; the null callback means the write is not awaited.
    /// </summary>
    private void updateItem()
    {
        UniqueComponent<gv>.Instance.CustomSelectedMaterial.IsNew = false;
        Database.Instance.replace(
          UniqueComponent<gv>.Instance.CustomSelectedMaterial.TableName,
          UniqueComponent<gv>.Instance.CustomSelectedMaterial.serialize().ToArray()
          , null);
    }

    void setMaterialData(Item material)
    {
        Logger.info("@@@Material@@@ Id=" + material.Id + ", ItemId=" + material.ItemId);
        SelectedMaterialData = material;

        iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, material.Rarity, material.IconBackground);
        AssetBundleHelper.Instance.loadIcon(icon, material);
        isNew.SetActive(material.IsNew);
        rarity.spriteName = MenuHelper.getRaritySpriteName(material.Rarity);
        name.text = Localization.Get(material.Name);
        type.text = MenuHelper.getEnumString(material.UseType);
        sellPrice.text = MenuHelper.getGilString(material.Price);
        count.text = string.Format(Localization.Get("Label_Menu_Custom_Material_Selected_CountValue"), material.Count);

        // A count of zero or less disables selling; any positive count enables it.
        if (material.Count <= 0)
        {
            sellButton.isEnabled = false;
        }
        else
        {
            sellButton.isEnabled = true;
        }

        setCreatableInfo(material.CreatableEquipment);
    }

    void setCreatableInfo(Item.CreatableEquipmentInfo creatable)
    {
        // Hidden when the info is null or its Name id is 0.
        if (creatable != null && creatable.Name != 0)
        {
            creatableParent.SetActive(true);
            NGUIUtils.setText(
              creatableMaterialName,
              string.Format(Localization.Get("Menu_Mission_CreatableMaterial"), Localization.Get(creatable.MaterialName.ToString()))
            );
            NGUIUtils.setSprite(
                creatableEquipementIconBackground,
                MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, creatable.Rarity)
                );
            creatableEquipmentRarity.spriteName = MenuHelper.getRaritySpriteName(creatable.Rarity);
            NGUIUtils.setText(creatableEquipmentCount, creatable.PossessionCount.ToString());
            NGUIUtils.setText(creatableEquipmentName, Localization.Get(creatable.Name.ToString()));
            AssetBundleHelper.Instance.loadIcon(creatableEquipementIcon, creatable);

            // Takes the last entry of MenuStack, or an empty string when the stack is null or
            // empty.
            string menu = UniqueComponent<MenuController>.Instance.MenuStack != null && UniqueComponent<MenuController>.Instance.MenuStack.Count > 0 ? UniqueComponent<MenuController>.Instance.MenuStack[UniqueComponent<MenuController>.Instance.MenuStack.Count - 1] : string.Empty;
            createButton.SetActive(menu == "Menu_Custom_TopMaterial");
        }
        else
        {
            creatableParent.SetActive(false);
        }
    }

    public void onClick_WayOfTaken()
    {
        Logger.info("Click => Custom_Material_WayOfTaken");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_WayOfTaken", isStack: true);
    }

    public void onClick_Sell()
    {
        Logger.info("Click => Custom_Material_Sell");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Sell", isStack: true);
    }

    /// <summary>
    /// The loading overlay shown here is hidden in both the success and failure callbacks.
    /// </summary>
    public void onClick_Create()
    {
        Logger.info("Click => Custom_Material_Create");
        UniqueComponent<NowLoading>.Instance.show();
        // Any item type other than Weapon is treated as a bike.
        if (SelectedMaterialData.CreatableEquipment.ItemType == GameEnum.Item.Weapon)
        {
            RequestHelper.getUnlockWeaponList(this);
        }
        else
        {
            RequestHelper.getUnlockBikeList(this);
        }
    }

    public void onGetUnlockWeaponList(List<UnlockWeapon> result)
    {
        UniqueComponent<NowLoading>.Instance.hide();
        // Each entry whose WeaponId equals UnlockId is stored and opens the create menu; when none
        // match, the loading overlay is hidden and nothing opens.
        foreach (UnlockWeapon unlockWeapon in result)
        {
            if (unlockWeapon.WeaponId == SelectedMaterialData.CreatableEquipment.UnlockId)
            {
                UniqueComponent<gv>.Instance.UnlockSelectWeapon = unlockWeapon;
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Create", isStack: true);
            }
        }
    }

    /// <summary>
    /// Uses the fixed code 218 with only a Title choice, so there is no retry.
    /// </summary>
    public void onGetUnlockWeaponListFailed()
    {
        Logger.error("===onGetUnlockWeaponListFailed===");
        UniqueComponent<NowLoading>.Instance.hide();
        MenuHelper.processCommonError(218, delegate (CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }
    public void onGetUnlockBikeList(List<UnlockBike> result)
    {
        Logger.info("===call onGetUnlockBikeList===");
        UniqueComponent<NowLoading>.Instance.hide();
        foreach (UnlockBike b in result)
        {
            if (b.BikeId == SelectedMaterialData.CreatableEquipment.UnlockId)
            {
                UniqueComponent<gv>.Instance.UnlockSelectBike = b;
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Create", isStack: true);
            }
        }
    }

    public void onGetUnlockBikeListFailed()
    {
        Logger.error("===onGetUnlockBikeListFailed===");
        UniqueComponent<NowLoading>.Instance.hide();
        MenuHelper.processCommonError(218, delegate (CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    /// <summary>
    /// Back leaves this menu through the menu controller.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }
}
