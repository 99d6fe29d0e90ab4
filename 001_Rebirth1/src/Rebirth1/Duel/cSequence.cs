/*
 * Runs the duel scene as a small state machine over eSequence statuses, each backed by a
 * cDuelPhase object. The constructor picks the first status from mbDuelMode.SceneReservation, or
 * None when Common.Debugger exists. In normal play, update drives the current phase until isEnd,
 * then calls end, asks getNextPhase and switches through changePhase, which builds the phase,
 * reloads effects, and starts and updates it in the same call. In debugger mode, update instead
 * hands control to changeDemo, which rebuilds a phase from the debugger's selected demo using
 * fixed battle data. m_Status and m_CurrentPhase are the shared state between these paths, and
 * getPhase exposes m_Status.
 */
namespace Rebirth1.Duel {
    using Chase;
    using GM;
    using Sys;
    using UnityEngine;
    //============================================================================
    // ■ バトルシーン進行クラス
    //----------------------------------------------------------------------------
    //  バトルシーンの進行を行うクラスです。
    //  シーン進行や初期化や終了処理、描画の設定などを行います。
    //============================================================================
    public class cSequence {
        //--------------------------------------------------------------------------
        // ● ステータス
        //--------------------------------------------------------------------------
        private eSequence m_Status;
        //--------------------------------------------------------------------------
        // ● フェイズ
        //--------------------------------------------------------------------------
        private cDuelPhase m_CurrentPhase;
        //--------------------------------------------------------------------------
        // ● 敵ターンフラグ
        //--------------------------------------------------------------------------
        private bool m_EnemyTurn = true;
        //--------------------------------------------------------------------------
        // ● 開発用デバッグデモ
        //--------------------------------------------------------------------------
        private mbDuelDemoDebugger.eDemo m_DebugDemo = mbDuelDemoDebugger.eDemo.Invalid;
        //--------------------------------------------------------------------------
        // ● コンストラクタ
        //--------------------------------------------------------------------------
        public cSequence() {
            // A leftover limit break caption singleton is closed and cleared before any phase
            // begins.
            if (mbLimitBreakCaption.Instance != null) {
                mbLimitBreakCaption.Instance.close();
                mbLimitBreakCaption.Instance = null;
            }
            // Initialize runs first in both modes: it clears the phase, sets 60 fps and records a
            // status, so the switch below always differs from it and takes effect.
            changePhase(eSequence.Initialize);
            if (Common.Debugger == null) {
                switch (mbDuelMode.SceneReservation) {
                case eDuelScene.Lose:
                    // 即負け
                    Common.Result = eBattleResult.Lose;       // 喧嘩別れ
                    changePhase(eSequence.Result);
                    cScreen.FadeIn(0.25f);
                    break;
                case eDuelScene.Win:
                    // 即ミッションコンプリート
                    Common.Result = eBattleResult.MissionComplete;  // ミッションコンプリート
                    changePhase(eSequence.Result);
                    cScreen.WhiteIn(0.25f);
                    break;
                case eDuelScene.LiteWin:
                    // 即パス
                    Common.Result = eBattleResult.Win;         // 短編クリア
                    changePhase(eSequence.Result);
                    cScreen.WhiteIn(0.25f);
                    break;
                case eDuelScene.MissionStart:
                    // The MissionStart chase entry is preloaded before the MissionStart phase is
                    // created and started.
                    mbDuelMode.preloadChaseScene(eChaseEntry.MissionStart);
                    cScreen.FadeIn();
                    changePhase(eSequence.MissionStart);
                    cScreen.FadeIn(0.25f);
                    break;
                case eDuelScene.PlayerAttack: // リミットブレイクダメージ計算
                case eDuelScene.EnemyAttack:
                    // calcDamage must come first: it fills Common.CalcData, and
                    // changePhase(Battle) starts and updates cPhaseBattleDemo within the same
                    // call.
                    calcDamage();
                    changePhase(eSequence.Battle);
                    cScreen.FadeIn(0.125f);
                    break;
                default:
                    changePhase(eSequence.MissionStart);
                    cScreen.FadeIn(0.25f);
                    break;
                }
            } else {
                // None has no case in changePhase, so the phase stays null from Initialize until
                // changeDemo builds one in update.
                changePhase(eSequence.None);
            }
        }
        //--------------------------------------------------------------------------
        // ● フレーム更新
        //--------------------------------------------------------------------------
        public void update() {
            // In debugger mode, phases are never advanced through getNextPhase or ended here;
            // changeDemo ends the old phase only when the demo changes.
            if (Common.Debugger != null) {
                if (m_CurrentPhase != null) {
                    // アプデ
                    m_CurrentPhase.update();
                    // フェイズ終了？
                    if (m_CurrentPhase.isEnd()) {
                        // Resetting to Invalid makes the changeDemo call just below see a
                        // difference and rebuild the same demo, so a finished demo restarts for as
                        // long as the debugger keeps it selected.
                        m_DebugDemo = mbDuelDemoDebugger.eDemo.Invalid;
                        Common.EffectManager.reload();
                    }
                }
                changeDemo(Common.Debugger.Demo);
                return;
            }
            // A null phase, as after Initialize or Finalize, leaves nothing to run.
            if (m_CurrentPhase == null) {
                return;
            }
            // ここからがメインループのアプデ
            m_CurrentPhase.update();
            if (m_CurrentPhase.isEnd()) {
                // フェイズ終了
                m_CurrentPhase.end();
                // 次のフェイズを聞いてみる
                eSequence next = m_CurrentPhase.getNextPhase();
                // If a phase names its own status as next, e.g. Result ending into Result,
                // clearing m_Status to None stops changePhase's same-status guard from skipping. A
                // fresh phase object of that kind is then built.
                if (m_Status == next) {
                    m_Status = eSequence.None;
                }
                // Victory advances to the next stage: stage and round are restarted, the enemy
                // reloaded behind a full fade, and a new MissionStart phase starts. The
                // changePhase(next) that follows then repeats the same status and keeps it.
                if (next == eSequence.Victory) {
                    next = eSequence.MissionStart;
                    cBattleParam.StageNext();
                    cBattleParam.StageStart();
                    cBattleParam.RoundStart();
                    cScreen.FadeSet(1.0f);
                    Common.reloadEnemy();
                    cScreen.FadeIn();
                    changePhase(eSequence.MissionStart);
                    mbDuelMode.preloadChaseScene(eChaseEntry.MissionStart);
                }
                // 指定した次のフェーズへ
                changePhase(next);
            }
        }
        //--------------------------------------------------------------------------
        // ● OnGUI
        //--------------------------------------------------------------------------
        public void onGUI() {
            // Drawing is forwarded only while a phase exists.
            if (m_CurrentPhase == null) {
                return;
            }
            m_CurrentPhase.onGUI();
        }
        //--------------------------------------------------------------------------
        // ● フェイズ変更
        //--------------------------------------------------------------------------
        private void changePhase(eSequence phase) {
            // Same-status requests are no-ops; update relies on this after Victory and works
            // around it when a phase repeats itself.
            if (m_Status == phase) {
                return;
            }
            m_Status = phase;

            switch (m_Status)
            {
            // Initialize and Finalize create no phase and only set the frame rate, 60 or 30 fps;
            // Finalize also restores Time.timeScale to 1.
            case eSequence.Initialize:
                m_CurrentPhase = null;
                Application.targetFrameRate = 60;
                break;
            case eSequence.Battle:
                m_CurrentPhase = new cPhaseBattleDemo();
                break;
            case eSequence.Result:
                m_CurrentPhase = new cPhaseResult();
                break;
            case eSequence.MissionStart:
                m_CurrentPhase = new cPhaseMissionStart();
                break;
            case eSequence.Finalize:
                m_CurrentPhase = null;
                Application.targetFrameRate = 30;
                Time.timeScale = 1;
                break;
            }
            // Effects are reloaded on every real status change, including those that leave no
            // phase.
            Common.EffectManager.reload();
            if (m_CurrentPhase != null) {
                m_CurrentPhase.start();
                m_CurrentPhase.update(); // Startしたらすぐ更新しないと1frame分の空白が発生する。
            }
        }
        //--------------------------------------------------------------------------
        // ● デバッグフェイズ変更
        //--------------------------------------------------------------------------
        private void changeDemo(mbDuelDemoDebugger.eDemo demo) {
            // The same demo as last frame is a no-op; update forces a rebuild by resetting
            // m_DebugDemo to Invalid.
            if (demo == m_DebugDemo) {
                return;
            }
            // 現フェイズを終了
            if (m_CurrentPhase != null) {
                m_CurrentPhase.end();
            }
            // Demo values without a case, Invalid included, leave no phase after the old one has
            // ended.
            m_CurrentPhase = null;
            switch (demo) {
            // ミッション開始
            case mbDuelDemoDebugger.eDemo.MissionStart:
                m_CurrentPhase = new cPhaseMissionStart();
                break;
            // 敵撃破
            case mbDuelDemoDebugger.eDemo.defeat:
                Common.Result = eBattleResult.Win;
                m_CurrentPhase = new cPhaseResult();
                break;
            // ミッションクリア
            case mbDuelDemoDebugger.eDemo.mission_end:
                Common.Result = eBattleResult.MissionComplete;
                m_CurrentPhase = new cPhaseResult();
                break;
            // 勝利メッセージループ
            case mbDuelDemoDebugger.eDemo.end_loop:
                Common.Result = eBattleResult.MissionResult;
                m_CurrentPhase = new cPhaseResult();
                break;
            // 逃亡
            case mbDuelDemoDebugger.eDemo.escape:
                Common.Result = eBattleResult.TimeUp;
                m_CurrentPhase = new cPhaseResult();
                break;
            // 敗北
            case mbDuelDemoDebugger.eDemo.lose:
                Common.Result = eBattleResult.Lose;
                m_CurrentPhase = new cPhaseResult();
                break;
            // 敗北メッセージループ
            case mbDuelDemoDebugger.eDemo.lose_loop:
                Common.Result = eBattleResult.Regret;
                m_CurrentPhase = new cPhaseResult();
                break;
            // 敵攻撃 フォース
            case mbDuelDemoDebugger.eDemo.EnemyAttack:
                // Forced enemy attack: enemy slot 3, a fresh cCalcData with a fixed 10000 damage,
                // the enemy attacking and the player defending.
                Common.Enemy.setSlotRealNumber(3);
                Common.CalcData = new cCalcData();
                Common.CalcData.Attacker = Common.Enemy;
                Common.CalcData.Defender = Common.Player;
                Common.CalcData.Damage = 10000;
                m_CurrentPhase = new cPhaseBattleDemo();
                break;
            // 味方攻撃フォース(LB3)
            // 味方攻撃フォース(LB5)
            // 味方攻撃フォース(LB7)
            case mbDuelDemoDebugger.eDemo.PlayerAT_L3:
            case mbDuelDemoDebugger.eDemo.PlayerAT_L5:
            case mbDuelDemoDebugger.eDemo.PlayerAT_L7:
                // The slot comes from the enum's integer value as (int)demo - 7, so a demo value
                // of 9 gives slot 2.
                Common.Player.setSlotRealNumber((int)demo - 8 + 1);
                Common.CalcData = new cCalcData();
                Common.CalcData.Attacker = Common.Player;
                Common.CalcData.Defender = Common.Enemy;
                Common.CalcData.Damage = 10000;
                m_CurrentPhase = new cPhaseBattleDemo();
                break;
            // 味方アタック フォース （ラストリミットバースト）
            case mbDuelDemoDebugger.eDemo.LargeAttack:
                // LargeAttack and SupportAttack both use player slot 0; SupportAttack differs only
                // in also setting CalcData.Support.
                Common.Player.setSlotRealNumber(0);
                Common.CalcData = new cCalcData();
                Common.CalcData.Attacker = Common.Player;
                Common.CalcData.Defender = Common.Enemy;
                Common.CalcData.Damage = 10000;
                m_CurrentPhase = new cPhaseBattleDemo();
                break;
            // 補助攻撃
            case mbDuelDemoDebugger.eDemo.SupportAttack:
                Common.Player.setSlotRealNumber(0);
                Common.CalcData = new cCalcData();
                Common.CalcData.Attacker = Common.Player;
                Common.CalcData.Defender = Common.Enemy;
                Common.CalcData.Support  = Common.Support;
                Common.CalcData.Damage = 10000;
                m_CurrentPhase = new cPhaseBattleDemo();
                break;
            }
            Common.EffectManager.reload();
            if (m_CurrentPhase != null) {
                // Both combatants' game objects are reactivated before any demo phase starts.
                Common.Player.getGameObject().SetActive(true);
                Common.Enemy.getGameObject().SetActive(true);
                m_CurrentPhase.start();
                m_CurrentPhase.update(); // Startしたらすぐ更新しないと1frame分の空白が発生する。
            }
            // Recorded after the build, so the next frame's identical request returns early.
            m_DebugDemo = demo;
        }
        //--------------------------------------------------------------------------
        // ● ダメージ計算処理
        //    リミットブレイクカメラのダメージの呼び出し
        //--------------------------------------------------------------------------
        private void calcDamage() {
            cChaseAttackInfo.eEffectType effectType;
            cCalcData calcData = new cCalcData();
            // PlayerAttack uses the player limit-break formula, and any other reservation uses the
            // boss formula; only PlayerAttack and EnemyAttack call this. The returned damage is
            // cast to int.
            if (mbDuelMode.SceneReservation == eDuelScene.PlayerAttack) {
                calcData.Attacker = Common.Player;
                calcData.Defender = Common.Enemy;
                calcData.Damage = (int)cBattleDamage.calcDamage_PlayerLimitBreak(out effectType);
                calcData.EffectType = effectType;
            } else {
                calcData.Attacker = Common.Enemy;
                calcData.Defender = Common.Player;
                calcData.Damage = (int)cBattleDamage.calcDamage_BossLimitBreak(out effectType);
                calcData.EffectType = effectType;
            }
            // Element is forced to None whichever side attacks.
            calcData.Element = GameEnum.Element.None;
            Common.CalcData = calcData;
        }
        //--------------------------------------------------------------------------
        // ● 現在のフェイズを返す
        //--------------------------------------------------------------------------
        public eSequence getPhase() {
            // Returns None throughout debugger mode, since changeDemo never touches m_Status.
            return m_Status;
        }
    }
}
