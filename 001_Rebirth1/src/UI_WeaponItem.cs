/*
 * Shows one weapon in a scrolling list, either as a light placeholder or as a full card with icon,
 * level, badges and one chosen stat. Lists call create with isDummy true. Each placeholder waits
 * in Update until its world y is inside the visible band, then builds a real item at the same
 * local position, tells Target through OnCreateMessage and destroys itself. A real item fills its
 * widgets in setWeaponData, and setDispType changes the shown stat when the list's sort changes.
 * Clicks send either the UnlockWeapon or the Weapon to Target through OnClickMessage.
 */
using UnityEngine;
using Rebirth1.Model;
using System.Collections.Generic;
using Rebirth1.Network;
//================================================================
//武器表示
//================================================================
public class UI_WeaponItem : ListItemBase, UnlockWeaponGrid.IUnlockWeapon, WeaponGrid.IWeapon {
    /// <summary>
    /// Order matters: setDispType turns the ten entries from NoneAttackPower (2) to HolyAttackPower
    /// (11) into GameEnum.Element by subtracting 2.
    /// </summary>
    public enum DispType {
        TotalAttackPower = 0,
        PhysicalAttackPower,
        NoneAttackPower,
        FireAttackPower,
        ThunderAttackPower,
        FreezeAttackPower,
        WaterAttackPower,
        AirAttackPower,
        EarthAttackPower,
        GravityAttackPower,
        PoisonAttackPower,
        HolyAttackPower,
        MateriaSlot,
        AttackSpeed,
        AttackCount,
    }
    //表示判定（上辺）
    private const float ENABLE_TOP =  1.125f;
    //表示判定（下辺）
    private const float ENABLE_BOTTOM = -1.125f;

    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private UISprite iconBg;

    [SerializeField]
    private GameObject newObject;
    [SerializeField]
    private GameObject equipObject;
    [SerializeField]
    private GameObject favoriteObject;
    [SerializeField]
    private GameObject isAntiEnemy;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject parameter;
    [SerializeField]
    private UILabel parameterLabel;
    [SerializeField]
    private UILabel parameterValue;
    [SerializeField]
    private UISprite element;
    [SerializeField]
    private UISprite elementText;
    [SerializeField]
    private GameObject materiaSlot;
    [SerializeField]
    private GameObject[] materiaIcon;
    [SerializeField]
    private GameObject[] materiaSlotBack;
    [SerializeField]
    private GameObject[] materiaSlotLock;
    [SerializeField]
    private GameObject[] materiaSlotJoint;
    [SerializeField]
    private GameObject overLimitObject;
    [SerializeField]
    private UILabel overLimitLabel;
    [SerializeField]
    private GameObject makoCompositionObject;
    [SerializeField]
    private UILabel makoCompositionLabel;
    [SerializeField]
    private GameObject touchFilter;

    private GameObject Target;
    private GameObject Parent { get; set; }
    /// <summary>
    /// Only the unlock overload of create sets this. When it is non-null, it decides how Update
    /// rebuilds the item and what a click sends.
    /// </summary>
    public UnlockWeapon UnlockWeaponData { get; private set; }
    /// <summary>
    /// Set for both kinds of item; for unlock items it is the Weapon built from the UnlockWeapon.
    /// </summary>
    public Weapon WeaponData { get; private set; }
    private string OnCreateMessage { get; set; }
    private string OnClickMessage { get; set; }
    /// <summary>
    /// True for a full item and false for a placeholder; it gates Update, setWeaponData and the
    /// widget part of setDispType.
    /// </summary>
    public bool IsCreated { get; set; }
    private bool UpdateDelay { get; set; }
    /// <summary>
    /// Kept on placeholders as well, so the real item built from one shows the same stat.
    /// </summary>
    private DispType ParameterDispType { get; set; }

    public static UI_WeaponItem create(GameObject parent, GameObject target, Weapon weapon, string onCreateMessage = null, string onClickMessage = null, DispType dispType = DispType.TotalAttackPower, bool isDummy = true, UI_WeaponItem item = null) {
        GameObject obj = null;
        UI_WeaponItem com = null;
        // A full item gets ParameterDispType before setWeaponData, because setWeaponData ends by
        // calling setDispType with it.
        if (!isDummy)
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_WeaponItem", "UI_WeaponItem_" + weapon.Id, parent);
            com = obj.GetComponent<UI_WeaponItem>();
            com.IsCreated = true;
            com.ParameterDispType = dispType;
            com.setWeaponData(weapon);
        }
        else 
        {
            // A placeholder is the dummy prefab sized to parent, with a bare UI_WeaponItem added
            // whose widget fields are unset, so only the shared fields below are filled.
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", "UI_WeaponItem_" + weapon.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            com = obj.AddComponent<UI_WeaponItem>();
            com.IsCreated = false;
        }
        // Both kinds keep these fields; Update needs them to rebuild the item, and
        // onClick_WeaponItem needs them to report clicks.
        com.Parent = parent;
        com.Target = target;
        com.WeaponData = weapon;
        com.OnCreateMessage = onCreateMessage;
        com.OnClickMessage = onClickMessage;
        com.UpdateDelay = false;
        com.ParameterDispType = dispType;
        // item is the placeholder being replaced, and its IsTutorialFilter carries over to the new
        // item.
        if (item != null)
        {
            com.IsTutorialFilter = item.IsTutorialFilter;
        }

