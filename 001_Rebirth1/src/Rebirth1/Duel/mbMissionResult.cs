/*
 * Drives the mission result screen. setup sorts the reward list by priority, fills the reward
 * window and the gil amount, and hides the OK button. sequence then runs the window's reveal
 * coroutine, polls its IsOpened flag, and shows the button. For the forced prologue tutorial it
 * also holds until onClick_TutorialFilter ends the tutorial overlay. The OK handler latches
 * m_IsEnd so that later presses do nothing, and IsEnd exposes that latch. setup resets the latch,
 * so setup comes before sequence for each result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Network;

namespace Rebirth1.Duel
{
  public class mbMissionResult : MonoBehaviour
  {
    // Inspectorから設定する
    [SerializeField]
    private mbMissionResultWindow m_Window;
    [SerializeField]
    private UIButton m_Button;          // [OK]ボタン
    [SerializeField]
    private GameObject m_GilField;    // ギル額
    [SerializeField]
    private UILabel m_GilValue;       // ギル額
    [SerializeField]
    private UIPanel m_ListPanel;
    //チュートリアルだったら
    [SerializeField]
    private GameObject m_TutorialWindow = null;

    /// <summary>
    /// Only onClick_TutorialFilter clears this flag, and tutorialSequence waits each frame while it
    /// stays true.
    /// </summary>
    private bool m_IsPlayingTutorial = false;
    
    // 有効トリガー(多重実行防止対策)
    private bool m_IsEnd;

    public bool IsEnd
    {
      get { return m_IsEnd; }
    }

    public int ListPanelDepth
    {
      get { return m_ListPanel.depth; }
      set { m_ListPanel.depth = value; }
    }

    //========================================================================
    /// <summary>
    /// [OK]ボタン
    /// </summary>
    public void onClickNext()
    {
      // Once the latch is set, repeat clicks return here; only setup clears it.
      if (m_IsEnd)
      {
        return;
      }

      m_IsEnd = true;

      // The button and its scale effect are disabled, and each child sprite and label is grayed so
      // the button looks inactive.
      m_Button.enabled = false;
      var Scale = m_Button.GetComponent<UIButtonScale>();
      if( Scale != null ){
        Scale.enabled = false;
      }
      for( var i = 0; i < m_Button.transform.childCount; i++ ){
        var Child = m_Button.transform.GetChild(i);
        if( Child == null ){
          continue;
        }
        var Img = Child.GetComponent<UISprite>();
        if( Img != null ){
          Img.color = Color.gray;
        }
        var Label = Child.GetComponent<UILabel>();
        if( Label != null ){
          Label.color = Color.gray;
        }
      }

      return;
    }

      public void setup(Rebirth1.Network.EndMissionResponse response)
      {
          // Sorts the response's own list in place by ascending priority value: Bonus (7) first,
          // then FirstClear (8), then Normal and any other type (9). List.Sort is not stable, so
          // items with the same priority may change order.
          response.MissionRewardList.Sort(
              (a, b) => { return convertRewardTypeToPriority(a.RewardType) - convertRewardTypeToPriority(b.RewardType); });

          // Re-arms the OK handler for this result; the button is hidden below, so it can't be
          // clicked until sequence shows it.
          m_IsEnd = false;

          // ボタン非表示
          m_Button.gameObject.SetActive(false);
          m_Window.gameObject.SetActive(true);

          // 獲得ギル値
          m_Window.setData(response.MissionRewardList);
          m_GilField.SetActive(true);
          // Digits are grouped, e.g. an AddGil of 1234567 shows as 1,234,567 under a culture that
          // uses comma separators.
          m_GilValue.text = string.Format("{0:#,0}", response.AddGil);
      }

      public int convertRewardTypeToPriority(GameEnum.RewardType type)
      {
          // Normal shares the default label, so it and any unlisted type get 9; lower values sort
          // earlier.
          switch (type)
          {
              case GameEnum.RewardType.Normal:
              default: return 9;
              case GameEnum.RewardType.FirstClear:return 8;
              case GameEnum.RewardType.Bonus:return 7;

          }
      }

    public IEnumerator sequence()
    {
      StartCoroutine(m_Window.coroutineOpen());
      // coroutineOpen sets IsOpened at its end, or at once when there are no items, so this loop
      // waits for every reveal to finish.
      while (!m_Window.IsOpened) { yield return null; }

      m_Button.gameObject.SetActive(true);

      //チュートリアルだったら
      if (isTutorial())
      {
        // Waiting on the tutorial coroutine means sequence itself ends only after the tutorial
        // overlay closes.
        yield return StartCoroutine(tutorialSequence());
      }
    }

    public bool isTutorial()
    {
      // Both conditions must hold: the tutorial is forced and this is the prologue mission.
      return (cBattleParam.IsTutorialForce() && cBattleParam.IsPrologueMission());
    }

    public void onClick_TutorialFilter()
    {
      m_IsPlayingTutorial = false;
    }

    public IEnumerator tutorialSequence()
    {
      if (m_TutorialWindow == null)
      {
        yield break;
      }

      var CameraObj = GameObject.Find ("GameManager/CameraGUI3D");
      float CameraDepth = 0;
      if (CameraObj != null)
      {
        Camera GuiCamera = (Camera)CameraObj.GetComponent("Camera");
        CameraDepth = GuiCamera.depth;
        // The GUI camera's depth is dropped to 0 while the overlay shows and restored afterwards;
        // if the object isn't found, the depth is left alone.
        GuiCamera.depth = 0;
      }
      m_IsPlayingTutorial = true;
      m_TutorialWindow.SetActive(true);
      // Waits frame by frame until onClick_TutorialFilter clears the flag.
      while (m_IsPlayingTutorial)
      {
        yield return null;
      }
      m_TutorialWindow.SetActive(false);

      if (CameraObj != null)
      {
        Camera GuiCamera = (Camera)CameraObj.GetComponent("Camera");
        GuiCamera.depth = CameraDepth;
      }
      yield return null;
    }
  }
}
