/*
 * Shows one gem-exchange offer and, for some item types, how many of that item the player already
 * owns. create instantiates the prefab, fills it, then stores target. setData starts a request
 * chosen by item type, and this object receives the answer through the listener interfaces it
 * implements. Each success handler stores the count and sets IsFixedPossessionCount; the failure
 * handlers set the flag without a count. The flag therefore marks the lookup as finished whether
 * or not a count arrived. A click sends this item to target.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;
using System.Linq;
using Rebirth1.Network;

public partial class UI_ShopGemExchangeItem : MyMonoBehaviour
    , GetItemListener.IEventListener, IGetMateriaListListener, GetWeaponListListener.IEventListener, GetBikeListListener.IEventListener
{
    #region Property
    [SerializeField] private UISprite iconBg;
    [SerializeField] private UISprite icon;
    [SerializeField] private UISprite rarity;
    [SerializeField] private UILabel name;
    [SerializeField] private UILabel count;
    [SerializeField] private UILabel priceGem;
    [SerializeField] private GameObject objectPossessionCount;
    [SerializeField] private UILabel possessionCount;
    [SerializeField] private GameObject saleIcon;

    public GemExchange GemExchangeData { get; private set; }

    public long PossessionCount { get; private set; }

    public bool IsFixedPossessionCount { get; private set; }

    public static GameObject create(GameObject parent, GameObject target, GemExchange gemExchange, DateTime shopEntryTime)
    {
        var instance = PrefabFactory.create("Prefabs/UI/UI_ShopGemExchangeItem", "UI_ShopGemExchangeItem", parent, true);

        var component = instance.GetComponent<UI_ShopGemExchangeItem>();
        component.setData(gemExchange, shopEntryTime);

        // Target is assigned after setData returns; the listener callbacks never read it, so this
        // order does not affect them.
        component.Target = target;
        return instance;
    }

    #endregion

    /// <summary>
    /// The sale price is shown only while the item is on sale at shopEntryTime. The owned count
    /// is asked for by item type; types with no lookup hide it and are fixed at once.
    /// </summary>
    private void setData(GemExchange gemExchange, DateTime shopEntryTime)
    {
        GemExchangeData = gemExchange;

        iconBg.spriteName = MenuHelper.getIconBgSpriteName(gemExchange.ItemType, gemExchange.Rarity, gemExchange.IconBackground);
        rarity.spriteName = MenuHelper.getRaritySpriteName(gemExchange.Rarity);
        AssetBundleHelper.Instance.loadIcon(icon.gameObject, gemExchange);
        name.text = Localization.Get(gemExchange.ItemName);
        count.text = gemExchange.Count.ToString();

        bool isSale = gemExchange.isSale(shopEntryTime);
        saleIcon.SetActive(isSale);
        // {0:#,0} groups thousands with the current culture's separator and keeps at least one
        // digit, e.g. 12000 as 12,000 under an English culture and 0 as 0.
        priceGem.text = string.Format("{0:#,0}", isSale ? gemExchange.SalePrice : gemExchange.Price);

        // Cleared here and set true only when a response or failure arrives, or at once for types
        // that have no lookup.
        IsFixedPossessionCount = false;
        objectPossessionCount.SetActive(true);
        switch (gemExchange.ItemType)
        {
            case GameEnum.Item.Material:
            case GameEnum.Item.Consume:
                // Material and Consume share the single-item lookup and use its Count; the list
                // lookups below count the returned entries instead.
                RequestHelper.getItem(this, gemExchange.MasterId);
                break;
            case GameEnum.Item.Weapon:
                RequestHelper.getWeaponList(this, gemExchange.MasterId);
                break;
            case GameEnum.Item.Bike:
                RequestHelper.getBikeList(this, gemExchange.MasterId);
                break;
            case GameEnum.Item.Materia:
                RequestHelper.getMateriaList(this, gemExchange.MasterId);
                break;
            default:
                objectPossessionCount.SetActive(false);
                IsFixedPossessionCount = true;
                break;
        }
    }

    #region Implementation Method


    public void onGetItem(Item result)
    {
        Logger.info("===onGetitem===");
        // Unity's overloaded == makes a destroyed component compare equal to null, so a response
        // arriving after this item is destroyed is dropped before it touches the labels.
        if(this == null){
            return;
        }
        // A null result counts as zero owned.
        setPossessionCount(result != null ? result.Count : 0);
    }

    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        // The count label keeps whatever text it had; only the flag marks the lookup as finished.
        IsFixedPossessionCount = true;
    }

    public void onGetWeaponList(List<Weapon> list)
    {
        Logger.info("===onGetWeaponList===");
        if (this == null)
        {
            return;
        }
        // The owned count is the number of returned entries, e.g. three weapons give 3.
        setPossessionCount(list != null ? list.Count() : 0);
    }

    public void onGetWeaponListFailed()
    {
        Logger.info("===onGetWeaponListFailed===");
        IsFixedPossessionCount = true;
    }



    public void onGetBikeList(List<Bike> list)
    {
        Logger.info("===onGetBikeList===");
        if (this == null)
        {
            return;
            }
        setPossessionCount(list != null ? list.Count() : 0);
        }

    public void onGetBikeListFailed()
    {
        Logger.info("===onGetBikeListFailed===");
        IsFixedPossessionCount = true;
    }

    public void onGetMateriaList(List<Materia> list)
    {
        Logger.info("===onGetMateriaList===");
        if (this == null)
        {
        return;
        }
        setPossessionCount(list != null ? list.Count() : 0);
        }

    #endregion

    #region Button Callback (Public)
    /// <summary>
    /// Formats the count with grouping, e.g. 1500 as 1,500, and marks the count as fixed.
    /// </summary>
    public void setPossessionCount(long count)
    {
        PossessionCount = count;

        possessionCount.text = string.Format("{0:#,0}", PossessionCount);

        IsFixedPossessionCount = true;
    }

    public void onClick_GemExchangeItem()
    {
        Logger.info("Click => GemExchangeItem");

        // The receiving method on target gets this component, so it can read GemExchangeData,
        // PossessionCount and IsFixedPossessionCount.
        Target.SendMessage("onClick_GemExchangeItem", this);
    }

    GameObject Target;
    #endregion
}
