/*
 * Shows the per-slot rewards of a roulette result in a scrolling list and fills in how many of
 * each reward the player already holds. SetRewardData builds the rows slot by slot, starting at
 * the lottery slot, and queues every row that holds a real reward. Update sends one count request
 * at a time, and its callback writes the count into that row and frees the queue for the next
 * request. LateUpdate resets the scroll once and moves slot labels upward whenever the gap below
 * the first slot has grown. The back button either leaves the screen or, when the panel has been
 * hidden, shows it again.
 */
using Rebirth1.GM;
using Rebirth1.Network;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Duel;
using UnityLibs;
using UnityEngine;

/// <summary>
/// Implements the four lookup listener interfaces so that Update can pass itself as the receiver of
/// each count request.
/// </summary>
public class UI_MissionClearRewardsDetail : MenuContents, GetItemListener.IEventListener, IGetMateriaListListener, GetWeaponListListener.IEventListener, GetBikeListListener.IEventListener
{
    [SerializeField] private GameObject scrollView;
    [SerializeField] private GameObject parent;

    /// <summary>
    /// Set by SetRewardData. NormalItems gives the slot count, and Treasures and RareDrops are
    /// parallel to TreasureIndexes and RareDropIndexes, whose entries name the slot each item
    /// belongs to.
    /// </summary>
    private cRouletteData m_rouletteData;
    /// <summary>
    /// Indexed by slot number and read by addSaucerName for every slot except the lottery slot.
    /// </summary>
    private int[] m_usingJems;

    private List<GameObject> m_rewardObjectList;

    /// <summary>
    /// One pending count lookup: the row to update, plus the reward type and the ID in the string
    /// form that the request helpers take.
    /// </summary>
    private class cCountParamMem
    {
        public GameObject m_Object;
        public eRewardType m_RewardType;
        public string m_ID;
        public cCountParamMem(GameObject obj, cRewardItem reward)
        {
            m_Object = obj;
            m_RewardType = reward.Type;
            m_ID = reward.ID.ToString();
        }
    }

