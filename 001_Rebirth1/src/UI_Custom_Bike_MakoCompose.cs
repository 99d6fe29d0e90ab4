/*
 * Shows one bike's mako composition status and how many mako stones, crumbs and materia are
 * available for composing. onEnter takes the selected bike from the shared gv state and requests
 * the stone list. The stone callback, on success or failure, requests the crumb list. The crumb
 * callback, on success or failure, calls setData, which fills every label and button and then
 * fades the screen in. The three compose buttons check the bike's frame and endurance limits
 * before opening a selection menu, and the stone and crumb paths share one menu, told apart by a
 * flag in gv.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// Implements both list listeners so RequestHelper can deliver the stone and crumb results back to
/// this instance.
/// </summary>
public class UI_Custom_Bike_MakoCompose :
    MenuContents,
    GetMakoStoneListListener.IEventListener,
    GetMakoStoneCrumbListListener.IEventListener
{
    [SerializeField]
    private UILabel name = null;
    [SerializeField]
    private GameObject icon = null;
    [SerializeField]
    private GameObject iconBackground = null;
    [SerializeField]
    private UISprite rarity = null;
    [SerializeField]
    private GameObject isEquip = null;
    [SerializeField]
    private GameObject isProtect = null;
    [SerializeField]
    private GameObject isNew = null;
    [SerializeField]
    private GameObject isAntiEnemy = null;
    [SerializeField]
    private UILabel level = null;
    [SerializeField]
    private UILabel makoEndurance = null;
    [SerializeField]
    private UILabel makoFrame = null;
    [SerializeField]
    private UILabel totalDefence = null;
    [SerializeField]
    private UILabel[] effectValue = null;
    [SerializeField]
    private UISprite[] makoCompatibilitySprite = null;
    [SerializeField]
    private UILabel[] makoCompatibility = null;
    [SerializeField]
    private UILabel physicalValue = null;
    [SerializeField]
    private UILabel physicalCompotibility = null;
    [SerializeField]
    private GameObject overLimitObject = null;
    [SerializeField]
    private UILabel overLimitLabel = null;
    [SerializeField]
    private GameObject makoCompositionObject = null;
    [SerializeField]
    private UILabel makoCompositionLabel = null;
    [SerializeField]
    private UIButton decompose = null;
    [SerializeField]
    private UIButton stoneCompose = null;
    [SerializeField]
    private UIButton crumbCompose = null;
    [SerializeField]
    private UIButton materiaCompose = null;
    [SerializeField]
    private UILabel stoneComposeCount = null;
    [SerializeField]
    private UILabel crumbComposeCount = null;
    [SerializeField]
    private UILabel materiaComposeCount = null;

    // Reference.
    private Bike BikeData
    {
        get;
        set;
    }
    /// <summary>
    /// Sum of Count over every item in the stone list, or zero when that request failed; it enables
    /// the stone button and fills its count label.
    /// </summary>
    private long MakoStoneCount
    {
        get;
        set;
    }
    /// <summary>
    /// Number of whole crumb compositions available rather than the raw crumb total, built in
    /// onGetMakoStoneCrumbList.
    /// </summary>
    private long MakoStoneCrumbCount
    {
        get;
        set;
    }

    private void Awake()
    {
        // Sets the label colour state of all four buttons once; setData later turns each button on
        // or off through isEnabled.
        UI_ButtonLabelColor.setActive(this.decompose, true, true);
        UI_ButtonLabelColor.setActive(this.stoneCompose, true, true);
        UI_ButtonLabelColor.setActive(this.crumbCompose, true, true);
        UI_ButtonLabelColor.setActive(this.materiaCompose, true, true);
    }

    // Event systems.
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // Sends the shared back button to this screen's onClick_Back while it is shown.
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

        this.BikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
        // Clears the weapon and support item held in gv, so only the bike stays selected for the
        // composition menus opened from here.
        UniqueComponent<gv>.Instance.CustomSelectedWeapon = null;
        UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = null;

        // Get mako stone list.
        RequestHelper.getMakoStoneList(this);
    }
    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }

    /// <summary>
    /// Resets the total before summing so a repeated visit does not add to the old count. setData
    /// is not called yet; the screen waits for the crumb response.
    /// </summary>
    public void onGetMakoStoneList(List<Item> list)
    {
        Logger.info("===onGetMakoStoneList===");
        this.MakoStoneCount = 0;
        foreach (Item item in list)
        {
            this.MakoStoneCount += item.Count;
        }
        RequestHelper.getMakoStoneCrumbList(this);
    }
    /// <summary>
    /// A failed stone request counts as zero stones, and the crumb request still runs so the screen
    /// opens.
    /// </summary>
    public void onGetMakoStoneListFailed()
    {
        Logger.info("===onGetMakoStoneListFailed===");
        this.MakoStoneCount = 0;
        RequestHelper.getMakoStoneCrumbList(this);
    }

    public void onGetMakoStoneCrumbList(List<Item> list)
    {
        Logger.info("===onGetMakoStoneCrumbList===");
        this.MakoStoneCrumbCount = 0;
        foreach (Item item in list)
        {
            // Each item adds its Count divided by its NeedCount, dropping any remainder: 7 crumbs
            // with NeedCount 3 add 2.
            this.MakoStoneCrumbCount += item.Count / item.NeedCount;
        }
        this.setData();
    }
    /// <summary>
    /// A failed crumb request counts as zero, which disables the crumb button; setData still runs.
    /// </summary>
    public void onGetMakoStoneCrumbListFailed()
    {
        Logger.info("===onGetMakoStoneCrumbListFailed===");
        this.MakoStoneCrumbCount = 0;
        this.setData();
    }

    /// <summary>
    /// Needs BikeData from onEnter and both counts from the list callbacks. It reads from the bike
    /// and the shared player data in gv, and the fade-in runs only after every field is written.
    /// </summary>
    private void setData()
    {
        this.name.text = Localization.Get(this.BikeData.Name);

        AssetBundleHelper.Instance.loadIcon(this.icon, this.BikeData);
        NGUIUtils.setSprite(this.iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, this.BikeData.Rarity));
        this.rarity.spriteName = MenuHelper.getRaritySpriteName(this.BikeData.Rarity);

        // The equip badge shows for the bike that is equipped or is in a preset.
        this.isEquip.SetActive(this.BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || UniqueComponent<gv>.Instance.My.isPresetBike(this.BikeData.Id));
        // The preset style applies only to a preset bike that is not the equipped one.
        MenuHelper.setPresetEquip(this.isEquip, this.BikeData.Id != UniqueComponent<gv>.Instance.My.EquipBikeId && UniqueComponent<gv>.Instance.My.isPresetBike(this.BikeData.Id));
        this.isProtect.SetActive(this.BikeData.Protected);
        this.isNew.SetActive(this.BikeData.IsNew);
        this.isAntiEnemy.SetActive(this.BikeData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));

        // Level is shown against the raised cap: level 40 with LimitLevel 50 and OverLimitLevel 10
        // fills in 40 and 60.
        this.level.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), this.BikeData.Level, (this.BikeData.LimitLevel + this.BikeData.OverLimitLevel));
        // Remaining endurance is the composition limit minus compositions done: limit 5 with 2
        // done shows 3.
        this.makoEndurance.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoEnduranceValue"), (this.BikeData.MakoCompositionLimitCount - this.BikeData.MakoCompositionCount));
        this.makoFrame.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoFrameValue"), this.BikeData.MakoCompositionFrameCount, this.BikeData.MakoCompositionLimitFrameCount);
        this.totalDefence.text = this.BikeData.getTotalDefence().ToString();
        // The bike's DefenceElement length bounds the loop, so effectValue needs at least that
        // many labels. A zero value shows the localized zero text without an outline.
        for (int i = 0; i < this.BikeData.DefenceElement.Length; i++)
        {
            long element = this.BikeData.DefenceElement[i];
            if (element == 0)
            {
                this.effectValue[i].text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
                this.effectValue[i].effectStyle = UILabel.Effect.None;
            }
            else
            {
                this.effectValue[i].text = element.ToString();
                this.effectValue[i].effectStyle = UILabel.Effect.Outline;
            }
        }
        if (this.BikeData.Defence == 0)
        {
            this.physicalValue.text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
            this.physicalValue.effectStyle = UILabel.Effect.None;
        }
        else
        {
            this.physicalValue.text = this.BikeData.Defence.ToString();
            this.physicalValue.effectStyle = UILabel.Effect.Outline;
        }
        // A compatibility of zero shows only the text label, and a positive one shows only the
        // sprite. A negative value leaves both hidden, though text and sprite name are still
        // assigned.
        for (int i = 0; i < this.BikeData.MakoElementCompatibility.Length; i++)
        {
            this.makoCompatibility[i].gameObject.SetActive(this.BikeData.MakoElementCompatibility[i] == 0);
            this.makoCompatibility[i].text = MenuHelper.getMakoCompatibilityString(this.BikeData.MakoElementCompatibility[i]);
            this.makoCompatibilitySprite[i].gameObject.SetActive(this.BikeData.MakoElementCompatibility[i] > 0);
            this.makoCompatibilitySprite[i].spriteName = MenuHelper.getMakoCompatibilitySpriteName(this.BikeData.MakoElementCompatibility[i]);
        }
        this.physicalCompotibility.text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
        // The over-limit panel shows only when CompositionCount is positive; its label is written
        // either way.
        this.overLimitObject.SetActive(this.BikeData.CompositionCount > 0);
        this.overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), this.BikeData.CompositionCount);
        this.makoCompositionObject.SetActive(this.BikeData.MakoCompositionFrameCount > 0);
        this.makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), this.BikeData.MakoCompositionFrameCount);

        // Decompose needs at least one used frame. The compose buttons only check that a resource
        // is available; frame and endurance limits are checked on click.
        this.decompose.isEnabled = this.BikeData.MakoCompositionFrameCount > 0;
        this.stoneCompose.isEnabled = this.MakoStoneCount > 0;
        this.crumbCompose.isEnabled = this.MakoStoneCrumbCount > 0;
        this.materiaCompose.isEnabled = UniqueComponent<gv>.Instance.My.MateriaCount > 0;
        this.stoneComposeCount.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_StomeValue"), this.MakoStoneCount);
        this.crumbComposeCount.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_CrumbValue"), this.MakoStoneCrumbCount);
        // The materia label gets both MateriaCount and LimitedMateriaCount.
        this.materiaComposeCount.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MateriaValue"), UniqueComponent<gv>.Instance.My.MateriaCount, UniqueComponent<gv>.Instance.My.LimitedMateriaCount);

        this.startFadeIn();
    }

    // Button events.
    public void onClick_StoneCompose()
    {
        Logger.info("Click => onClick_StoneCompose");
        // Free frames are the frame limit minus frames used; with limit 3 and 3 used it is 0, so
        // the error shows. The frame check runs first, so only the first failing limit is
        // reported.
        if (this.BikeData.MakoCompositionLimitFrameCount - this.BikeData.MakoCompositionFrameCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Frame_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        // Remaining endurance is checked second, the same way as the value shown in the endurance
        // label.
        if (this.BikeData.MakoCompositionLimitCount - this.BikeData.MakoCompositionCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        // true tells the shared selection menu to list whole stones; onClick_CrumbCompose opens
        // the same menu with false.
        UniqueComponent<gv>.Instance.IsMakoComposeMakoStone = true;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_MakoCompose_SelectMakoStone", true);
    }
    public void onClick_CrumbCompose()
    {
        Logger.info("Click => onClick_CrumbCompose");
        
        if (this.BikeData.MakoCompositionLimitFrameCount - this.BikeData.MakoCompositionFrameCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Frame_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        if (this.BikeData.MakoCompositionLimitCount - this.BikeData.MakoCompositionCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        // Same limit checks as the stone path; only the flag differs.
        UniqueComponent<gv>.Instance.IsMakoComposeMakoStone = false;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_MakoCompose_SelectMakoStone", true);
    }
    public void onClick_MateriaCompose()
    {
        Logger.info("Click => onClick_MateriaCompose");

        // Materia uses the same two limit checks but opens its own menu and sets no flag.
        if (this.BikeData.MakoCompositionLimitFrameCount - this.BikeData.MakoCompositionFrameCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Frame_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        if (this.BikeData.MakoCompositionLimitCount - this.BikeData.MakoCompositionCount <= 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Count_Limited"), MessageBox.Kind.Ok);
            return;
        }
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_MakoCompose_SelectMateria", true);
    }
    public void onClick_Decompose()
    {
        Logger.info("Click => onClick_Decompose");
        // No limit check here; the button is enabled only when MakoCompositionFrameCount is
        // positive.
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_MakoDecompose", true);
    }
    public void onClick_Back()
    {
        UniqueComponent<MenuController>.Instance.back();
    }
}
