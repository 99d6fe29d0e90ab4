/*
 * Builds one gem-shop row from a prefab, fills its labels from a ShopItem, and passes taps on to a
 * target object. Only create sets Target. onClick_JemItem then sends the stored ShopItem to that
 * target through SendMessage, so the target needs a method named onClick_JemItem that accepts it.
 */
using Rebirth1.Model;
using UnityEngine;

public class UI_ShopJemItem : MyMonoBehaviour
{
    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private UILabel iconCount;

    [SerializeField]
    private UILabel count;

    [SerializeField]
    private UILabel price;

    private GameObject Target;

    private ShopItem jemItem;

    public static GameObject create(GameObject parent, GameObject target, ShopItem item)
    {
        // The trailing true is passed straight to PrefabFactory.create. The instance is named
        // "JemItem" under the given parent.
        var instance = PrefabFactory.create("Prefabs/UI/UI_ShopJemItem", "JemItem", parent, true);
        var component = instance.GetComponent<UI_ShopJemItem>();
        component.setShopItemData(item);
        component.Target = target;
        return instance;
    }

    public void setShopItemData(ShopItem shopItem)
    {
        Logger.info("ShopItem Asset: " + shopItem.AssetName);
        this.jemItem = shopItem;
        this.iconCount.text = string.Format(Localization.Get("Label_Menu_Shop_Jem_Item_Icon_Count"), shopItem.Count.ToString());
        // An ExtraCount of zero picks the single-count format. Any other value uses the format
        // that shows both the base count and the extra count.
        if (shopItem.ExtraCount == 0)
        {
            this.count.text = string.Format(Localization.Get("Label_Menu_Shop_Jem_Item_Jem_OnePrice"), shopItem.Count);
        }
        else
        {
            this.count.text = string.Format(Localization.Get("Label_Menu_Shop_Jem_Item_Jem"), shopItem.Count, shopItem.ExtraCount);
        }
        // A discounted item shows both the normal and the discounted price. It returns early so
        // the plain-price format below does not overwrite that text.
        if (shopItem.IsDiscount)
        {
            this.price.text = string.Format(Localization.Get("Label_Menu_Shop_Jem_Item_Discount_Price"), shopItem.Price, shopItem.DiscountPrice);
            return;
        }

        this.price.text = string.Format(Localization.Get("Label_Menu_Shop_Jem_Item_Price"), shopItem.Price);
    }

    public void onClick_JemItem()
    {
        Logger.info("Click => Shop_JemItem_ItemClick");
        // SendMessage finds the receiving method by name at run time, so renaming onClick_JemItem
        // on the target breaks this link without a compile error.
        this.Target.SendMessage("onClick_JemItem", this.jemItem);
    }
}
