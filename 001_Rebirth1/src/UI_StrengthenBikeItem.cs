/*
 * Builds one row of the list for choosing which bike to strengthen. create makes either a filled
 * row through setData or a dummy placeholder. The placeholder keeps its arguments, skips its first
 * frame, and then waits until its world y falls inside a band. It then builds the filled row in
 * its own slot, reports it to the target with onCreate_Item and queues its own destruction. A
 * click sends the bike to the target.
 */
using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// 強化するBIKEを選択する
/// </summary>
public class UI_StrengthenBikeItem : ListItemBase, BikeGrid.IBike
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

    /// <summary>
    /// Receives onCreate_Item and onClick_StrengthenBikeItem messages.
    /// </summary>
    GameObject Target;      // 返す先(誰か)
    GameObject Parent { get; set; } // 自分の親

    // BikeData
    public Bike BikeData { get; private set; }

    // 一意な番号
    public int Index { get; private set; }

    // Updateで作るかどうかのフラグ
    public bool IsCreated { get; set; }
    /// <summary>
    /// Becomes true on a placeholder's first Update, which delays the band check by one frame.
    /// </summary>
    bool UpdateDelay { get; set; }

    /// <summary>
    /// These are exclusive world y limits: y = -1.0 swaps, but y = -1.125 does not.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;

    // 生成メソッド
    // マニュアル打ち：parent,target,bike,index,isDummy </param>
    public static UI_StrengthenBikeItem create(GameObject parent, GameObject target, Bike bike, int index, bool isDummy = true)
    {
        GameObject obj;
        UI_StrengthenBikeItem item;
        if (!isDummy)
        {
            // Named from the index padded to three digits and the bike id, so index 5 and id 9
            // give "005_9".
            obj = PrefabFactory.create("Prefabs/UI/UI_StrengthenBikeItem", string.Format("{0:D3}", index) + "_" + bike.Id, parent);
            item = obj.GetComponent<UI_StrengthenBikeItem>();
            item.setData(bike);
            item.IsCreated = true;
        }
        else
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + bike.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            // The component is added to the dummy with unset widget fields, so setData is not run
            // on it.
            item = obj.AddComponent<UI_StrengthenBikeItem>();
            item.IsCreated = false;
        }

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
                    // The shared Parent keeps the local position valid for the new row.
                    item.transform.localPosition = gameObject.transform.localPosition;

                    // 生成したことを通知する
                    if (Target != null)
                    {
                        // The target's onCreate_Item receives the replacement row.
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

    /// <summary>
    /// 反映
    /// </summary>
    public void setData(Bike bike)
    {
        // BikeData is stored here and set again by create, with the same bike either way.
        BikeData = bike;
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(BikeData.Rarity);
        AssetBundleHelper.Instance.loadIcon(icon, BikeData);

        // The equipped marker compares this bike's id with
        // UniqueComponent<gv>.Instance.My.EquipBikeId.
        isEquip.SetActive(BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId);
        isProtect.SetActive(BikeData.Protected);
        isNew.SetActive(BikeData.IsNew);
        MenuHelper.setRarity(rarity, BikeData.Rarity);

        name.text = Localization.Get(BikeData.Name);
    }

    /// <summary>
    /// クリック-バイク強化
    /// </summary>
    public void onClick_StrengthenBikeItem()
    {
        Logger.info("Click => Custom_TopBike_ItemClick");
        // The click hands BikeData to the target's onClick_StrengthenBikeItem.
        Target.SendMessage("onClick_StrengthenBikeItem", BikeData);
    }
}
