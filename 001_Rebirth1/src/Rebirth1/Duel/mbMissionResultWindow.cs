/*
 * Lays out and reveals the reward grid. setData clones the item template once for each non-null
 * reward into a two-column grid under m_ItemParent. coroutineOpen later opens the items one at a
 * time, scrolling the parent up a page before every eighth item. A touch filter is active and drag
 * scrolling is disabled until the reveal ends. IsOpened goes true only at the end, and that is
 * what callers wait on. onClick_Screen sets Skip on the window and on each item to speed the
 * reveal up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
  public class mbMissionResultWindow : MonoBehaviour
  {
    private const float ItemWidth = 395f;
    private const float ItemHeight = 85f;
    private const int ItemRowNum = 4;
    
    private const int ItemColumnNum = 2;
    /// <summary>
    /// Eight items fit on one page (4 rows × 2 columns); coroutineOpen scrolls by this page size.
    /// </summary>
    private const int ItemShowNum = ItemRowNum * ItemColumnNum;

    // Inspectorから設定する
    [SerializeField]
    private mbMissionResultItem m_ItemTemplate;
    [SerializeField]
    private GameObject m_TouchFilter;
    [SerializeField]
    private GameObject m_ItemParent;
    [SerializeField]
    private UIDragScrollView m_DragScrollView;

    [SerializeField]
    private GameObject m_NoItemMessage;

    private bool m_Skip = false;

    private bool IsOpened_=false;
    public bool IsOpened
    {
    get { return IsOpened_; }
    set { IsOpened_=value; }
    }

    private List<mbMissionResultItem> m_Items;
    /// <summary>
    /// Set before each page scroll and cleared by onScrolled when the SpringPanel finishes;
    /// coroutineOpen waits on it.
    /// </summary>
    private bool m_ScrollLock;

    private void onScrolled()
    {
      m_ScrollLock = false;
    }

    public void setData(List<Rebirth1.Network.EndMissionResponse.MissionReward> list)
    {
      //-- 入力チェック
      if (list == null)
      {
        return;
      }

      // 報酬0なら終了
      if (list.Count < 1)
      {
        // With no rewards, only the message is shown and m_Items isn't rebuilt; coroutineOpen ends
        // at once when m_Items is null or empty.
        m_NoItemMessage.SetActive(true);
        return;
      }
      m_NoItemMessage.SetActive(false);
      // アイテム表示
      m_Items = new List<mbMissionResultItem>();
      for(int i_item = 0; i_item < list.Count; ++i_item )
      {
        // The grid cell comes from the list index, so a null reward skipped below leaves its cell
        // empty.
        int col = i_item % ItemColumnNum;// 列
        int row = i_item / ItemColumnNum;// 行

        // 有効アイテム取得
        Rebirth1.Network.EndMissionResponse.MissionReward reward = list[i_item];
        if (reward == null)
        {
          continue;
        }


        // 表示設定
        GameObject item = Instantiate(m_ItemTemplate.gameObject) as GameObject;
        if (item != null)
        {
          // UI設定
          item.transform.parent = transform;
          item.transform.localScale = Vector3.one;

          item.SetActive(true);
          
          //データセット
          mbMissionResultItem script = item.GetComponent<mbMissionResultItem>();
          if (script != null)
          {
            script.setData(reward);
            m_Items.Add(script);
          }

          // 座標セット
          Vector3 pos = m_ItemTemplate.transform.localPosition;
          // Each column shifts 395 to the right and each row 85 down; e.g. index 5 is column 1,
          // row 2, and lands at the template position +395, −170.
          pos.x += col * ItemWidth;
          pos.y -= row * ItemHeight;
          item.transform.localPosition = pos;
          
          //-- 親設定
          item.transform.parent = m_ItemParent.transform;
        }
      }
      
      // Dragging stays off until coroutineOpen finishes the reveal.
      m_DragScrollView.collider.enabled = false;
    }

    public void onClick_Screen()
    {
      m_Skip = true;
      // Relies on m_Items from setData; the window's own flag only speeds up page scrolls.
      for (int i = 0; i < m_Items.Count; ++i)
      {
        m_Items[i].Skip = true;
      }
    }
    
    //========================================================================
    /// <summary>
    /// 表示終了コルーチン
    /// </summary>
    public IEnumerator coroutineOpen()
    {
      if (m_Items == null || m_Items.Count < 1)
      {
        IsOpened = true;
        yield break;
      }
      IsOpened_ = false;

      float load_wait = 0;
      // Waits for pending icon loads, then pads so that at least 0.3 seconds pass in total; e.g.
      // 0.1 s of loading adds a 0.2 s wait.
      while (cIconManager.IsLoading())
      {
        load_wait += Time.deltaTime;
        yield return null;
      }
      if (load_wait < 0.3f)
      {
        yield return new WaitForSeconds(0.3f - load_wait);
      }

      m_TouchFilter.SetActive(true);
      for (int i = 0; i < m_Items.Count; ++i)
      {
        // Before items 8, 16 and so on, the grid scrolls up. It scrolls a full page (4 × 85 = 340)
        // when 8 or more items remain, otherwise only the rows left; e.g. 3 remaining items need
        // (3 + 1) / 2 = 2 rows, so 170.
        if (i != 0 && i % ItemShowNum == 0)
        {
          int rest = m_Items.Count - i;
          float scroll_length;
          if (rest >= ItemShowNum)
          {
            scroll_length = ItemHeight * ItemRowNum;
          }
          else
          {
            scroll_length = ItemHeight * ((rest + ItemColumnNum - 1) / ItemColumnNum);// スクロール表示上限までスクロール移動
          }

          Vector3 target_pos = m_ItemParent.transform.localPosition;
          target_pos.y += scroll_length;
          m_ScrollLock = true;
          // Skip doubles the spring strength from 20 to 40, so the scroll moves faster.
          SpringPanel sp = SpringPanel.Begin(m_ItemParent, target_pos, m_Skip ? 40 : 20);
          sp.onFinished = onScrolled;
          while (m_ScrollLock)
          {
            yield return null;
          }
        }

        mbMissionResultItem item = m_Items[i];
        // Items open strictly one after another, each coroutine finishing before the next starts.
        yield return StartCoroutine(item.open());
      }
      m_TouchFilter.SetActive(false);
      m_DragScrollView.collider.enabled = true;
      // Sets the field directly; mbMissionResult.sequence polls the IsOpened property built on it.
      IsOpened_ = true;
    }
  }
}
