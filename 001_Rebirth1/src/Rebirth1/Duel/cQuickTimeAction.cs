/*
 * Base for a timed QTE. update() adds to m_Time every frame. In Wait it calls startAction() once
 * m_Time passes m_StartTime and moves to Action. Action runs updateAction() until a subclass sets
 * m_ActionEnd. End then runs updateEnd() every frame. setEndTime() derives the start time from the
 * action length, addRatio() forwards nonzero multipliers to a linked cQteInfomation, and
 * popupCompliment() spawns a rating prefab.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
  /// <summary>クイックタイム演出クラス</summary>
  public abstract class cQuickTimeAction
  {
    #region Enums
    /// <summary>攻撃時の状態クラス</summary>
    public enum ePhase
    {
      /// <summary>
      /// The order matters here, because update() advances the phase with m_Phase++.
      /// </summary>
      Wait = 0,
      Action,
      End
    }

    /// <summary>演出結果</summary>
    public enum eResult
    {
      None = 0,
      Miss,
      Good,
      Perfect,
      /// <summary>
      /// Max only bounds the valid results; popupCompliment() rejects both None and Max.
      /// </summary>
      Max
    }
    #endregion

    #region Private Fields
    /// <summary>行動終了時間。</summary>
    protected float m_EndTime;
    /// <summary>行動開始時間。</summary>
    protected float m_StartTime;
    /// <summary>行動所要時間。</summary>
    protected float m_ActionTime;

    /// <summary>フェーズ</summary>
    protected ePhase m_Phase;
    /// <summary>演出時の結果</summary>
    protected eResult m_Result;
    /// <summary>再生時間</summary>
    protected float m_Time;
    /// <summary>アクションを終了します。</summary>
    protected bool m_ActionEnd;

    /// <summary>ダメージ表記</summary>
    private cQteInfomation m_Info;

    /// <summary>タイミング種類</summary>
    protected eQteType m_Type;
    #endregion

    #region UnityEvent
    /// <summary>基本処理</summary>
    public virtual void update()
    {
      m_Time += Time.deltaTime;

      switch (m_Phase)
      {
      case ePhase.Wait:
        // The comparison is strict, so startAction() runs on the first frame where m_Time exceeds
        // m_StartTime.
        if (m_Time > m_StartTime)
        {
          startAction();
          m_Phase++;
        }
        break;
      case ePhase.Action:
        updateAction();
        if (m_ActionEnd)
        {
          m_Phase++;
        }
        break;
      case ePhase.End:
        updateEnd();
        break;
      }
    }

    /// <summary>開始処理</summary>
    protected abstract void startAction();

    /// <summary>毎フレーム処理</summary>
    protected abstract void updateAction();

    /// <summary>終了時の毎フレーム処理</summary>
    protected virtual void updateEnd()
    {
    }

    /// <summary>破棄</summary>
    public virtual void clear()
    {
    }

    /// <summary>オンGUI</summary>
    public abstract void onGUI();

    /// <summary>現在のフェイズを取得</summary>
    public virtual ePhase getPhase()
    {
      return m_Phase;
    }

    /// <summary>演出結果を取得</summary>
    public virtual eResult getResult()
    {
      return m_Result;
    }

    /// <summary>演出終了時間を設定</summary>
    public virtual void setEndTime(float time)
    {
      m_EndTime = time;
      // m_ActionTime must be set before this call. For example, an end time of 5.0 with an action
      // time of 1.5 gives a start time of 3.5.
      m_StartTime = m_EndTime - m_ActionTime;
    }

    /// <summary>ダメージ表記生成済みのデータをセットしてもらう</summary>
    /// <param name="info">表記オブジェクト</param>
    public void linkInfomation(cQteInfomation info)
    {
      m_Info = info;
    }

    /// <summary>表記にidで連動した倍率を加算する</summary>
    /// <param name="ratio">倍率</param>
    protected void addRatio(float ratio)
    {
      // A zero ratio would still restart the display's scale pop, so it is dropped here.
      if (ratio == 0.0f)
      {
        return;
      }

      //表記オブジェクト渡されていれば連動
      if (m_Info != null)
      {
        m_Info.addRatio(ratio);
      }
    }
    #endregion

    /// <summary>タイミング種類を設定</summary>
    public void setType(eQteType type)
    {
      m_Type = type;
    }

    /// <summary>プレイヤー攻撃突撃か？</summary>
    protected bool isPlayerAttack()
    {
      // Only PlayerAttack_EasyTap counts as a player attack; every other type returns false.
      switch (m_Type)
      {
      case eQteType.PlayerAttack_EasyTap:
        return true;
      }
      return false;
    }

    #region Static
    /// <summary>QTE評価を表示(プレファブ）</summary>
    public static GameObject popupCompliment(eResult result, eLayout layout, Vector3 pos)
    {
      if (result <= eResult.None || result >= eResult.Max)
      {
        return null;
      }

      // The path is built from the enum name, so each result from Miss to Perfect needs its own
      // prefab named after it.
      string path = "Assets/ABResources/Duel/qte/qte2d" + result.ToString() + ".prefab";
      GameObject obj = cResources.Load(path) as GameObject;

      GameObject eff = GameObject.Instantiate(obj) as GameObject;
      cLayout.SetPosition(eff.transform, layout, pos.x, pos.y, pos.z);
      cLayout.SetScale(eff.transform);

      return eff;
    }
    #endregion
  }
}
