/*
 * Provides two list rows, one for a bike and one for a weapon that can be obtained, and both work
 * the same way. Each create builds either a filled row, whose private setter fills icon, rarity
 * and name, or a placeholder made from the shared dummy prefab. A placeholder waits one frame and
 * then checks its world y each frame. When the y falls inside the band, it builds the filled row
 * with the same parent, target, data and index, moves it into its own slot, reports it to the
 * target with onCreate_Item and queues itself for destruction. A click on a filled row sends its
 * data to the target by message.
 */
using UnityEngine;
using Rebirth1.Model;
using System;

public class UI_CreateBikeItem : ListItemBase, UnlockBikeGrid.IUnlockBike
{
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject[] rarity;
    [SerializeField]
    private UILabel name;

    // 入手できるバイクの情報
    public UnlockBike UnlockBikeData { get; private set; }


    /// <summary>
    /// 生成元
    /// </summary>
    GameObject Target { get; set; }

    /// <summary>
    /// 親
    /// </summary>
    GameObject Parent { get; set; }

    // 一意な番号
    public int Index { get; private set; }

    // Updateで作るかどうかのフラグ
    public bool IsCreated { get; set; }
    /// <summary>
    /// Starts false in create; the first Update of a placeholder only sets it, so the band check
    /// runs from the next frame on.
    /// </summary>
    bool UpdateDelay { get; set; }
    /// <summary>
    /// These are exclusive world-space y limits, so y = 1.0 is inside and y = 1.125 is outside.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;

    // 生成メソッド
    // マニュアル打ち：parent,target,unlockBike,index,isDummy </param>
    public static UI_CreateBikeItem create(GameObject parent, GameObject target, UnlockBike unlockBike, int index, bool isDummy = true)
    {
        GameObject obj;
        UI_CreateBikeItem item;
        if (!isDummy)
        {
            // The name is the index padded to three digits, an underscore and the id, so index 3
            // and id 15 give "003_15"; an index of 1000 or more keeps all its digits.
            obj = PrefabFactory.create("Prefabs/UI/UI_CreateBikeItem", string.Format("{0:D3}", index) + "_" + unlockBike.Id, parent);
            item = obj.GetComponent<UI_CreateBikeItem>();
            item.setData(unlockBike);
            item.IsCreated = true;
        }
        else
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + unlockBike.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            // The dummy prefab carries no component of this type, so one is added; its widget
            // fields stay unset and setData is skipped.
            item = obj.AddComponent<UI_CreateBikeItem>();
            item.IsCreated = false;
        }

        item.Target = target;
        item.UnlockBikeData = unlockBike;
        item.Parent = parent;
        item.Index = index;
        // Every field that Update needs in order to call create again is set here, on both kinds
        // of row.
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
                    var item = create(Parent, Target, UnlockBikeData, Index, false);
                    // The new row shares Parent with the placeholder, so copying localPosition
                    // keeps it in the same list slot.
                    item.transform.localPosition = gameObject.transform.localPosition;

                    // 生成したことを通知する
                    if (Target != null)
                    {
                        // The target learns of the replacement row through its onCreate_Item
                        // method, which SendMessage looks up by name.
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
    /// Only a filled row calls this, from create, because only its prefab has the serialized
    /// widgets.
    /// </summary>
    private void setData(UnlockBike unlockBike)
    {
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(unlockBike.Rarity);
        AssetBundleHelper.Instance.loadIcon(icon, unlockBike);
        MenuHelper.setRarity(rarity, unlockBike.Rarity);
        name.text = Localization.Get(unlockBike.Name);
    }

    public void onClick_CreateBikeItem()
    {
        Logger.info("Click => Custom_CreateBike_ItemClick");
        // The click hands UnlockBikeData to the target's onClick_SelectUnlockBike.
        Target.SendMessage("onClick_SelectUnlockBike", UnlockBikeData);
    }
}

/// <summary>
/// Works like UI_CreateBikeItem but holds an UnlockWeapon and builds from its own prefab;
/// limitedEffect is declared here but never written.
/// </summary>
public class UI_CreateWeaponItem : ListItemBase, UnlockWeaponGrid.IUnlockWeapon
{
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private UILabel limitedEffect;
    [SerializeField]
    private GameObject[] rarity;

    // 生成元(返したい奴ら)
    GameObject Target { get; set; }
    GameObject Parent { get; set; } // 自分の親

    public UnlockWeapon UnlockWeaponData { get; private set; }


    // 一意な番号
    public int Index { get; private set; }

    // Updateで作るかどうかのフラグ
    public bool IsCreated { get; set; }
    /// <summary>
    /// Lets a fresh placeholder skip the band check for its first frame.
    /// </summary>
    bool UpdateDelay { get; set; }
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;


    // 生成メソッド
    // マニュアル打ち：parent,target,unlockWeapon,index,isDummy </param>
    public static UI_CreateWeaponItem create(GameObject parent, GameObject target, UnlockWeapon unlockWeapon, int index, bool isDummy = true)
    {
        GameObject obj;
        UI_CreateWeaponItem item;
        if (!isDummy)
        {
            // An object named from the index and id, such as "012_7" for index 12 and id 7, is
            // created under parent.
            obj = PrefabFactory.create("Prefabs/UI/UI_CreateWeaponItem", string.Format("{0:D3}", index) + "_" + unlockWeapon.Id, parent);
            item = obj.GetComponent<UI_CreateWeaponItem>();
            item.SetData(unlockWeapon);
            item.IsCreated = true;
        }
        else
        {
            obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + unlockWeapon.Id, parent);
            obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
            // A placeholder gets a bare added component, so SetData, which writes the serialized
            // widgets, is not called on it.
            item = obj.AddComponent<UI_CreateWeaponItem>();
            item.IsCreated = false;
        }

        item.Target = target;
        item.UnlockWeaponData = unlockWeapon;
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
                    var item = create(Parent, Target, UnlockWeaponData, Index, false);
                    // Both rows sit under the same Parent, so the local position carries over
                    // unchanged.
                    item.transform.localPosition = gameObject.transform.localPosition;

                    // 生成したことを通知する
                    if (Target != null)
                    {
                        // The target's onCreate_Item receives the filled row that replaces this
                        // placeholder.
                        Target.SendMessage("onCreate_Item", item);
                    }

                    // 破棄予約(デリゲートに登録しないと消えない)
                    DelayedDestroy.destroy(gameObject, 0);
                }
            }
            else
            {
                // Only the first Update of a placeholder reaches this branch; later frames run the
                // band check.
                UpdateDelay = true;
            }
        }
    }

    private void SetData(UnlockWeapon unlockWeapon)
    {
        Logger.info("SetData() unlockWeapon.Rarity=" + unlockWeapon.Rarity);

        name.text = Localization.Get(unlockWeapon.Name);
        MenuHelper.setRarity(rarity, unlockWeapon.Rarity);
        // The icon image loads into the GameObject of the icon sprite, and the background sprite
        // name comes from the same rarity value.
        AssetBundleHelper.Instance.loadIcon(icon.gameObject, unlockWeapon);
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(unlockWeapon.Rarity);
    }

    /// <summary>
    /// クリック-入手できる武器
    /// </summary>
    public void onClick_CreateWeaponItem()
    {
        Logger.info("Click => Custom_CreateWeapon_ItemClick");
        // The click passes UnlockWeaponData to the target's onClick_SelectUnlockWeapon.
        Target.SendMessage("onClick_SelectUnlockWeapon", UnlockWeaponData);
    }

}
