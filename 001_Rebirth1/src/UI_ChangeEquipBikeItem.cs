/*
 * Builds one row of the list for choosing which bike to equip, either as a filled row or as a
 * light placeholder that swaps itself for a filled row once it scrolls into view. create picks the
 * prefab and, for a filled row, fills its widgets through setBikeData. A placeholder keeps the
 * parent, target, bike and index so that Update can call create again with the same arguments. The
 * new row is reported to the target object by message, and the placeholder is queued for
 * destruction. Clicks send the bike to the same target.
 */
using UnityEngine;
using Rebirth1.Model;
using System;
using UnityLibs;

public class UI_ChangeEquipBikeItem : ListItemBase, BikeGrid.IBike
{
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private GameObject newObject;
    [SerializeField]
    private GameObject equipObject;
    [SerializeField]
    private GameObject favoriteObject;
    [SerializeField]
    private GameObject[] rarityObjects;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel hitPoint;
    /// <summary>
    /// Receives this row's messages through SendMessage; create sets it.
    /// </summary>
    GameObject Target;
    GameObject Parent { get; set; }

    public Bike BikeData { get; private set; }
    public int Index { get; private set; }

    /// <summary>
    /// True on a filled row and false on a placeholder, so only placeholders run the swap in
    /// Update.
    /// </summary>
    public bool IsCreated { get; set; }
    /// <summary>
    /// create resets this to false, and a placeholder's first Update sets it, so the visibility
    /// check starts one frame later.
    /// </summary>
    bool UpdateDelay { get; set; }
    /// <summary>
    /// These are exclusive world-space y bounds of the band in which a placeholder is swapped: a
    /// row at y = 0.5 is swapped, but one at y = 1.125 or y = 2.0 is not.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;

    // 生成メソッド
    // マニュアル打ち：parent,target,bike,index,isDummy </param>
    public static UI_ChangeEquipBikeItem create(GameObject parent, GameObject target, Bike bike, int index, bool isDummy = true)
    {
        GameObject obj;
        UI_ChangeEquipBikeItem item;
        if (!isDummy)
        {
            // The object name is the index padded to three digits, an underscore and the bike id,
            // so index 7 and id 42 give "007_42". The placeholder gets the same name.
            obj = PrefabFactory.create("Prefabs/UI/UI_ChangeEquipBikeItem", string.Format("{0:D3}", index) + "_" + bike.Id, parent);
            item = obj.GetComponent<UI_ChangeEquipBikeItem>();
            item.setBikeData(bike);
            item.IsCreated = true;
        }
        else
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + bike.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            // The placeholder prefab has no component of this type, so one is added here with its
            // serialized widget fields unset, and setBikeData is not called.
            item = obj.AddComponent<UI_ChangeEquipBikeItem>();
            item.IsCreated = false;
        }

        // Both kinds of row get these four values; a placeholder needs all of them to call create
        // again unchanged.
        item.Target = target;
        item.BikeData = bike;
        item.Parent = parent;
        item.Index = index;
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
                    var item = create(Parent, Target, BikeData, Index, false);
                    // Both rows share Parent, so copying the local position puts the filled row in
                    // the placeholder's slot.
                    item.transform.localPosition = gameObject.transform.localPosition;

                    // 生成したことを通知する
                    if (Target != null)
                    {
                        // SendMessage calls onCreate_Item by name on the target's components, so
                        // the receiver can take up the row that replaced the placeholder.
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

    public void setBikeData(Bike bike)
    {
        Logger.info("Bike Asset: " + bike.AssetName);
        AssetBundleHelper.Instance.loadIcon(icon, bike);
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(bike.Rarity);

        name.text = Localization.Get(bike.Name);

        newObject.gameObject.SetActive(bike.IsNew);
        // The equipped marker shows only when this bike's id equals
        // UniqueComponent<gv>.Instance.My.EquipBikeId.
        equipObject.gameObject.SetActive(bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId);
        favoriteObject.gameObject.SetActive(bike.Protected);
        MenuHelper.setRarity(rarityObjects, bike.Rarity);

        // Shows the level over CurrentLimitLevel, so level 12 with a limit of 40 reads "12/40".
        level.text = string.Format("{0}/{1}", bike.Level, bike.CurrentLimitLevel);
        hitPoint.text = bike.HitPoint.ToString();
    }

    /// <summary>
    /// クリック-装備変更バイク
    /// </summary>
    public void onClick_ChangeEquipBikeItem()
    {
        Logger.info("Click => Custom_ChangeEquip_ItemClick");
        // Sends the bike to the target's onClick_ChangeEquipBikeItem through SendMessage.
        Target.SendMessage("onClick_ChangeEquipBikeItem", BikeData);
    }
}