    private bool m_NeedDummyItem = true;
    /// <summary>
    /// The last reward row of the first slot and the name label of the second slot, both found by
    /// searchLabels. firstDist is their vertical gap at that time minus 1, which is the limit that
    /// checkLabelPos tests against.
    /// </summary>
    private Transform m_befSecondLabelReward, m_secondLabel;
    float firstDist;
    /// <summary>
    /// True while a lookup is in flight. Update sends no new request until a callback, or an
    /// unhandled reward type, clears it.
    /// </summary>
    private bool m_IsRewardDataGetting = false;
    /// <summary>
    /// The entry whose request is in flight. The callbacks write into its row, so it must not
    /// change before the reply arrives.
    /// </summary>
    private cCountParamMem m_nowLoadCountParam = null;
    private Queue<cCountParamMem> m_loadCountParam;

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
        // Takes effect only if setDuelBackButton has already supplied a button; otherwise the
        // handler is not attached anywhere.
        setClickBackHandler(new CommonInformation.ClickBackHandler(onClick_Back));
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        destroyAllChilds(parent);
        base.onLeave(handler);
        UniqueComponent<GlobalFilter>.Instance.hide();
    }

    /// <summary>
    /// The slot id's position in TreasureIndexes picks the item in Treasures, and the first match
    /// wins. For example, TreasureIndexes {2,5} and id 5 give Treasures[1]. Returns null when there
    /// is no index array or no match.
    /// </summary>
    private cRewardItem getTreasureItem(int id)
    {
        if (m_rouletteData.TreasureIndexes == null) return null;
        for (int i = 0; i < m_rouletteData.TreasureIndexes.Length; i++)
        {
            if (m_rouletteData.TreasureIndexes[i] == id)
            {
                return m_rouletteData.Treasures[i];
            }
        }
        
        return null;
    }

    /// <summary>
    /// Returns whether a row was added, which setRewardData uses to decide whether a padding row is
    /// needed.
    /// </summary>
    private bool addTreasureItem(int id)
    {
        cRewardItem item = getTreasureItem(id);
        if (item == null) return false;
        addItem(item, UI_MissionClearRewardItem.eItemRareType.SPECIAL);
        return true;
    }

    /// <summary>
    /// Same parallel-array lookup as getTreasureItem, over RareDropIndexes and RareDrops.
    /// </summary>
    private cRewardItem getRareDropItem(int id)
    {
        if (m_rouletteData.RareDropIndexes == null) return null;
        for (int i = 0; i < m_rouletteData.RareDropIndexes.Length; i++)
        {
            if (m_rouletteData.RareDropIndexes[i] == id)
            {
                return m_rouletteData.RareDrops[i];
            }
        }

        return null;
    }

    private bool addRareDropItem(int id)
    {
        cRewardItem item = getRareDropItem(id);
        if (item == null) return false;
        addItem(item, UI_MissionClearRewardItem.eItemRareType.RARE_DROP);
        return true;
    }

    /// <summary>
    /// A null item still creates an empty row that serves as padding, but it returns false and is
    /// not queued for a count lookup. A row is marked rarest only when both its ID and its Type
    /// match RarestItem.
    /// </summary>
    private bool addItem(cRewardItem item, UI_MissionClearRewardItem.eItemRareType rareType)
    {
        bool isRarest = false;
        if (item != null && m_rouletteData.RarestItem != null &&
            item.ID == m_rouletteData.RarestItem.ID && item.Type == m_rouletteData.RarestItem.Type)
        {
            isRarest = true;
        }
        GameObject go = UI_MissionClearRewardItem.create(parent, item, rareType, isRarest, false);
        m_rewardObjectList.Add(go);

        if (item == null) return false;

        m_loadCountParam.Enqueue(new cCountParamMem(go, item));

        return true;
    }

    /// <summary>
    /// Adds two entries per slot. The first is the name, a letter taken from the slot number (0
    /// gives "A", 1 gives "B"), shown with the slot's gem count, or -1 for the lottery slot. The
    /// second is a copy with all its children destroyed, which leaves an empty filler entry.
    /// </summary>
    private void addSaucerName(int id)
    {
        string name = ((char)(id + 65)).ToString();
        GameObject go = UI_MissionClearRewardSaucerName.create(parent, name, (id == m_rouletteData.LotteryIndex ? -1 : m_usingJems[id]));
        m_rewardObjectList.Add(go);

        go = UI_MissionClearRewardSaucerName.create(parent, name, 0);
        foreach (Transform child in go.transform)
        {
            Destroy(child.gameObject);
        }
        m_rewardObjectList.Add(go);
    }

    /// <summary>
    /// For each slot, rows are appended in this order: two name entries, the normal item, the
    /// treasure and rare drop if the slot has them, then a padding row when needed.
    /// </summary>
    private void setRewardData()
    {
        if (m_rouletteData == null)
            return;

        m_loadCountParam = new Queue<cCountParamMem>();
        m_rewardObjectList = new List<GameObject>();
        bool needDummy;
        // Starting one before LotteryIndex and incrementing at the top of the loop visits the
        // lottery slot first and then wraps around. With 5 slots and LotteryIndex 3, the order is
        // 3, 4, 0, 1, 2.
        int offset = m_rouletteData.LotteryIndex - 1;
        for (int i = 0; i < m_rouletteData.NormalItems.Length; i++)
        {
            offset += 1;
            if (offset >= m_rouletteData.NormalItems.Length) offset -= m_rouletteData.NormalItems.Length;
            
            needDummy = true;

            addSaucerName(offset);

            addItem(m_rouletteData.NormalItems[offset], UI_MissionClearRewardItem.eItemRareType.NORMAL);
            // needDummy starts true and flips for each extra row added, so padding is added when a
            // slot has no extras or both. Each slot therefore ends with 2 or 4 item rows, never an
            // odd number.
            needDummy ^= addTreasureItem(offset);
            needDummy ^= addRareDropItem(offset);

            if(needDummy)
                addItem(null, UI_MissionClearRewardItem.eItemRareType.NORMAL);
        }

        NGUIUtils.resetScroll(scrollView, parent);
    }
    /// <summary>
    /// Moves each transform named saucerName or reward that sits at or below the given label (lower
    /// y, with 1 unit of tolerance) up by 10.
    /// </summary>
    private void setOffsetPosition(Transform[] transes, Transform select)
    {
        foreach (Transform tran in transes)
        {
            if (tran.name != "saucerName" && tran.name != "reward")
                continue;

            if (tran.localPosition.y < select.localPosition.y + 1.0f)
                tran.localPosition = new Vector3(tran.localPosition.x, tran.localPosition.y + 10.0f, tran.localPosition.z);
        }
    }
    /// <summary>
    /// Walks the hierarchy in order, keeping the latest reward row and stopping at the first
    /// saucerName that comes after any reward. The first slot's own label comes before any reward,
    /// so it is passed over. Once a reward has been found, later calls return early without
    /// searching again.
    /// </summary>
    private void searchLabels()
    {
        if (m_befSecondLabelReward != null)
            return;
        Transform[] trans = parent.GetComponentsInChildren<Transform>();

        foreach (Transform tran in trans)
        {
            if (tran.name == "saucerName" && m_befSecondLabelReward != null)
            {
                m_secondLabel = tran;
                firstDist = m_befSecondLabelReward.localPosition.y - m_secondLabel.localPosition.y - 1.0f;
                return;
            }
            else if (tran.name == "reward")
            {
                m_befSecondLabelReward = tran;
            }
        }
    }
    /// <summary>
    /// Returns false only when the gap between the two found transforms has grown beyond firstDist,
    /// which means labels must be moved up.
    /// </summary>
    private bool checkLabelPos()
    {
        searchLabels();
        // Until searchLabels has found both labels (no reward data yet, or fewer than two slots),
        // nothing is moved.
        if (m_befSecondLabelReward == null || m_secondLabel == null)
            return true;
        if (m_befSecondLabelReward.localPosition.y - m_secondLabel.localPosition.y > firstDist)
            return false;
        return true;
    }
    /// <summary>
    /// On each LateUpdate while the gap is too large, every saucerName at y -10 or lower shifts
    /// itself and all rows at or below it up by 10. These shifts add up: labels lower down move
    /// once for each matching label above them. This repeats until checkLabelPos returns true.
    /// </summary>
    void setOffsetPosition()
    {
        if (checkLabelPos())
            return;

        Transform[] trans = parent.GetComponentsInChildren<Transform>();
        bool bPass = false;
        foreach (Transform tran in trans)
        {
            // Skips the one transform that follows a matched label in the array.
            if (bPass)
            {
                bPass = false;
                continue;
            }

            if (tran.name == "saucerName" && tran.localPosition.y <= -10.0f)
            {
                bPass = true;
                setOffsetPosition(trans, tran);
            }
        }
    }

    /// <summary>
    /// Ignored while the panel is inactive. Old rows are destroyed first, and setRewardData starts
    /// a new queue, so lookups still queued for the old rows are dropped.
    /// </summary>
    public void SetRewardData(cRouletteData rouletteData, int[] usingJems)
    {
        if(!gameObject.activeSelf)
            return;

        destroyAllChilds(parent);
        m_rouletteData = rouletteData;
        m_usingJems = usingJems;
        setRewardData();
    }

    /// <summary>
    /// Sends at most one count request per frame, and only when none is in flight; the request kind
    /// follows the reward type. Any other reward type clears the flag at once, so that row gets no
    /// count and the next entry goes out on the following frame.
    /// </summary>
    void Update()
    {
        if(m_loadCountParam != null && m_loadCountParam.Count > 0 && m_IsRewardDataGetting == false)
        {
            m_IsRewardDataGetting = true;
            m_nowLoadCountParam = m_loadCountParam.Dequeue();
            switch (m_nowLoadCountParam.m_RewardType)
            {
                case eRewardType.Materia: RequestHelper.getMateriaList(this, m_nowLoadCountParam.m_ID); break;
                case eRewardType.Bike: RequestHelper.getBikeList(this, m_nowLoadCountParam.m_ID); break;
                case eRewardType.Weapon: RequestHelper.getWeaponList(this, m_nowLoadCountParam.m_ID); break;
                case eRewardType.Ingredient: RequestHelper.getItem(this, m_nowLoadCountParam.m_ID); break;
                default: m_IsRewardDataGetting = false; break;
            }
        }
    }

    /// <summary>
    /// Set on the first LateUpdate and never cleared, so this reset runs once in the component's
    /// lifetime.
    /// </summary>
    private bool doneResetScroll = false;
    private void LateUpdate()
    {
        if (!doneResetScroll)
        {
            doneResetScroll = true;

            NGUIUtils.resetScroll(scrollView, parent);
        }

        setOffsetPosition();
    }

    #region not used CommonInformation, but this

    private mbDuelBackButton m_DuelBackButton;

    /// <summary>
    /// Unlocks the given button. Call this before onEnter, because the back handler is attached to
    /// the button only on entry.
    /// </summary>
    public void setDuelBackButton(mbDuelBackButton button)
    {
        m_DuelBackButton = button;
        if(m_DuelBackButton != null)
            m_DuelBackButton.IsLock = false;
    }

    private void setClickBackHandler(CommonInformation.ClickBackHandler handle)
    {
        if (m_DuelBackButton != null) m_DuelBackButton.setCallBack(handle);
    }

    /// <summary>
    /// Ignored while the loading overlay is showing. If the panel is inactive, for example after
    /// waitNowLoadingSeq, the press reactivates it and destroys any sibling named
    /// rewardMaterialInfo. Otherwise it leaves the screen through the menu controller, or by
    /// flagging the duel back button when one has been set.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => onClick_Back");
        mbRouletteManager.playSe("se_ui_cancel");

        if (UniqueComponent<NowLoading>.Instance.isShowing())
        {
            Logger.info("showing NowLoading");
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            foreach (Transform child in transform.parent)
            {
                if (child.name != "rewardMaterialInfo") continue;
                Destroy(child.gameObject);
            }
        }
        else
        {
            if (m_DuelBackButton == null) UniqueComponent<MenuController>.Instance.back();
            else m_DuelBackButton.IsEnd = true;
        }
    }
    #endregion
    #region get func, not abstract

    /// <summary>
    /// Each success callback writes the list size (0 for null) into the pending row as the owned
    /// count, skipping the write if the row is gone. It then clears the in-flight flag so that
    /// Update can send the next request.
    /// </summary>
    public void onGetMateriaList( List<Materia> list )
    {
        Logger.info("===onGetMateriaList===");
        if (m_nowLoadCountParam != null && m_nowLoadCountParam.m_Object != null)
            m_nowLoadCountParam.m_Object.GetComponent<UI_MissionClearRewardItem>().SetCount(list == null ? 0 : list.Count);
        m_IsRewardDataGetting = false;
    }

    public void onGetBikeList( List<Bike> list )
    {
        Logger.info("===onGetBikeList===");
        if (m_nowLoadCountParam != null && m_nowLoadCountParam.m_Object != null)
            m_nowLoadCountParam.m_Object.GetComponent<UI_MissionClearRewardItem>().SetCount(list == null ? 0 : list.Count);
        m_IsRewardDataGetting = false;
    }

    /// <summary>
    /// Failure callbacks only clear the flag and leave the row's count unchanged.
    /// </summary>
    public void onGetBikeListFailed()
    {
        Logger.error("===onGetBikeListFailed===");
        m_IsRewardDataGetting = false;
    }

    public void onGetWeaponList( List<Weapon> list )
    {
        Logger.info("===onGetWeaponList===");
        if (m_nowLoadCountParam != null && m_nowLoadCountParam.m_Object != null)
            m_nowLoadCountParam.m_Object.GetComponent<UI_MissionClearRewardItem>().SetCount(list == null ? 0 : list.Count);
        m_IsRewardDataGetting = false;
    }

    public void onGetWeaponListFailed()
    {
        Logger.info("===onGetWeaponListFailed===");
        m_IsRewardDataGetting = false;
    }
    
    /// <summary>
    /// Uses the Count of the returned item rather than a list size.
    /// </summary>
    public void onGetItem( Item item )
    {
        Logger.info("===onGetItemSucceed===");
        if (m_nowLoadCountParam == null || m_nowLoadCountParam.m_Object == null)
        {
            m_IsRewardDataGetting = false;
            return;
        }
        UI_MissionClearRewardItem uiItem = m_nowLoadCountParam.m_Object.GetComponent<UI_MissionClearRewardItem>();

        uiItem.SetCount(item == null ? 0 : item.Count);
        m_IsRewardDataGetting = false;
    }

    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        m_IsRewardDataGetting = false;
    }

    #endregion

    #region wait that NowLoading is complete showing

    /// <summary>
    /// Hides the back button and all child objects while the loading overlay shows. It restores
    /// them before deactivating this object, so that a later onClick_Back that reactivates the
    /// panel finds its contents visible.
    /// </summary>
    IEnumerator waitNowLoadingSeq()
    {
        if (m_DuelBackButton != null) m_DuelBackButton.gameObject.SetActive(false);
        foreach (Transform t in gameObject.transform) t.gameObject.SetActive(false);

        while (UniqueComponent<NowLoading>.Instance.isShowing()) yield return null;

        foreach (Transform t in gameObject.transform) t.gameObject.SetActive(true);
        if (m_DuelBackButton != null) m_DuelBackButton.gameObject.SetActive(true);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs a coroutine on this object, so it must be called while the object is active; Unity does
    /// not start coroutines on inactive objects.
    /// </summary>
    public void ShowRewardMaterialDetailInfo()
    {
        StartCoroutine(waitNowLoadingSeq());
    }

    #endregion
}
