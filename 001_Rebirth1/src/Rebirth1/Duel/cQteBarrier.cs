/*
 * Runs the player's guard barrier during a duel QTE. start() spawns the body and screen effects,
 * and addTimingData() supplies the timing entries. After that, each unpaused update() adds an
 * mbQteGuard to a holder object once the accumulated time reaches an entry's EndTime. A Good or
 * Perfect result from that guard raises the barrier for the entry's HoldTime. While the barrier is
 * up, getDamageRatio() returns the QTE guard coefficient, and hit() spawns hit effects and shakes
 * the two screen shields. The shield helpers share the m_RestTime and m_ShakeTime timers and the
 * static IsBarrierOn flag, and end() destroys what was spawned before clean() drops the prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Custom;

namespace Rebirth1.Duel
{
  /// <summary>
  /// Callers drive this object from outside: start(), then addTimingData(), then update() every
  /// frame, and finally end() and clean(). update() needs start() to have created the holder object
  /// and addTimingData() to have allocated the per-entry arrays before it runs.
  /// </summary>
  public class cQteBarrier
  {
    #region Private Fields
    /// <summary>バリアループアニメ時間</summary>
    private const float SHAKE_TIME = 1.25f;

    /// <summary>緑丸表示までの時間</summary>
    private float m_TapTime;
    /// <summary>バリア生存時間</summary>
    private float m_RestTime;
    /// <summary>バリアループアニメカウンタ</summary>
    private float m_ShakeTime;

    /// <summary>緑丸表示用パラメータ</summary>
    private cQtePlayData[] m_TimingDatas;

    /// <summary>自キャラバリア緑丸タッチ用クラス</summary>
    private mbQteGuard[] m_GuardQtes;

    /// <summary>緑丸がタッチされたか</summary>
    private bool[] m_OpenFlags;

    /// <summary>臨時親オブジェクト</summary>
    private GameObject m_Parent;

    /// <summary>必殺技防御時のバリアエフェクト表示用</summary>
    private List<GameObject> m_HitBarriers;

    /// <summary>自キャラバリアエフェクトオブジェクト</summary>
    private GameObject m_ActiveBarrier;

    /// <summary>2D画面用バリアオブジェクト</summary>
    private GameObject m_ScreenEffectRight;

    /// <summary>2D画面用バリアオブジェクト</summary>
    private GameObject m_ScreenEffectLeft;

    //プレハブ
    private GameObject m_HitPrefab;
    /// <summary>
    /// The constructor loads the prefabs once, and they are reused across start()/end() cycles
    /// until clean() drops them.
    /// </summary>
    private GameObject m_BarrierPrefab;
    /// <summary>
    /// start() clones this prefab twice, once for each side of the screen.
    /// </summary>
    private GameObject m_ScreenEffectPrefab;
    private GameObject m_ScreenReactionPrefab;//バリアで受けているときに3D画面で「ガードbreak」表記

    /// <summary>ガード情報表記オブジェクト</summary>
    private GameObject m_Info;

    /// <summary>プレイヤーキャラがバリア状態か</summary>
    private bool m_IsBarrier;

    /// <summary>この処理最初のフレームか</summary>
    private bool m_FirstFrame;

    /// <summary>緑丸がタッチされたか</summary>
    private bool m_Tapped;
    #endregion

    #region UnityEvent
    /// <summary>セットアップ</summary>
    public cQteBarrier()
    {
      //プレハブ取得
      m_HitPrefab = cResources.Load("Assets/Fixdata/Alfa/Effect/Prefab/Duel/DemoSte/Qte/Eff_GuardHit_00.prefab") as GameObject;
      m_BarrierPrefab = cResources.Load("Assets/Fixdata/Alfa/Effect/Prefab/Duel/DemoSte/Qte/Eff_Guard_00.prefab") as GameObject;
      m_ScreenEffectPrefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_guard_interaction_02.prefab") as GameObject;
      m_ScreenReactionPrefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_guard_NumberBackground_00.prefab") as GameObject;

      // The list is allocated here and again in start(), because end() sets it to null.
      m_HitBarriers = new List<GameObject>();
    }

    /// <summary>action開始</summary>
    public void start()
    {
      // Restarts the clock that every entry's EndTime is measured against.
      m_TapTime = 0f;
      m_FirstFrame = true;
      m_Tapped = false;
      if (m_HitBarriers == null)
      {
        m_HitBarriers = new List<GameObject>();
      }

      //自キャラバリアオブジェクト
      GameObject player = Common.Player.getGameObject();
      if (player != null)
      {
        // The body barrier follows the "Hips" bone. If there is no player or no such bone,
        // m_ActiveBarrier is never created and update() skips its visibility step.
        GameObject bone = Common.FindOffspring(player, "Hips");
        if (bone != null)
        {
          //オブジェクト作成
          Utility.destroy(ref m_ActiveBarrier);
          // Any barrier left over from an earlier start() has just been destroyed before this new
          // one is cloned.
          m_ActiveBarrier = GameObject.Instantiate(m_BarrierPrefab, bone.transform.position, bone.transform.rotation) as GameObject;
          //親子関係適用
          m_ActiveBarrier.transform.parent = bone.transform;
          //非表示
          m_ActiveBarrier.SetActive(false);
        }
      }

      //画面バリアオブジェクト
      m_ScreenEffectRight = GameObject.Instantiate(m_ScreenEffectPrefab) as GameObject;
      // The right copy gets a negative x scale, which mirrors the same prefab that the left copy
      // uses unflipped.
      m_ScreenEffectRight.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
      cLayout.SetScale(m_ScreenEffectRight.transform);
      // Both copies share y 320 and z 1000 and differ only in their anchor side and x offset.
      cLayout.SetPosition(m_ScreenEffectRight.transform, eLayout.RIGHT, 773f, 320f, 1000f);
      //left側（上のオブジェクトを参考）
      m_ScreenEffectLeft = GameObject.Instantiate(m_ScreenEffectPrefab) as GameObject;
      m_ScreenEffectLeft.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
      cLayout.SetScale(m_ScreenEffectLeft.transform);
      cLayout.SetPosition(m_ScreenEffectLeft.transform, eLayout.LEFT, 80.0f, 320f, 1000f);

      //Update処理用
      m_Parent = new GameObject("DuelBarrier");
    }

    /// <summary>データ設定</summary>
    public void addTimingData(cQtePlayData[] datas)
    {
      m_TimingDatas = datas;

      if (datas != null)
      {
        // The per-entry arrays are sized to match the data. A null argument leaves the old arrays
        // in place but nulls m_TimingDatas, which turns off the entry loop in update().
        m_GuardQtes = new mbQteGuard[datas.Length];
        m_OpenFlags = new bool[datas.Length];
      }
    }

    /// <summary>終了処理</summary>
    public void end()
    {
      m_TimingDatas = null;

      if (m_GuardQtes != null)
      {
        // Each guard is a component on m_Parent, so they are destroyed one by one before the
        // holder itself goes further down.
        for (int ii = 0; ii < m_GuardQtes.Length; ii++)
        {
          if (m_GuardQtes[ii] != null)
          {
            m_GuardQtes[ii].destroy();
          }
        }
        m_GuardQtes = null;
      }

      Utility.destroy(ref m_ActiveBarrier);
      if (m_HitBarriers != null)
      {
        // Walking backwards lets RemoveAt shift the list without skipping any entry; null slots
        // are passed over.
        for (int ii = m_HitBarriers.Count - 1; ii >= 0; ii--)
        {
          if (m_HitBarriers[ii] == null)
          {
            continue;
          }
          Object.Destroy(m_HitBarriers[ii]);
          m_HitBarriers.RemoveAt(ii);
        }
        m_HitBarriers = null;
      }
      Utility.destroy(ref m_ScreenEffectRight);
      Utility.destroy(ref m_ScreenEffectLeft);

      Utility.destroy(ref m_Parent);
      Utility.destroy(ref m_Info);
    }

    /// <summary>参照していたアセットを解放</summary>
    public void clean()
    {
      // After this, start() and hit() have no prefab left to clone, so clean() belongs after their
      // last use.
      m_HitPrefab = null;
      m_BarrierPrefab = null;
      m_ScreenEffectPrefab = null;
      m_ScreenReactionPrefab = null;
    }

    /// <summary>Update呼び出し用</summary>
    public void update()
    {
      // While paused, no timer moves, so the barrier lifetime, the shake and all entry timing
      // freeze.
      if(cPauseManager.isPause == true)
      {
        return;
      }
      //バリアループタイム進行
      if (m_IsBarrier)
      {
        // The lifetime comes from the entry's HoldTime in openBarrier(). When it runs out, the
        // barrier flag drops and both shields play their closing animation.
        m_RestTime -= Time.deltaTime;
        if (m_RestTime <= 0.0f)
        {
          m_IsBarrier = false;
          //バリアオフ
          closeShield(m_ScreenEffectRight);
          closeShield(m_ScreenEffectLeft);
        }
      }
      //アニメ再生開始
      if (m_ShakeTime > 0.0f)
      {
        // hit() sets this timer to SHAKE_TIME; when it expires, both shields replay their opening
        // animation.
        m_ShakeTime -= Time.deltaTime;
        if (m_ShakeTime <= 0.0f)
        {
          openShield(m_ScreenEffectRight);
          openShield(m_ScreenEffectLeft);
        }
      }

      m_TapTime += Time.deltaTime;

      //ガード用QTE表示
      if (m_TimingDatas != null)
      {
        for (int ii = 0; ii < m_TimingDatas.Length; ii++)
        {
          if (m_TimingDatas[ii] == null)
          {
            continue;
          }
          // An entry's guard is created once, on the first frame m_TapTime reaches its EndTime.
          // For example, an EndTime of 3.0 creates it on the first update after 3 unpaused
          // seconds.
          if (m_GuardQtes[ii] == null && m_TapTime >= m_TimingDatas[ii].EndTime)
          {
            // If an earlier barrier still has rest time, its shields close here. closeShield()
            // zeroes m_RestTime, so on the next update the countdown goes below zero and clears
            // m_IsBarrier.
            m_GuardQtes[ii] = m_Parent.AddComponent<mbQteGuard>();
            //連続数字表示ならば呼ばれる
            if (m_RestTime > 0.0f)
            {
              //シールドを閉じる
              closeShield(m_ScreenEffectRight);
              closeShield(m_ScreenEffectLeft);
            }
          }
          else if (m_GuardQtes[ii] != null && m_GuardQtes[ii].isEnd() == true)
          {
            // isEnd() stays true on later frames, so this branch runs again every frame;
            // openBarrier() acts only once per entry because of m_OpenFlags. A Miss or any other
            // result leaves the barrier down.
            switch(m_GuardQtes[ii].getResult())
            {
              case cQuickTimeAction.eResult.Good:
              case cQuickTimeAction.eResult.Perfect:
                openBarrier(ii);
                break;
            }
          }
        }
      }

      //バリアオブジェクトの表示・非表示
      if (m_ActiveBarrier != null)
      {
        // The body barrier's visibility follows m_IsBarrier every frame, so other code only has to
        // change the flag.
        m_ActiveBarrier.SetActive(m_IsBarrier);
      }

      m_FirstFrame = false;
    }

    /// <summary>バリア展開</summary>
    private void openBarrier(int index)
    {
      if (m_OpenFlags == null)
      {
        return;
      }

      index = Mathf.Clamp(index, 0, m_OpenFlags.Length - 1);

      // Each entry can raise the barrier only once. procSkip() also sets this flag to block
      // entries that were skipped over.
      if (m_OpenFlags[index] == true)
      {
        return;
      }

      // A later entry overwrites the remaining time rather than adding to it.
      m_RestTime = m_TimingDatas[index].HoldTime;
      m_IsBarrier = true;
      openShield(m_ScreenEffectRight);
      openShield(m_ScreenEffectLeft);
      m_OpenFlags[index] = true;

      //必殺技軽減表記
      string msg = Localization.Get("Text_On_QTE_Barrier_Shield");
      float ratio = m_GuardQtes[index].getDamageRatio();
      // The guard's ratio is rounded to a whole percent and shown as a change from 100. For
      // example, a ratio of 0.7 gives floor(70.5) = 70, and then -30 goes into the localized
      // message.
      int percent = Mathf.FloorToInt(ratio * 100.0f + 0.5f);
      percent -= 100;
      m_Info = mbAbilityInfo.create(string.Format(msg, percent), 1);
      if (m_Info != null)
      {
        Vector3 pos = m_Info.transform.position;
        // Only z is changed; x and y stay where mbAbilityInfo.create placed the notice.
        pos.z = -750f;
        m_Info.transform.position = pos;
      }
    }

    /// <summary>ダメージ係数取得</summary>
    public float getDamageRatio()
    {
      // While the barrier is up, the shared QTE guard coefficient from cBattleParam applies;
      // otherwise the factor is 1.
      if (m_IsBarrier == true)
      {
        return cBattleParam.dmgCoefficientQteGuard;
      }
      return 1.0f;
    }

    /// <summary>敵攻撃保護対象か？</summary>
    public static bool IsBarrierOn
    {
      // The flag is static, so all instances share it. Each openShield() call sets it and each
      // closeShield() call clears it, with no counting.
      get;
      set;
    }

    /// <summary>必殺技の攻撃を受ける</summary>
    /// <param name="pos">エフェクト表示位置</param>
    public void hit(Vector3 pos)
    {
      // A hit while no barrier is up does nothing here.
      if (m_IsBarrier == true)
      {
        //自キャラバリア部位取得
        GameObject player = Common.Player.getGameObject();
        if (player != null)
        {
          //自キャラバリアエフェクトオブジェクト
          GameObject bone = Common.FindOffspring(player, "Hips");
          if (bone != null)
          {
            // Each hit spawns a new effect parented to the hips. The effects are kept in
            // m_HitBarriers so that end() can destroy them.
            GameObject barrier = GameObject.Instantiate(m_HitPrefab, bone.transform.position, bone.transform.rotation) as GameObject;
            //親子関係適用
            barrier.transform.parent = bone.transform;
            //データ保存
            m_HitBarriers.Add(barrier);

            //バリアの色変更
            ParticleSystem[] renders = barrier.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem r in renders)
            {
              if (r == null)
              {
                continue;
              }
              // Every particle system in the effect is tinted pale blue (0.75, 0.75, 1).
              r.startColor = new Color(0.75f, 0.75f, 1.0f, 1.0f);
            }
          }
        }

        //2Dでのエフェクト表示
        GameObject eff = GameObject.Instantiate(m_ScreenReactionPrefab) as GameObject;
        // pos is a layout coordinate anchored to the screen centre. This reaction effect is not
        // kept in any field.
        cLayout.SetPosition(eff.transform, eLayout.CENTER, pos.x, pos.y, pos.z);
        eff.transform.localScale = new Vector3(0.45f, 0.45f, 1.0f);
        cLayout.SetScale(eff.transform);

        // Each hit restarts SHAKE_TIME, so rapid hits keep postponing the replayed opening
        // animation.
        shakeShield(m_ScreenEffectRight);
        shakeShield(m_ScreenEffectLeft);
      }
    }

    /// <summary>画面バリア展開</summary>
    private void openShield(GameObject obj)
    {
      if (obj == null){ return; }
      IsBarrierOn = true;

      Vector3 pos = obj.transform.position;
      // Opening moves the shield to z -100; start() created it at z 1000.
      pos.z = -100f;
      obj.transform.position = pos;

      //バリアオブジェクトのエフェクトデータ取得
      var anim = obj.GetComponentsInChildren<Animation>();
      // An empty set of Animation components is handled the same way as none at all.
      if (anim == null) { return; }
      if (anim.Length <= 0) { return; }
      foreach (Animation a in anim)
      {
        if (a == null) { continue; }

        a.Play("Eff_qte_guard_interaction_02_in");
      }
    }

    /// <summary>画面バリアシェイク</summary>
    private void shakeShield(GameObject obj)
    {
      if (obj == null){ return; }
      m_ShakeTime = SHAKE_TIME;

      //バリアオブジェクトのエフェクトデータ取得
      var anim = obj.GetComponentsInChildren<Animation>();
      if (anim == null) { return; }
      if (anim.Length <= 0) { return; }
      foreach (Animation a in anim)
      {
        if (a == null) { continue; }

        // The guard clip plays now and the opening clip is queued after it; update() calls
        // openShield() again once SHAKE_TIME has passed.
        a.Play("Eff_qte_guard_interaction_02_guard");
        a.PlayQueued("Eff_qte_guard_interaction_02_in");
      }
    }

    /// <summary>シールドを閉じる</summary>
    private void closeShield(GameObject obj)
    {
      if (obj == null) { return; }
      // Closing also clears both timers. That cancels any pending reopen after a shake and leaves
      // the barrier countdown at zero.
      IsBarrierOn = false;
      m_ShakeTime = 0.0f;
      m_RestTime = 0.0f;

      //バリアオブジェクトのエフェクトデータ取得
      var anim = obj.GetComponentsInChildren<Animation>();
      if (anim == null) { return; }
      if (anim.Length <= 0) { return; }
      foreach (Animation a in anim)
      {
        if (a == null) { continue; }

        a.Play("Eff_qte_guard_interaction_02_out");
      }
    }
    #endregion
    #region TimeSkip処理
    /// <summary>時間のスキップ</summary>
    public void procSkip(float time)
    {
      // Entries whose EndTime is at or before the skip target and whose guard was never created
      // are marked as opened, so they can never raise the barrier later. m_TapTime is not advanced
      // here, and m_OpenFlags must already be allocated by addTimingData().
      if (m_TimingDatas != null)
      {
        for (int ii = 0; ii < m_TimingDatas.Length; ii++)
        {
          if (m_TimingDatas[ii] == null) { continue; }

          //まだQTE緑丸が一時的にも開かれていない状態でおけば開く
          if (m_OpenFlags[ii] == false && m_GuardQtes[ii] == null && time >= m_TimingDatas[ii].EndTime)
          {
            //開かれた設定
            m_OpenFlags[ii] = true;
            //まだ開いてないのでバリアオフ
            m_IsBarrier = false;
          }
        }
      }
    }
    #endregion
  }
}
