/*
 * Provides three small list items: a reward entry with a count for a mission clear, and bike and
 * weapon entries shown as materials for raising a limit. Each item is built by a static create
 * that makes the prefab under the given parent and fills it right away, so these items never use
 * placeholders. The material items mark equipped, protected and new states, switch on a filter
 * under set conditions, and send their bike or weapon to a target object when clicked.
 */
using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// A single reward icon with an optional count panel, filled when create builds it.
/// </summary>
public class UI_MissionClearInfoItem : MyMonoBehaviour
{
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private GameObject countPanel;
    [SerializeField]
    private UILabel countValue;

    /// <summary>
    /// setCount reads IsAchieved from this, so it must be set first; create sets it.
    /// </summary>
    public Reward RewardData { get; set; }

    // 生成メソッド
    public static GameObject create(GameObject parent, Reward reward)
    {
        var obj = PrefabFactory.create("Prefabs/UI/UI_MissionClearInfoItem", "ClearInfo", parent);
        var item = obj.GetComponent<UI_MissionClearInfoItem>();
        item.RewardData = reward;
        // アイコンのロードも一緒にやる
        AssetBundleHelper.Instance.loadIcon(item.icon, reward);

        // An unachieved reward shows the panel with the localized not-achieved text; an achieved
        // one leaves the panel as the prefab has it.
        if (!reward.IsAchieved)
        {
            item.countPanel.SetActive(true);
            item.countValue.text = Localization.Get("Label_Menu_Mission_ClearInfo_Count_NotAchieved");
        }
        item.iconBg.spriteName = MenuHelper.getIconBgSpriteName(reward.Rarity);
        return obj;
    }

    public void setCount(long count)
    {
        // The count is shown if the reward is achieved or the count is positive: achieved with 0
        // shows "0", unachieved with 3 replaces the not-achieved text with "3", and unachieved
        // with 0 keeps that text.
        if (RewardData.IsAchieved || count > 0)
        {
            countPanel.SetActive(true);
            countValue.text = count.ToString();
        }
    }
}

/// <summary>
/// A bike offered as material for raising a limit, filled at once by create.
/// </summary>
public class UI_OverLimitBikeMaterialItem : MyMonoBehaviour, BikeGrid.IBike
{
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject isEquip;
    [SerializeField]
    private GameObject isProtect;
    [SerializeField]
    private GameObject isNew;
    [SerializeField]
    private GameObject[] rarity;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject filter;

    /// <summary>
    /// Receives onClick_BikeMaterialItem with this row's bike.
    /// </summary>
    GameObject Target;      // 返す先(誰か)

    public Bike BikeData { get; private set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject create(GameObject parent, GameObject target, Bike bike)
    {
        // The object name argument is null here, unlike the other items.
        var obj = PrefabFactory.create("Prefabs/UI/UI_OverLimitBikeMaterialItem", null, parent);
        var item = obj.GetComponent<UI_OverLimitBikeMaterialItem>();
        item.BikeData = bike;
        item.Target = target;
        item.setData(bike);

        return obj;
    }

    // 指定データを反映 setStatus()みたいな
    public void setData(Bike bike)
    {
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(bike.Rarity);
        AssetBundleHelper.Instance.loadIcon(icon, bike);

        isEquip.SetActive(bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId);
        isProtect.SetActive(bike.Protected);
        isNew.SetActive(bike.IsNew);
        MenuHelper.setRarity(rarity, bike.Rarity);

        name.text = Localization.Get(bike.Name);
        level.text = string.Format("{0}/{1}", bike.Level, bike.CurrentLimitLevel);
        // The filter turns on if the bike's level is below the CurrentLimitLevel of
        // UniqueComponent<gv>.Instance.CustomSelectedBike, if the bike is equipped, or if it is
        // protected. With a limit of 40, a bike at level 30 is filtered. No branch turns the
        // filter off.
        if (bike.Level < UniqueComponent<gv>.Instance.CustomSelectedBike.CurrentLimitLevel || bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || bike.Protected)
        {
            filter.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// クリック-素材バイク
    /// </summary>
    public void onClick_BikeMaterialItem()
    {
        Logger.info("Click => Custom_OverLimitBikeMaterial_ItemClick");
        // The click sends BikeData to the target through SendMessage.
        Target.SendMessage("onClick_BikeMaterialItem", BikeData);
    }
}

// 突破素材武器アイテム
public class UI_OverLimitWeaponMaterialItem : MyMonoBehaviour
{
    /// <summary>
    /// This weapon counterpart of the bike material item stores its weapon only in the private
    /// WeaponData field.
    /// </summary>
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject iconBackground;
    [SerializeField]
    private GameObject isEquip;
    [SerializeField]
    private GameObject isProtect;
    [SerializeField]
    private GameObject isNew;
    [SerializeField]
    private GameObject[] rarity;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject filter;

    Weapon WeaponData;
    GameObject Target;      // 返す先(誰か)

    // 生成メソッド
    public static GameObject create(GameObject parent, GameObject target, Weapon weapon)
    {
        // Every weapon material item gets the same name, "WeaponMaterialItem".
        var obj = PrefabFactory.create("Prefabs/UI/UI_OverLimitWeaponMaterialItem", "WeaponMaterialItem", parent);

        // Target is set before setWeaponData so that both are ready before any click.
        obj.GetComponent<UI_OverLimitWeaponMaterialItem>().Target = target;
        obj.GetComponent<UI_OverLimitWeaponMaterialItem>().setWeaponData(weapon);

        return obj;
    }

    public void setWeaponData(Weapon weapon)
    {
        WeaponData = weapon;

        Logger.info("Weapon Asset: " + weapon.AssetName);
        AssetBundleHelper.Instance.loadIcon(icon, WeaponData);
        // The background is set through NGUIUtils on a GameObject here, not through a UISprite
        // field as in the other items.
        UnityLibs.NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(WeaponData.Rarity));

        isEquip.SetActive(weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId);
        isProtect.SetActive(weapon.Protected);
        isNew.SetActive(weapon.IsNew);
        MenuHelper.setRarity(rarity, weapon.Rarity);

        name.text = Localization.Get(weapon.Name.ToString());
        // The localized format receives the level and the sum of LimitLevel and OverLimitLevel, so
        // level 20 with a limit of 30 and an over-limit of 5 passes 20 and 35.
        level.text = string.Format(Localization.Get("Label_UI_OverLimitWeaponMaterialItem_LevelValue"), WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);

        // 素材として選択可能かどうかの指標をつくる
        if (WeaponData.Level < UniqueComponent<gv>.Instance.CustomSelectedWeapon.CurrentLimitLevel || weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || weapon.Protected)
        {
            // This checks the weapon's level against the CurrentLimitLevel of
            // UniqueComponent<gv>.Instance.CustomSelectedWeapon; equipped or protected weapons
            // also get the filter.
            filter.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// クリック-素材武器
    /// </summary>
    public void onClick_WeaponMaterialItem()
    {
        Logger.info("Click => Custom_OverLimitWeaponMaterial_ItemClick");
        // Sends WeaponData to the target's onClick_WeaponMaterialItem.
        Target.SendMessage("onClick_WeaponMaterialItem", WeaponData);
    }
}
