/*
 * Shows the reward list for a cleared mission and fills in how many of each reward the player
 * already owns. onEnter requests the mission's clear rewards. That response resets the list state
 * and then requests the first-rank reward, whose response shows or hides the prebuilt first-reward
 * row, queues it, and starts the fade-in. Update then walks RewardObjectList one entry per
 * request, keeping at most one request in flight. Every success or failure callback releases
 * IsRewardDataGetting and advances GetRewardIndex, so the walk ends when the index reaches the
 * list's count.
 */
using GameEnum;
using Rebirth1;
using Rebirth1.Model;
using Rebirth1.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;


/// <summary>
/// Acts as the listener for every request it issues, so each response comes back to this object.
/// </summary>
public class UI_MissionClearInfo : MenuContents, GetItemListener.IEventListener, IGetMateriaListListener, GetWeaponListListener.IEventListener, GetBikeListListener.IEventListener, IGetClearRewardListener, IGetFirstRankRewardListener
{
    [SerializeField]
    private GameObject scrollView = null;
    [SerializeField]
    private GameObject parent = null;
    [SerializeField]
    private GameObject owndLabelObject = null;
    [SerializeField]
    private GameObject firstRewardItem = null;

    /// <summary>
    /// Null until createClearInfoList runs, which keeps Update idle until then.
    /// </summary>
    private List<GameObject> RewardObjectList { get; set; }
    /// <summary>
    /// Position of the entry being queried; it only moves forward, once per finished lookup.
    /// </summary>
    private int GetRewardIndex { get; set; }
    /// <summary>
    /// Set while a lookup is outstanding so Update does not send a second request on every frame.
    /// </summary>
    private bool IsRewardDataGetting { get; set; }
    private bool IsFirstRewardSet { get; set; }

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(() => onClick_Back());
        // Starts the chain that continues in onGetClearRewardList.
        RequestHelper.getClearReward(this, UniqueComponent<gv>.Instance.MissionData.Id);
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        // Removes the generated rows so a later entry begins with an empty container.
        base.destroyAllChilds(parent);
        base.onLeave(handler);
    }

    void Update()
    {
        // Runs only while entries remain and nothing is pending; the callback that finishes the
        // current lookup re-arms it.
        if (RewardObjectList != null && RewardObjectList.Count > GetRewardIndex && !IsRewardDataGetting)
        {
            IsRewardDataGetting = true;
            var item = RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>();
            // Reward types with no lookup take the default branch and advance at once. For
            // example, [Weapon, Gil] requests the weapon list, its callback moves the index to 1,
            // and then Gil moves it to 2, which stops the walk.
            switch (item.RewardData.Type)
            {
                case GameEnum.Item.Materia:
                    {
                        RequestHelper.getMateriaList(this, item.RewardData.ItemId);
                    }
                    break;
                case GameEnum.Item.Bike:
                    {
                        RequestHelper.getBikeList(this, item.RewardData.ItemId);
                    }
                    break;
                case GameEnum.Item.Weapon:
                    {
                        RequestHelper.getWeaponList(this, item.RewardData.ItemId);
                    }
                    break;
                case GameEnum.Item.Material:
                case GameEnum.Item.Consume:
                    {
                        RequestHelper.getItem(this, item.RewardData.ItemId);
                    }
                    break;
                default:
                    {
                        ++GetRewardIndex;
                        IsRewardDataGetting = false;
                    }
                    break;
            }
        }
    }

	public void onGetMateriaList(List<Materia> list)
    {
        Logger.info("===onGetMateriaList===");
        // The owned count is the number of entries returned for the item id, with 0 for a null
        // list.
        RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetBikeList(List<Bike> list)
    {
        Logger.info("===onGetBikeList===");
        RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    /// <summary>
    /// A failed lookup leaves the count unset but still advances, so one error does not stall the
    /// remaining entries.
    /// </summary>
    public void onGetBikeListFailed()
    {
        Logger.error("===onGetBikeListFailed===");
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetWeaponList(List<Weapon> list)
    {
        Logger.info("===onGetWeaponList===");
        RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(list != null ? list.Count : 0);
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetWeaponListFailed()
    {
        Logger.info("===onGetWeaponListFailed===");
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetItem(Rebirth1.Model.Item item)
    {
        Logger.info("===onGetitem===");
        // Unlike the list callbacks, this one uses the item's own Count field, with 0 for a null
        // item.
        RewardObjectList[GetRewardIndex].GetComponent<UI_MissionRewardItem>().setCount(item != null ? item.Count : 0L);
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        ++GetRewardIndex;
        IsRewardDataGetting = false;
    }

    public void onGetClearRewardList(List<Reward> list)
    {
        createClearInfoList(list);
        // Requested only after the list is reset, so the first-rank row is appended to the fresh
        // list.
        RequestHelper.getFirstRankReward(this, UniqueComponent<gv>.Instance.MissionData);
    }

    public void onGetFirstRankRewardList(List<Reward> list)
    {
        // The owned label appears only when the mission has been cleared at least once.
        if (list != null && list.Count > 0)
        {
            firstRewardItem.SetActive(true);
            var item = firstRewardItem.GetComponent<UI_MissionRewardItem>();
            RewardObjectList.Add(firstRewardItem);
            owndLabelObject.SetActive(UniqueComponent<gv>.Instance.MissionData.ClearCount != 0);
        }
        else
        {
            firstRewardItem.SetActive(false);
            owndLabelObject.SetActive(false);
        }
        // The fade-in runs in both branches, so the screen appears even with no first-rank reward.
        startFadeIn();
    }

    private void createClearInfoList(List<Reward> list)
    {
        // An inactive object keeps its previous list and index.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        // Clears the old rows and resets the walk so Update starts again from index 0.
        base.destroyAllChilds(parent);
        RewardObjectList = new List<GameObject>();
        GetRewardIndex = 0;
        IsRewardDataGetting = false;

        foreach (Reward reward in list)
        {
            if (!reward.IsRareDrop) continue;
        }
        // Resets the scroll position after the container contents change.
        NGUIUtils.resetScroll(scrollView, parent);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");

        UniqueComponent<MenuController>.Instance.back();
    }
}
