/*
 * Row of the equip-weapon change list that starts as a light placeholder and turns into the full
 * row once it scrolls into view. create builds either kind. A placeholder's Update waits one
 * frame, then, when its world y is inside the visible band, creates the full row in its place,
 * hands it to Target through "onCreate_Item" and queues its own destruction. setWeaponData fills
 * the labels and markers of a full row.
 */
using UnityEngine;
using Rebirth1.Model;
using System;
using UnityLibs;

public class UI_ChangeEquipWeaponItem : ListItemBase, ChangeEquipWeaponGrid.IWeapon
{
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private UILabel limitedEffect;
    [SerializeField]
    private UILabel limitedEffectTime;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel attack;
    [SerializeField]
    private GameObject newObject;
    [SerializeField]
    private GameObject equipObject;
    [SerializeField]
    private GameObject favoriteObject;
    [SerializeField]
    private GameObject[] rarityObjects;
    /// <summary>
    /// Receives the SendMessage calls onCreate_Item and onClick_ChangeEquipWeaponItem, and is
    /// handed on unchanged to the full row made from a placeholder.
    /// </summary>
    GameObject Target;

    GameObject Parent { get; set; }

    public Weapon WeaponData { get; private set; }
    public int Index { get; private set; }

    public bool IsCreated { get; set; }
    bool UpdateDelay { get; set; }
    /// <summary>
    /// World-space y band in which a placeholder counts as visible; both ends are strict.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;

    // 生成メソッド
    // マニュアル打ち：parent,target,weapon,index,isDummy </param>
    public static UI_ChangeEquipWeaponItem create(GameObject parent, GameObject target, Weapon weapon, int index, bool isDummy = true)
    {
        GameObject obj;
        UI_ChangeEquipWeaponItem item;
        if (!isDummy)
        {
            // The object name is the index padded to three digits, an underscore and the weapon
            // id, so index 7 and id 42 give "007_42"; the placeholder gets the same name.
            obj = PrefabFactory.create("Prefabs/UI/UI_ChangeEquipWeaponItem", string.Format("{0:D3}", index) + "_" + weapon.Id, parent);
            item = obj.GetComponent<UI_ChangeEquipWeaponItem>();
            item.setWeaponData(weapon);
            item.IsCreated = true;
        }
        else
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + weapon.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            // The component is added at run time, so its serialized labels stay unset and
            // setWeaponData is never called on a placeholder.
            item = obj.AddComponent<UI_ChangeEquipWeaponItem>();
            item.IsCreated = false;
        }

        item.Target = target;
        item.WeaponData = weapon;
        item.Parent = parent;
        item.Index = index;
        // Cleared on both kinds, so a placeholder's first Update only sets it and the band check
        // starts on the next frame.
        item.UpdateDelay = false;

        return item;
    }

    void Update()
    {
        if (!IsCreated)
        {
            if (UpdateDelay)
            {
                // リストの表示領域に入った時かつ読み込まれてない時
                if (gameObject.transform.position.y < ENABLE_TOP && gameObject.transform.position.y > ENABLE_BOTTOM)
                {

                    // 自分の複製を作り切り替わりでデータ生成ラッシュを防ぐ
                    var item = create(Parent, Target, WeaponData, Index, false);
                    // The full row takes the placeholder's local position under the same parent,
                    // so the swap does not move the row.
                    item.transform.localPosition = gameObject.transform.localPosition;

                    // 生成したことを通知する
                    if (Target != null)
                    {
                        Target.SendMessage("onCreate_Item", item);
                    }

                    // 破棄予約(デリゲートに登録しないと消えない)
                    DelayedDestroy.destroy(gameObject, 0);
                }
            }
            else
            {
                UpdateDelay = true;
            }
        }
    }

    public void setWeaponData(Weapon weapon)
    {
        WeaponData = weapon;

        Logger.info("Weapon Asset: " + weapon.AssetName);
        AssetBundleHelper.Instance.loadIcon(icon, WeaponData);
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(WeaponData.Rarity);

        name.text = Localization.Get(weapon.Name);

        limitedEffect.text = MenuHelper.getAntiEnemyDescription(weapon.AntiEnemyDescription);
        limitedEffectTime.text = MenuHelper.getTimeLimitString(weapon.AntiEnemyEndDate, DateTime.Now);

        // Level over its cap including over-limit levels: Level 20, LimitLevel 40 and
        // OverLimitLevel 5 show "20/45".
        level.text = string.Format("{0}/{1}", WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);
        attack.text = WeaponData.getTotalAttackPower().ToString();

        // The equipped marker is shown only when this weapon's id matches the player's equipped
        // weapon id.
        equipObject.SetActive(weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId);
        newObject.SetActive(WeaponData.IsNew);
        favoriteObject.SetActive(WeaponData.Protected);
        MenuHelper.setRarity(rarityObjects, weapon.Rarity);
    }

    /// <summary>
    /// クリック-装備変更武器
    /// </summary>
    public void onClick_ChangeEquipWeaponItem()
    {
        Logger.info("Click => Custom_ChangeEquip_ItemClick");
        Target.SendMessage("onClick_ChangeEquipWeaponItem", WeaponData);
    }
}