        return com;
    }

    public static UI_WeaponItem create(GameObject parent, GameObject target, UnlockWeapon unlockWeapon, string onCreateMessage = null, string onClickMessage = null, DispType dispType = DispType.TotalAttackPower, bool isDummy = true) {

        // The UnlockWeapon is turned into a Weapon for display, and the original is stored after
        // the build.
        var com = create (parent, target, Weapon.createWeapon (unlockWeapon), onCreateMessage, onClickMessage, dispType, isDummy);
        com.UnlockWeaponData = unlockWeapon;
        return com;
    }

    private void Update()
    {
        // Full items do nothing per frame.
        if (IsCreated)
        {
            return;
        }

        // The first Update after creation only sets the flag, so position is read no earlier than
        // the next frame.
        if (!UpdateDelay)
        {
            UpdateDelay = true;
            return;
        }
        // The item is promoted only while its world y is strictly between -1.125 and 1.125; y 0.5
        // builds it, while y 1.2 or exactly 1.125 keeps waiting.
        if (base.gameObject.transform.position.y >= ENABLE_TOP)
        {
            return;
        }
        if (base.gameObject.transform.position.y <= ENABLE_BOTTOM)
        {
            return;
        }

        var click = this;
        // Unlock data takes priority; the Weapon path also passes this, so the new item copies
        // IsTutorialFilter.
        if (UnlockWeaponData != null)
        {
            click = UI_WeaponItem.create(Parent, Target, UnlockWeaponData, OnCreateMessage, OnClickMessage, ParameterDispType, false);
        }
        else
        {
            click = UI_WeaponItem.create(Parent, Target, WeaponData, OnCreateMessage, OnClickMessage, ParameterDispType, false, this);
        }

        // The new item takes the placeholder's local position under the same Parent, so it fills
        // the same slot.
        click.transform.localPosition = base.gameObject.transform.localPosition;

        if (Target != null && !string.IsNullOrEmpty(OnCreateMessage))
        {
            // Target receives the new UI_WeaponItem, not the placeholder.
            Target.SendMessage(OnCreateMessage, click);
        }

        // The placeholder removes itself with zero delay once it has handed over.
        DelayedDestroy.destroy(base.gameObject, 0.0f);
    }

    public void setWeaponData(Weapon weapon) {
        if (!IsCreated)
        {
            // Placeholders return at once because their widget references are unset.
            return;
        }
        Logger.info("Weapon Asset: " + weapon.AssetName);
        WeaponData = weapon;
        AssetBundleHelper.Instance.loadIcon(icon, WeaponData);
        iconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Weapon, WeaponData.Rarity);
        name.text = Localization.Get(weapon.Name);
        // Level shows current over cap, with over-limit levels added to the cap: Level 30,
        // LimitLevel 40 and OverLimitLevel 5 give "30/45".
        level.text = string.Format("{0}/{1}", WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);

        setDispType (ParameterDispType);

		// The equip mark shows for the equipped weapon and for any preset weapon; setPresetEquip
		// gets true only for a preset weapon that is not the equipped one.
		equipObject.SetActive(weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(weapon.Id));
		MenuHelper.setPresetEquip(equipObject, weapon.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId && UniqueComponent<gv>.Instance.My.isPresetWeapon(weapon.Id));

		newObject.SetActive(WeaponData.IsNew);
		favoriteObject.SetActive(WeaponData.Protected);
		// The anti-enemy badge is judged against the current server time.
		isAntiEnemy.SetActive(WeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));

        rarity.spriteName = MenuHelper.getRaritySpriteName(WeaponData.Rarity);

        // Both counter labels are written even while a zero count hides their badge.
        overLimitObject.SetActive(WeaponData.CompositionCount > 0);
        overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), WeaponData.CompositionCount);
        makoCompositionObject.SetActive(WeaponData.MakoCompositionFrameCount > 0);
        makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), WeaponData.MakoCompositionFrameCount);
    }

    /// <summary>
    /// Maps a list sort order to the stat shown. Both materia-slot sorts show the slot layout, and
    /// sorts without their own stat, such as Rarity, fall back to total attack power. The DispType
    /// overload then applies the result.
    /// </summary>
    public void setDispType(GridBase.SortType sortType) {
        switch (sortType) {
        case GridBase.SortType.TotalAttackPower:
            ParameterDispType = DispType.TotalAttackPower;
            break;
        case GridBase.SortType.AttackElementPhysical:
            ParameterDispType = DispType.PhysicalAttackPower;
            break;
        case GridBase.SortType.AttackElementNone:
            ParameterDispType = DispType.NoneAttackPower;
            break;
        case GridBase.SortType.AttackElementFire:
            ParameterDispType = DispType.FireAttackPower;
            break;
        case GridBase.SortType.AttackElementThunder:
            ParameterDispType = DispType.ThunderAttackPower;
            break;
        case GridBase.SortType.AttackElementFreeze:
            ParameterDispType = DispType.FreezeAttackPower;
            break;
        case GridBase.SortType.AttackElementWater:
            ParameterDispType = DispType.WaterAttackPower;
            break;
        case GridBase.SortType.AttackElementAir:
            ParameterDispType = DispType.AirAttackPower;
            break;
        case GridBase.SortType.AttackElementEarth:
            ParameterDispType = DispType.EarthAttackPower;
            break;
        case GridBase.SortType.AttackElementGravity:
            ParameterDispType = DispType.GravityAttackPower;
            break;
        case GridBase.SortType.AttackElementPoison:
            ParameterDispType = DispType.PoisonAttackPower;
            break;
        case GridBase.SortType.AttackElementHoly:
            ParameterDispType = DispType.HolyAttackPower;
            break;
        case GridBase.SortType.NowMateriaSlot:
        case GridBase.SortType.MaxMateriaSlot: 
            ParameterDispType = DispType.MateriaSlot;
            break;
        case GridBase.SortType.AttackingSpeed:
            ParameterDispType = DispType.AttackSpeed;
            break;
        case GridBase.SortType.AttackingCount:
            ParameterDispType = DispType.AttackCount;
            break;
        default:
            ParameterDispType = DispType.TotalAttackPower;
            break;
        }
        setDispType (ParameterDispType);
    }

    public void setDispType(DispType dispType) {
        // The type is stored before the IsCreated check, so a placeholder passes it to the real
        // item it later builds.
        ParameterDispType = dispType;
        if (!IsCreated)
        {
            return;
        }
        // Each case sets which of three parts are visible: the labelled value, the element icon
        // with its text, and the materia slots.
        switch (ParameterDispType) {
        case DispType.TotalAttackPower:
            parameter.SetActive(true);
            element.gameObject.SetActive(false);
            materiaSlot.SetActive(false);
            parameterLabel.text = Localization.Get("Label_Menu_Common_Weapon_TotalAttackPower");
            parameterValue.text = WeaponData.getTotalAttackPower().ToString();
            break;
        case DispType.PhysicalAttackPower:
            parameter.SetActive(true);
            element.gameObject.SetActive(true);
            materiaSlot.SetActive(false);
            element.spriteName = "icon_mt10a";
            elementText.spriteName = "ic_ele0010";
            parameterLabel.text = Localization.Get("Label_Menu_Common_Weapon_AttackPower");
            parameterValue.text = WeaponData.AttackPower.ToString();
            break;
        case DispType.NoneAttackPower:
        case DispType.FireAttackPower:
        case DispType.ThunderAttackPower:
        case DispType.FreezeAttackPower:
        case DispType.WaterAttackPower:
        case DispType.AirAttackPower:
        case DispType.EarthAttackPower:
        case DispType.GravityAttackPower:
        case DispType.PoisonAttackPower:
        case DispType.HolyAttackPower:
            // Element cases share one path. FireAttackPower is 3, so elementType is Element 1 and
            // the value comes from AttackElement[1]; NoneAttackPower (2) reads AttackElement[0].
            GameEnum.Element elementType = (GameEnum.Element)(ParameterDispType - 2);
            parameter.SetActive(true);
            element.gameObject.SetActive(true);
            materiaSlot.SetActive(false);
            element.spriteName = MenuHelper.getElementTypeSpriteName(elementType);
            elementText.spriteName = MenuHelper.getElementTypeTextSpriteName(elementType);
            parameterLabel.text = Localization.Get("Label_Menu_Common_Weapon_AttackPower");
            parameterValue.text = WeaponData.AttackElement[0+(int)elementType].ToString();
            break;
        case DispType.MateriaSlot:
            parameter.SetActive(false);
            element.gameObject.SetActive(false);
            materiaSlot.SetActive(true);
            setMateriaSlot();
            break;
        case DispType.AttackSpeed:
            parameter.SetActive(true);
            element.gameObject.SetActive(false);
            materiaSlot.SetActive(false);
            parameterLabel.text = Localization.Get("Label_Menu_Common_Weapon_AttackSpeed");
            parameterValue.text = WeaponData.AttackingSpeed.ToString();
            break;
        case DispType.AttackCount:
            parameter.SetActive(true);
            element.gameObject.SetActive(false);
            materiaSlot.SetActive(false);
            parameterLabel.text = Localization.Get("Label_Menu_Common_Weapon_AttackCount");
            parameterValue.text = WeaponData.AttackingCount.ToString();
            break;
        // Values outside the enum leave the widgets as they were.
        default:
            break;
        }
    }

    private void setMateriaSlot() {
        // The four names are read by the materiaIcon index, so materiaIcon must not hold more than
        // four entries.
        List<string> assetBundleNames = new List<string>();
        assetBundleNames.Add(WeaponData.MateriaAssetBundleName1);
        assetBundleNames.Add(WeaponData.MateriaAssetBundleName2);
        assetBundleNames.Add(WeaponData.MateriaAssetBundleName3);
        assetBundleNames.Add(WeaponData.MateriaAssetBundleName4);

        for (int i = 0; i < materiaIcon.Length; ++i) {
            // An icon appears only when the slot index is below UnlockMateriaSlotNum and that slot
            // has a name. With UnlockMateriaSlotNum 2 and names in slots 0 and 2, only slot 0
            // shows an icon.
            if (WeaponData.UnlockMateriaSlotNum > i && string.IsNullOrEmpty(assetBundleNames[i]) == false) {
                materiaIcon[i].SetActive(true);
                AssetBundleHelper.Instance.loadIcon(materiaIcon[i], getCorrectMateria(assetBundleNames[i]));
            }
            else {
                materiaIcon[i].SetActive(false);
            }
        }

        // MateriaSlot背景,金具表示
        materiaSlotBack[0].SetActive(!WeaponData.isClosedMateria1());
        materiaSlotBack[1].SetActive(!WeaponData.isClosedMateria2());
        materiaSlotBack[2].SetActive(!WeaponData.isClosedMateria3());
        materiaSlotBack[3].SetActive(!WeaponData.isClosedMateria4());
        // A lock shows on a slot that is neither released nor closed, so a closed slot hides both
        // its back and its lock.
        materiaSlotLock[0].SetActive(!WeaponData.isReleaseMateria1() && !WeaponData.isClosedMateria1());
        materiaSlotLock[1].SetActive(!WeaponData.isReleaseMateria2() && !WeaponData.isClosedMateria2());
        materiaSlotLock[2].SetActive(!WeaponData.isReleaseMateria3() && !WeaponData.isClosedMateria3());
        materiaSlotLock[3].SetActive(!WeaponData.isReleaseMateria4() && !WeaponData.isClosedMateria4());
        // Three joint flags drive the three joint objects.
        materiaSlotJoint[0].SetActive(WeaponData.IsJoin1);
        materiaSlotJoint[1].SetActive(WeaponData.IsJoin2);
        materiaSlotJoint[2].SetActive(WeaponData.IsJoin3);
    }

    /// <summary>
    /// Wraps a bare name in a Materia that holds only AssetBundleName, which is all loadIcon is
    /// given here.
    /// </summary>
    private Rebirth1.Model.Materia getCorrectMateria(string materiaName) {
        return new Rebirth1.Model.Materia() { 
            AssetBundleName = materiaName,
        };
    }

    public void onClick_WeaponItem() {
        Logger.info("====onClick_WeaponItem====");
        // Nothing is sent without a Target and a click message.
        if (Target != null && !string.IsNullOrEmpty(OnClickMessage))
        {
            // Receivers get the UnlockWeapon for unlock items and the Weapon otherwise, so the
            // handler's parameter type must match the list it serves.
            if (UnlockWeaponData != null)
            {
                Target.SendMessage(OnClickMessage, this.UnlockWeaponData);
            }
            else
            {
                Target.SendMessage(OnClickMessage, this.WeaponData);
            }
        }
    }

    public void setDisplayTouchFilter(bool isDisplay)
    {
        // Only toggles the overlay object; the button is left as it is.
        touchFilter.SetActive(isDisplay);
    }
}
