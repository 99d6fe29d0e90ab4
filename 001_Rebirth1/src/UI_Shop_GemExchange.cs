/*
 * Runs the gem exchange screen. On entry it hides both popups, records the entry time and asks the
 * server for the exchange list, then builds one row per entry sorted by numeric Id. Tapping a row
 * opens a confirm window that prices the entry as normal or sale for that entry time. Confirming
 * sends the exchange request, and a successful response opens a result window showing gems before
 * and after. The private properties carry state from the tap through the request to the result, so
 * the result window depends on onClick_GemExchangeItem having run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;

public class UI_Shop_GemExchange : MenuContents, GetGemExchangeListListener.IEventListener, GemExchangeItemListener.IEventListener
{
    [SerializeField]
    private GameObject scrollView;

    [SerializeField]
    private GameObject listParent;

    [SerializeField]
    private GameObject confirmWindow;

    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UISprite iconBg;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UISprite rarity;

    [SerializeField]
    private UILabel count;

    [SerializeField]
    private UILabel priceGem;

    [SerializeField]
    private UILabel possessionGem;

    [SerializeField]
    private UILabel executeButton;

    [SerializeField]
    private GameObject resultWindow;

    [SerializeField]
    private UILabel resultMessage;

    [SerializeField]
    private GameObject[] resultIconObject;

    [SerializeField]
    private UISprite[] resultIconBg;

    [SerializeField]
    private UISprite[] resultIcon;

    [SerializeField]
    private UISprite[] resultRarity;

    [SerializeField]
    private UILabel resultPossessionGemValue;

    [SerializeField]
    private UILabel resultPossessionGemResultValue;

    [SerializeField]
    private UILabel resultPossessionItemValue;

    [SerializeField]
    private UILabel resultPossessionItemResultValue;

    [SerializeField]
    private GameObject resultPossessionItemObject;

    /// <summary>
    /// Recorded when the list is requested and reused for building rows, choosing sale prices and
    /// sending the exchange request, so every price shown and sent refers to the same moment.
    /// </summary>
    private DateTime ShopEntryTime
    {
        get;
        set;
    }

    private GemExchange SelectedGemExchange
    {
        get;
        set;
    }

    /// <summary>
    /// Set in setData to either the normal or the sale price. The result message reuses it, so it
    /// always matches what the confirm window showed.
    /// </summary>
    private long SelectedPrice
    {
        get;
        set;
    }

    /// <summary>
    /// Crystal count read when a row is tapped. The result window shows it as the before value.
    /// </summary>
    private long BeforeGem
    {
        get;
        set;
    }

    /// <summary>
    /// The tapped row. The result coroutine polls it for the possession count.
    /// </summary>
    private UI_ShopGemExchangeItem SelectedItem
    {
        get;
        set;
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        CommonInformation.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler(this.onClick_Back));
        this.confirmWindow.SetActive(false);
        this.resultWindow.SetActive(false);
        // Both popups are hidden before the list request, so a window left open on an earlier
        // visit does not reappear over the new list.
        this.getGemExchangeList();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        this.destroyAllChilds(this.listParent);
        base.onLeave(handler);
    }

    public void getGemExchangeList()
    {
        this.destroyAllChilds(this.listParent);
        // The time is recorded before the request, so the rows built from the response and any
        // later exchange share this one timestamp.
        ShopEntryTime = gv.Instance.Now.DateTimeNow;
        RequestHelper.getGemExchangeList(this);
    }

    public void onGetGemExchangeList(List<GemExchange> list)
    {
        Logger.info("===call onGetGemExchangeList===");
        this.createGemExchangeList(list);
        this.startFadeIn();
    }

    /// <summary>
    /// List failure is reported under error code 218. Only the Title choice acts: it goes back to
    /// the title scene.
    /// </summary>
    public void onGetMaterialListFailed()
    {
        Logger.error("===call onGetMaterialListFailed===");
        MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    private void createGemExchangeList(List<GemExchange> list)
    {
        // If the screen was deactivated while the request was pending, the response is dropped and
        // no rows are built.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        this.destroyAllChilds(this.listParent);
        // Ids are compared as integers, so "9" sorts before "10", which a string comparison would
        // reverse. int.Parse throws on an Id that is not numeric.
        list.Sort((GemExchange x, GemExchange y) => int.Parse(x.Id) - int.Parse(y.Id));
        foreach (GemExchange current in list)
        {
            // This screen's object becomes the click target for each row, and the shared entry
            // time lets each row decide its own sale state.
            UI_ShopGemExchangeItem.create(this.listParent, base.gameObject, current, this.ShopEntryTime);
        }
        UnityLibs.NGUIUtils.resetScroll(this.scrollView, this.listParent);
    }

    public void onClick_GemExchangeItem(UI_ShopGemExchangeItem item)
    {
        this.SelectedItem = item;
        this.SelectedGemExchange = item.GemExchangeData;
        this.confirmWindow.SetActive(true);
        this.setData(this.SelectedGemExchange);
        // Crystal is read at tap time, before any exchange request, so the result window can show
        // the balance before the exchange.
        this.BeforeGem = gv.Instance.My.Crystal;
    }

    public void setData(GemExchange gemExchange)
    {
        this.message.text = string.Format(Localization.Get("Label_Menu_Shop_GemExchange_ConfirmMessage"), Localization.Get(gemExchange.ItemName));
        this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(gemExchange.ItemType, gemExchange.Rarity, gemExchange.IconBackground);
        this.rarity.spriteName = MenuHelper.getRaritySpriteName(gemExchange.Rarity);
        AssetBundleHelper.Instance.loadIcon(this.icon.gameObject, gemExchange);
        this.count.text = gemExchange.Count.ToString();
        // "{0:#,0}" adds group separators under the current culture, for example 12345 becomes
        // "12,345".
        this.possessionGem.text = string.Format("{0:#,0}", gv.Instance.My.Crystal);
        // The sale state is tested against ShopEntryTime, not the current clock. A sale price is
        // shown in yellow, a normal price in white.
        if (!gemExchange.isSale(ShopEntryTime))
        {
            this.SelectedPrice = gemExchange.Price;
            this.priceGem.color = Color.white;
        }
        else
        {
            this.SelectedPrice = gemExchange.SalePrice;
            this.priceGem.color = Color.yellow;
        }
        this.priceGem.text = string.Format("{0:#,0}", this.SelectedPrice);
        this.executeButton.text = Localization.Get("Label_Menu_Shop_GemExchange_Button");
    }

    public void onClick_Cancel()
    {
        this.confirmWindow.SetActive(false);
    }

    public void onClick_Execute()
    {
        this.confirmWindow.SetActive(false);
        this.requestGemExchangeItem();
    }

    private void requestGemExchangeItem()
    {
        // The invariant culture keeps the "/" separators and the digits fixed whatever the device
        // locale is. The server gets the same entry time that priced the row.
        RequestHelper.gemExcangeItem(this, this.SelectedGemExchange, ShopEntryTime.ToString("yyyy/MM/dd HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture));
    }

    public void onGemExchangeItem(GemExchangeItemResponse response)
    {
        Logger.info("===call onGemExchangeItem===");
        this.resultWindow.SetActive(true);
        this.setResultWindow();
    }

    public void onGemExchangeItemFailed(int errorCode)
    {
        Logger.error("===call onGemExchangeItemFailed===");
        int num = errorCode;
        // Error code 39 gets its own not-enough-crystal message. Every other code goes through
        // common error handling, where Retry resends the same selected exchange with the same
        // entry time.
        if (num == 39)
        {
            MessageBox.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Crystal_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
        }
        else
        {
            MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
            {
                if (type == CommonErrorHelper.Type.Title)
                {
                    MenuHelper.changeSceneTitle();
                }
                else if (type == CommonErrorHelper.Type.Retry)
                {
                    this.requestGemExchangeItem();
                }
            });
        }
    }

    public void setResultWindow()
    {
        this.resultMessage.text = string.Format(Localization.Get("Label_Menu_Shop_GemExxchange_Result"), this.SelectedPrice, Localization.Get(this.SelectedGemExchange.ItemName));
        this.resultPossessionGemValue.text = string.Format("{0:#,0}", this.BeforeGem);
        // The after value is whatever gv.Instance.My.Crystal holds when the response arrives. The
        // before value comes from BeforeGem.
        this.resultPossessionGemResultValue.text = string.Format("{0:#,0}", gv.Instance.My.Crystal);
        // Slot 0 of the result icon arrays holds single items and slot 1 holds packs. Both are
        // hidden first so that only the chosen slot shows.
        int num = (!this.SelectedGemExchange.IsPack) ? 0 : 1;
        this.resultIconObject[0].SetActive(false);
        this.resultIconObject[1].SetActive(false);
        // For a single item the possession row stays hidden and blank until the coroutine has a
        // count. A pack never shows that row.
        if (!this.SelectedGemExchange.IsPack)
        {
            num = 0;
            this.resultPossessionItemObject.SetActive(false);
            this.resultPossessionItemValue.text = string.Empty;
            this.resultPossessionItemResultValue.text = string.Empty;
            base.StartCoroutine(this.setResultPossessionItemValue());
        }
        else
        {
            num = 1;
            this.resultPossessionItemObject.SetActive(false);
        }
        this.resultIconObject[num].SetActive(true);
        this.resultIconBg[num].spriteName = MenuHelper.getIconBgSpriteName(this.SelectedGemExchange.ItemType, this.SelectedGemExchange.Rarity, this.SelectedGemExchange.IconBackground);
        this.resultRarity[num].spriteName = MenuHelper.getRaritySpriteName(this.SelectedGemExchange.Rarity);
        AssetBundleHelper.Instance.loadIcon(this.resultIcon[num].gameObject, this.SelectedGemExchange);
    }

    /// <summary>
    /// Checks once per frame until the selected row reports a fixed possession count, then shows
    /// before and after values. For example, possession 5 and exchange count 3 show 5 and 8. The
    /// coroutine ends without showing anything if SelectedItem becomes null.
    /// </summary>
    private IEnumerator setResultPossessionItemValue()
    {
        while (true)
        {
            if (this.SelectedItem == null)
            {
                yield break;
            }
            if (this.SelectedItem.IsFixedPossessionCount)
            {
                // break leaves the loop and goes on to the display code. yield break above ends
                // the coroutine without showing anything.
                break;
            }
            yield return 0;
        }
        this.resultPossessionItemObject.SetActive(true);
        this.resultPossessionItemValue.text = string.Format("{0:#,0}", this.SelectedItem.PossessionCount);
        this.resultPossessionItemResultValue.text = string.Format("{0:#,0}", this.SelectedItem.PossessionCount + this.SelectedGemExchange.Count);
    }

    public void onClick_ResultConfirm()
    {
        this.resultWindow.SetActive(false);
        // Reloading rebuilds the rows and records a new ShopEntryTime, so possession counts and
        // sale states are refreshed.
        this.getGemExchangeList();
    }

    public void onClick_Back()
    {
        // Back first closes an open confirm window and stays on this screen. Only when that window
        // is closed does it leave the menu.
        if (this.confirmWindow.activeSelf)
        {
            this.confirmWindow.SetActive(false);
            return;
        }
        MenuController.Instance.back();
    }
}
