/*
 * Holds the race-side part of cMakeMap: sound, voice and narration ID enums, a small race state
 * machine, per-player input queries, scoring of nice actions and chain kills, and the coroutines
 * that end the race and move to the Duel scene. setupRaceView builds the race view and moves
 * carried-over damage into HP, setting state INIT. OpeningSeq then fades in, runs the ready-go
 * display and switches to RACE through setRaceStat. Every scene-change coroutine first sets
 * CLOSING, which makes PlayerOperationOk false and so mutes the input getters. Each then preloads
 * "Duel", waits, stops the slide sound, calls SceneEnd and only then cSceneManager.Go.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Rebirth1;
using Rebirth1.Duel;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1_Debug;
using UnityEngine;

#region BikeSe
public partial class cMakeMap
{
    /// <summary>
    /// Bike sound IDs numbered from 0 in declaration order.
    /// </summary>
    public enum eACIDbike
    {
        SE_SLIDING_ROLL = 0,    //SE49バイクスライディングロール
        SE_SLIDING_ROLL_02,     //SE50バイクスライディングロール
        SE_BIKE_SLIDE,          //SE51バイクスライド
        SE_DAMAGE_ROADWALL_LOOP,    //SE52ロード衝突
        SE_CRASH_BLOCK,         //SE53障害物衝突
        SE_BIKE_JUMP,           //SE54バイクジャンプ
        SE_BIKE_LANDING,        //SE55バイク着陸
        SE_MOVE_START,          //SE56加速発進バイク
        SE_BIKE_CRASH,          //SE57バイク転倒ダメージ
        SE_BIKE_DRIFT_LOOP,     //SE82バイクドリフト
        SE_BIKE_SPIN_LOOP,      //SE111スピン音
    }
}
#endregion

#region AttackSe
public partial class cMakeMap
{
    /// <summary>
    /// Attack and system sound IDs, passed to GetAC to get the clip to play.
    /// </summary>
    public enum eACID
    {
        SE_GET_ENERGY = 0,          //SE01チャージ音
        SE_BIKE_BOOST,              //SE02ブースト
        SE_FEVER_GEAR_GET,          //SE11フィーバーギア先行入力完了
        SE_SWORD_SWISH01,           //SE19剣を使う弱攻撃01
        SE_SWORD_SWISH02,           //SE20剣を使う弱攻撃02
        SE_WALL_ATK_LOOP,           //SE23壁攻撃中、ブースト中
        SE_TUNNEL_LOOP,             //SE27トンネル走行中
        SE_BARRICADE_BREAK,       //SE46チャージ切替ギミック破壊,SE47ゲート・バリケード破壊
        SE_SUPER_WALLATK_LOOP,      //SE107リミットブレイク壁攻撃

        /// <summary>
        /// The explicit 9 equals the value it would get anyway after the nine entries above it, so
        /// the numbering runs without gaps from 0 to 18.
        /// </summary>
        SE_DODGE_SIGN = 9,          //SE40サイン音(閃き)
        SE_NICE_DODGE,              //SE48ナイスアクション
        SE_INTO_LIMIT_BREAK,        //SE65リミットブレイクゲージ100%
        SE_SYS_INFO,                //SE66NEWお知らせなど
        SE_SYS_RARE_POP,            //SE73レアドロップ出現
        SE_SYS_RARE_DROP,           //SE74レアドロップ取得
        SE_SYS_RARE_STORE,          //SE75レアドロップ保管所収納
        SE_SYS_DEBUFF_ICON,         //SE92デバフ発動時[発動を知らせるアイコン]
        SE_SYS_DEBUFF_DAMAGE,       //SE93デバフ発動時[味方ダメージ]
        SE_SYS_DEBUFF_DAMAGE_E      //SE94デバフ発動時[敵ダメージ]
    }
}
#endregion

#region CharacterVoice
public partial class cMakeMap
{
    /// <summary>
    /// Player voice IDs numbered from 0 in declaration order.
    /// </summary>
    public enum eVoicePlayer
    {
        VO_ATTACK_01 = 0,       //VO18攻撃1 
        VO_ATTACK_02,           //VO19攻撃2
        VO_ATTACK_03,           //VO20攻撃3
        VO_ATTACK_04,           //VO21攻撃4
        VO_ATTACK_FLY,          //VO24空中攻撃 
        VO_ATTACK_WALL,         //VO25壁攻撃
        VO_MATERIA_FIRE,        //VO69ファイア 
        VO_MATERIA_THUNDER,     //VO70サンダー
        VO_MATERIA_AERO,        //VO71エアロ
        VO_MATERIA_BLIZZARD,    //VO72ブリザド
        VO_MATERIA_COMET,       //VO73コメット
        VO_DAMAGE_01 ,          //VO32ダメージくらう
        VO_VOLUME,              //VO35ボリューム演出
        VO_LIMIT_BURST,         //VO56LB発動
        VO_MATERIA_DRAIN,       //VO95ドレイン
        VO_MATERIA_QUAKE,       //VO96クエイク
        VO_MATERIA_BIO,         //VO98バイオ
        VO_MATERIA_BARRIER      //VO100バリア
    }
}
#endregion

#region CharacterNarration
public partial class cMakeMap
{
    /// <summary>
    /// Narration IDs numbered 0 to 3, one per mission start.
    /// </summary>
    public enum eNaPlayer
    {
        NA_MISSION01 = 0,   //ナレK0101_ミッション01開始
        NA_MISSION02,       //ナレK0102_ミッション02開始
        NA_MISSION03,       //ナレK0103_ミッション03開始
        NA_MISSION04,       //ナレK0104_ミッション04開始
    }
}
#endregion

#region Pub
public partial class cMakeMap
{
    // レースステータス
    private enum eRaceStat
    {
        /// <summary>
        /// Set by setupRaceView, before OpeningSeq moves to OPENING.
        /// </summary>
        INIT,
        OPENING,
        /// <summary>
        /// Set only in setRaceStat, once the ready-go display is done.
        /// </summary>
        RACE,
        /// <summary>
        /// Set at the start of every scene-change coroutine; PlayerOperationOk returns false from
        /// then on.
        /// </summary>
        CLOSING,
    }
}
#endregion

#region Static
public partial class cMakeMap  // static
{
    /// <summary>
    /// Resets mission-wide static state. Unlike StageInit, it also restores the 180-second
    /// TIME_LIMIT and clears the mission binary rather than the stage binary.
    /// </summary>
    static public void MissionInit()
    {
        m_MissionBinary = null;
        m_BossKind = cChaseItem.eItemKind.NONE;
        m_ChaseTime = 0f;
        TIME_LIMIT = 180.0f;
    }
    
    // ステージ開始時の初期化
    static public void StageInit()
    {
        // Rare drop values are cleared here but not in MissionInit, so they last from one stage
        // start to the next.
        m_StageBinary = null;
        m_BossKind = cChaseItem.eItemKind.NONE;
        m_ChaseTime = 0f;
		RareDropVal1 = 0;
        RareDropVal2 = 0;
    }

	/// <summary>
	/// Static, so the reservation outlives this instance; setEntryFromDuelScene writes it and
	/// setupRaceView reads it.
	/// </summary>
	static public eChaseEntry EntryReservation {
        get { return s_EntryReservation; }
        set {
            s_EntryReservation = value;
        }
    }
    
    /// <summary>
    /// Only PlayerAttack and EnemyAttack change the reservation; MissionStart, Lose, Win and any
    /// other scene leave the earlier value as it was.
    /// </summary>
    private void setEntryFromDuelScene(Rebirth1.Duel.eDuelScene scene)
    {
        switch(scene)
        {
            case eDuelScene.PlayerAttack: EntryReservation = eChaseEntry.PlayerAttack; break;
            case eDuelScene.EnemyAttack:  EntryReservation = eChaseEntry.EnemyAttack; break;
            case eDuelScene.MissionStart: break;
            case eDuelScene.Lose:         break;
            case eDuelScene.Win:          break;
        }
    }
}
#endregion

#region Public
public partial class cMakeMap
{
	/// <summary>
	/// リミットブレイクのナイス演出追加
	/// </summary>
	public void incNiceDodgeCount(bool isCool = false, bool isGimmick = false)
    {
		// One-second throttle: after a call that passes at t=5.0, calls at t=5.6 are ignored and
		// the next one passes at t=6.0 or later. Ignored calls change no counts and play no sound.
		float t = Time.timeSinceLevelLoad;
		if (t < m_niceDodgeTime + 1f) {
			return;
		}
		m_niceDodgeTime = t;
		
		// なんちゃってリミットポイントを入手
        cChaseBullet0000 gameObjScript = new cChaseBullet0000(this.gameObject);
        // The limit amount depends on whether the action was cool and whether a gimmick caused it.
        // It is passed into a cChaseBullet0000 created at the player's X and Z and registered
        // through AddBullets.
        float limitval = cBattleParam.GetLimitPointOfNice(isCool, isGimmick);
        var obj = gameObjScript.EntryDirect(this.gameObject.transform, GetPlayerX(), 1f, GetPlayerZ(), WINNING_TIME_SCALE_START, limitval, 4);
        AddBullets(gameObjScript);

		// Niceアクションカウントを増加
		cBattleParam param = cBattleParam.instance;
		// Each accepted call adds to exactly one counter: cool actions or nice actions.
		if (isCool) {
			param.coolActionCount ++;
		} else {
			param.niceActionCount ++;
		}
		
        // ナイス! or クール! 演出
        m_raceView.launchCoolAction(isCool, GetPlayer());

		cChaseSe.PlaySlot(GetAC(eACID.SE_NICE_DODGE), false);
    }

	/// <summary>
	/// メッセージ表示
	/// </summary>
	public void launchMessage(int id, float lifeTime) {
		m_raceView.launchMessage(id, lifeTime);
	}
	
	/// <summary>
	/// メッセージ終了
	/// </summary>
	public void killMessage() {
		m_raceView.killMessage();
	}
    
    //指定のIDの敵がゴール対象か
    public bool IsGoalEnemy(int enemyId) {
        // Only the ENEMY goal type has goal enemies; any other goal returns false.
        if(m_MissionGoal == eMissionGoal.ENEMY) {
            if(m_GoalEnemy != null) {
                foreach(cChaseGoalEnemy goalEnemy in m_GoalEnemy) {
                    // An entry with enemyId 0 matches every enemy. An entry stops matching once it
                    // is full: goalCount 3 with defeatedCount 3 no longer counts, so the method
                    // returns true only while at least one matching entry still needs kills.
                    if(                                           //条件
                        (goalEnemy.enemyId == 0 ||                //特指定なしなら全ての敵が対象、指定があれば指定したIDが対象
                         goalEnemy.enemyId == enemyId) &&
                        goalEnemy.goalCount > goalEnemy.defeatedCount)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // リアルチェインキルの設定
    public eChainKill CountChainKill() {
        cBattleParam battleParam = cBattleParam.instance;
        // Pre-increment, so the first kill after a reset reports a chain of 1.
        int num = ++battleParam.chainKill;
        m_raceView.setChainNum(num);
        eChainKill kind = cBattlePlayerParam.getChainKill(num);
        // The chain number is always shown, but the chain-kill effect only fires when the count
        // maps to a kind other than NONE.
        if(kind != eChainKill.NONE) {
            m_raceView.launchChainKill(kind, GetPlayer());
        }
        return kind;
    }
    // チェイン数、リセット
    public void ResetChainKill() {
        // Sets the shared chain count back to zero, so the next CountChainKill starts again at 1.
        cBattleParam battleParam = cBattleParam.instance;
        battleParam.chainKill = 0;
    }
    
  
    /// <summary>
    /// Plays the sign sound three times, 0.5 s apart, so the sequence lasts about 1.5 s plus one
    /// frame. The busy flag stays set for the whole time.
    /// </summary>
    IEnumerator PlayActionGuideActionIE()
    {
		PlayActionGuideActionIEbusy = true;

        //３連続
        for (int i = 0; i < 3; i++ )
        {
            cChaseSe.PlaySlot(GetAC(eACID.SE_DODGE_SIGN), false);
            yield return new WaitForSeconds(0.5f);
        }

		yield return 0;
		PlayActionGuideActionIEbusy = false;

    }
    public void PlayActionGuideAction()
    {
        // Calls made while the sequence is still running are dropped, not queued, so the sounds
        // never overlap.
        if (PlayActionGuideActionIEbusy == false)
        {
            StartCoroutine(PlayActionGuideActionIE());
        }
    }

    // カメラアニメ系の都合でプレイヤー操作できない条件を求める
    public bool PlayerOperationOk() {
        // Input is allowed only while the special camera action is NORMAL or RESTART_ENEMY and the
        // race is not closing. The input getters below return 0 or false whenever this is false.
        bool ok = (m_ChaseCamera.SpecialCameraAction == cChaseCamera.eSpecialCameraAction.NORMAL
                || m_ChaseCamera.SpecialCameraAction == cChaseCamera.eSpecialCameraAction.RESTART_ENEMY);
        return ok && (m_raceStat != eRaceStat.CLOSING);
    }

}
#endregion

#region Private
public partial class cMakeMap
{
    /// <summary>
    /// Clears the static m_MakeMap references held by cChaseAttackInfo, cChaseSe and cChaseVoice so
    /// they no longer point at this destroyed instance, then releases the race view.
    /// </summary>
    private void OnDestroy() {
        cChaseAttackInfo.m_MakeMap = null;
        cChaseSe.m_MakeMap = null;
        cChaseVoice.m_MakeMap = null;
        if(m_raceView != null) {
            m_raceView.Destroy();
            m_raceView = null;
        }
    }
}
#endregion

#region PublicCtrl
public partial class cMakeMap
{
    //ブーストバースト
    public bool GetHandleBurst(int playerID)
    {
        if (playerID == 0)
        {
            // This returns before the flag is read, so a burst requested while input is blocked
            // stays pending until input is allowed again.
            if (PlayerOperationOk() == false)
            {
                return false;
            }

            //  前フレームでフラグONで
            //  今フレームがジャンプ中なら
            //  OFFにする
            bool result = m_FireLimitBurst;
            // Read-and-clear: a burst is reported at most once. The flag is cleared even when a
            // big jump then suppresses the result, so a burst requested during a big jump is lost.
            m_FireLimitBurst = false;
            if (ChasePlayer.BigJumping)
            {
                return false;
            }

            return result;
        }
        return false;
    }

    //ブーストスリップ
    public bool GetHandleSlip(int playerID)
    {
        if (playerID == 0)
        {
            // Only player 0 can slip; true while the slip wait timer is above zero.
            return (ChasePlayer.SlipWaitCount > 0f);
        }
        return false;
    }

    //速度（ブーストゲージ）
    public float GetHandleSpeed(int playerID)
    {
        if (playerID == 0)
        {
            // Returns 0 at minimum speed and grows in a straight line with the camera speed above
            // that minimum.
            return ((m_CameraSpeed - m_MinSpeed) * m_RateSpeed);
        }
        return 0f;
    }

    //左右入力
    public float GetHandleDir(int playerID)
    {
        if (playerID == 0)
        {
            if (PlayerOperationOk() == false)
            {
                return 0f;
            }
            // Returns the player's stored steering value, not a fresh read of the input.
            return m_ChasePlayer.SteerInputOld;
        }
        else if (playerID == 1)
        {
            // Player ID 1 is the boss; its steering comes from m_BossBehaviour, and it returns 0
            // when no boss exists.
            if (ChaseBoss != null)
            {
                return m_BossBehaviour.HandleDir();
            }
        }
        return 0f;
    }

    //Vボタン入力
    public float GetHandleV(int playerID)
    {
        if (playerID == 0)
        {
            if (PlayerOperationOk() == false)
            {
                return 0f;
            }

            // Jump wins over slide: +1 while the jump wait is running, otherwise -1 while the
            // slide wait is running, otherwise 0.
            if (JumpCountWait1 > 0f)
            {
                return 1f;
            }
            else if (SlideCountWait1 > 0f)
            {
                return -1f;
            }
        }
        else if (playerID == 1)
        {
            if (ChaseBoss != null)
            {
                // The boss uses the same scheme: +1 when jumping, -1 when sliding, jump checked
                // first.
                if (ChaseBoss.IsJumping())
                {
                    return 1f;
                }
                if (ChaseBoss.IsSliding())
                {
                    return -1f;
                }
            }
        }
        return 0f;
    }

    //ビッグジャンプ
    //return 0//実行なし 1=上 -1=下 
    public int GetHandleBigJump(int playerID)
    {
        if (playerID == 0)
        {
            if (BigJumping)
            {
                // Only during a big jump: 1 for a super jump, -1 otherwise; 0 when not big jumping
                // or for any other player.
                return (SuperJumping ? 1 : -1);
            }
        }
        return 0;
    }

    //上下入力
    public float GetHandleVertical(int playerID)
    {
        if (playerID == 0)
        {
            return m_ChasePlayer.GetHandleVertical();
        }
        return 0f;
    }

    //Xボタン入力
    public float GetHandleAttack(int playerID)
    {
        if (playerID == 0)
        {
            if (PlayerOperationOk() == false)
            {
                return 0f;
            }
            return m_ChasePlayer.GetHandleAttack();
        }
        return 0f;
    }

    //Xボタン入力（壁専用）
    public float GetHandleWallAttack(int playerID)
    {
        if (playerID == 0)
        {
            if (PlayerOperationOk() == false)
            {
                return 0f;
            }
            return m_ChasePlayer.GetHandleWallAttack();
        }
        return 0f;
    }
    //カウンター専用Xボタン入力
    public float GetHandleWallCounterAttack(int playerID)
    {
        if (playerID == 0)
        {
            if (PlayerOperationOk() == false)
            {
                return 0f;
            }
            return m_ChasePlayer.GetHandleWallCounterAttack();
        }
        return 0f;
    }


    public void TunnelSwitch(bool isin)
    {
        // The lighting component gets the tunnel flag on every call, even when the state has not
        // changed.
        if (m_SettingObj != null)
        {
            var beh = m_SettingObj.GetComponent<mbChaseSetLight>();
            if (beh != null)
            {
                beh.m_InTunnel = isin;
            }
        }

        // The loop sound starts or stops only when the tunnel state actually changes. The null
        // checks also stop a second loop from starting or a missing one from being stopped.
        if (m_InTunnel != isin)
        {
            //トンネルIN
            if (isin)
            {
                if (m_TunnelAS == null)
                {
                    m_TunnelAS = cChaseSe.PlayAtObj(this.gameObject, GetAC(eACID.SE_TUNNEL_LOOP), true, false);

                }
            }
            //トンネルOUT
            if (isin == false)
            {
                if (m_TunnelAS != null)
                {
                    m_TunnelAS.Stop();
                    m_TunnelAS = null;
                }
            }
            m_InTunnel = isin;
        }
    }

    public bool IsRaceStatRace() { return m_raceStat == eRaceStat.RACE; }

    public bool IsRaceStatClosing() { return m_raceStat == eRaceStat.CLOSING; }
}
#endregion

#region Scene
public partial class cMakeMap {
    /// <summary>
    /// Unlike ChangeSceneSeq, it waits one frame before starting the Duel preload and leaves pause
    /// enabled.
    /// </summary>
    IEnumerator ASAPSceneSeq(eDuelScene duelScene) {
        //コルーチンこの中で変更しないと外のコールバックが呼び出されない
        StartFadeOut(duelScene);
        m_raceStat = eRaceStat.CLOSING;

        mbDuelMode.SceneReservation = duelScene;
        // Both the Duel scene and the chase entry are reserved before the preload, so the next
        // scene and a later chase can read them.
        setEntryFromDuelScene(duelScene);

        yield return 0;

        cSceneManager.Preload("Duel");
        while (!cSceneManager.IsEndPreload()) {
            yield return 0;
        }

        // リミットブレイクのWAITを考慮
        if (mbLimitBreakCaption.Instance != null) {
            // If a limit-break caption exists, the scene change waits for it to reach its waiting
            // state instead of waiting for the fade to end.
            while (!mbLimitBreakCaption.Instance.isWaiting()) {
                yield return null;
            }
        }
        else {
            while (cScreen.IsFadeExec()) {
                yield return 0;
            }
        }

        // The slide sound is stopped just before SceneEnd in every scene-change coroutine.
        StopSe_BikeSlide();

        yield return 0;

        SceneEnd();

        //シーン移動
        cSceneManager.Go();
    }

    IEnumerator ChangeSceneWin() {
        m_raceStat = eRaceStat.CLOSING;
        // Results for the clear screen are written before any waiting, so later frames cannot
        // change the recorded time or distance.
        m_btlParam.clearTime = m_ChaseTime;
        m_btlParam.odoMeter = (long)m_OdoMeter;

        m_btlParam.clearTime = m_ChaseTime;
        // Damaged rate counts healing as damage taken too: hpMax 1000, hp 700, HealSum 200 gives
        // (200+300)/1000 = 0.5.
        m_btlParam.damagedRate = (float)(ChasePlayer.HealSum + m_btlPlayer.hpMax - m_btlPlayer.hp) / (float)m_btlPlayer.hpMax;
        
        if (m_MissionGoal == eMissionGoal.CONVOY) {
            // Only a CONVOY mission records the escorted target's damaged rate, using the same
            // formula with the boss behaviour's heal sum.
            m_btlParam.targetDamagedRate = (float)(m_BossBehaviour.HealSum + m_btlEnemy.hpMax - m_btlEnemy.hp) / (float)m_btlEnemy.hpMax;
        }

        // CCSはここで終了
        if (cDebugSetting.isCCSMenu) {
            cBattleParam.TutorialLogging(GameEnum.TutorialLogValue.PrologueMissionClear);
            cMissionEndBridge.Start(false);
        }
        //SEとBGMのストップ
        try
        {
            // Each stop call is wrapped on its own, so a failure in one only logs and never stops
            // the clear sequence.
            cSe.StopAll();
        }
        catch (Exception)
        {
            //原因特定できず よってtry...catchで抑え込む
            Logger.info("catch cSe StopALL");
        }

        try
        {
            cBgm.Stop();
        }
        catch (Exception)
        {
            Logger.info("catch cBgm Stop");
        }

        cPauseManager.enable = false;

        m_raceView.StartMissionClear(this);

		// The white overlay starts fully clear (rate 0) and is faded in during the second
		// winning-run wait.
		cChaseWhite cw = this.gameObject.AddComponent<cChaseWhite>();
		cw.m_Z = -300.0f;
		cw.fadeSet(Color.white, 0.0f);

        bool missionDataOk = true;
        if (m_btlParam != null)
        {
            if (m_btlParam.missionData == null)
            {
                missionDataOk = false;
            }
        }
        else
        {
            missionDataOk = false;
        }

        // The full Win scene is chosen only when mission data exists and the mission demo is
        // complete. A missing battle param or missing mission data falls back to LiteWin.
        if (missionDataOk == true &&
             cBattleParam.IsMissionDemoComplete() == true)
        {
	        mbDuelMode.SceneReservation = Rebirth1.Duel.eDuelScene.Win;
        }
        else
        {
	        mbDuelMode.SceneReservation = Rebirth1.Duel.eDuelScene.LiteWin;
        }

        cSceneManager.Preload("Duel");

        
        yield return 0;

        // deltaTime follows Time.timeScale, so every wait after the slowdown below runs in scaled
        // time and lasts longer in real seconds.
        float waitTime = WINNING_TIME_SCALE_START;
        while (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            yield return 0;
        }

        m_ChaseCamera.StartWinningRunCamera();

		// Slow motion for the winning run; timeScale is put back to 1.0 before the scene change so
		// the next scene does not start slowed.
		Time.timeScale = 0.3f;
        cChaseEnemy.SetMissionClear(this);
        waitTime = WINNING_RUN_WAIT1;
        while (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            yield return 0;
        }
        waitTime = WINNING_RUN_WAIT2;
        while (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            // Fade progress goes from 0 to 1 over WINNING_RUN_WAIT2, clamped so a large last
            // deltaTime cannot push it past 1.
            var rate = Mathf.Clamp01((WINNING_RUN_WAIT2 - waitTime) / WINNING_RUN_WAIT2);
			cw.fadeSet(Color.white, rate);
            
            yield return 0;
        }

        // The preload may still be running after the fade, so the scene change also waits for it
        // to finish.
        while (!cSceneManager.IsEndPreload()) {
            yield return 0;
        }

		Time.timeScale = 1.0f;

        StopSe_BikeSlide();
		cScreen.WhiteSet(1.0f);
        SceneEnd();

        //シーン移動
        cSceneManager.Go();
	}

    /// <summary>
    /// Any positive slowTime triggers a 0.5-second stretch at timeScale 0.3. Because deltaTime is
    /// scaled, this takes about 0.5/0.3 ≈ 1.67 real seconds before the scale is set back to 1.
    /// </summary>
    IEnumerator ChangeSceneV(Rebirth1.Duel.eDuelScene ds, float slowTime) {
        m_raceStat = eRaceStat.CLOSING;

        mbDuelMode.SceneReservation = ds;

        cSceneManager.Preload("Duel");

        yield return 0;

        float waitTime = WINNING_TIME_SCALE_START;
        while (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            yield return 0;
        }

        if (slowTime > 0f) {
            Time.timeScale = 0.3f;
            waitTime = 0.5f;
            while (waitTime > 0f) {
                waitTime -= Time.deltaTime;
                yield return 0;
            }
            Time.timeScale = 1.0f;
        }

        waitTime = WINNING_TIME_SCALE_WAIT2;
        while (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            yield return 0;
        }

        while (!cSceneManager.IsEndPreload()) {
            yield return 0;
        }

        StopSe_BikeSlide();
        cScreen.WhiteSet(1.0f);
        SceneEnd();

        //シーン移動
        cSceneManager.Go();
    }

	/// <summary>
	/// Unlike ASAPSceneSeq, it disables pause first and starts the Duel preload before the first
	/// yield.
	/// </summary>
	IEnumerator ChangeSceneSeq(Rebirth1.Duel.eDuelScene duelScene) {
        cPauseManager.enable = false;
        //コルーチンこの中で変更しないと外のコールバックが呼び出されない
        StartFadeOut(duelScene);
        m_raceStat = eRaceStat.CLOSING;

        mbDuelMode.SceneReservation = duelScene;
        setEntryFromDuelScene(duelScene);

        cSceneManager.Preload("Duel");

        yield return 0;

        while (!cSceneManager.IsEndPreload()) {
            yield return 0;
        }

        // リミットブレイクのWAITを考慮
        if(mbLimitBreakCaption.Instance != null) {
            while (!mbLimitBreakCaption.Instance.isWaiting()) {
                yield return 0;
            }
        }
        else {
            while (cScreen.IsFadeExec()) {
                yield return 0;
            }
        }

        StopSe_BikeSlide();

        SceneEnd();

        //シーン移動
        cSceneManager.Go();
    }
}
#endregion

#region Opening
public partial class cMakeMap
{
    // 変化に応じてUIを更新
    private void updateRaceView() {
        // Called every frame; the enemy limit gauge is pushed each time, so changes during the
        // race show at once.
        m_raceView.Update();

        m_raceView.SetEnemyLimitGauge(m_btlEnemy.limitBreak);

        // 表示用に速度をブレさせる
        if(!cPauseManager.isPause) {
            // One call in three moves the speed offset by -1, 0 or +1, clamped to [-1, 1]. The
            // shown speed therefore jitters by at most 1 and holds still while paused.
            if(UnityEngine.Random.Range(0, 3) == 0) {
                m_SpeedGeta += UnityEngine.Random.Range(0, 3) - 1;
                if(m_SpeedGeta >= 1) {
                    m_SpeedGeta = 1;
                }
                else if(m_SpeedGeta <= -1) {
                    m_SpeedGeta = -1;
                }
            }
        }
		// The maximum speed uses the same Camera2DispSpeed factor as the current speed, so the two
		// stay in the same units on screen.
		float speed = m_CameraSpeed * ChasePlayer.Camera2DispSpeed + m_SpeedGeta; // 表示速度即反映
        float MaxSpeed = m_MaxSpeed * ChasePlayer.Camera2DispSpeed;
        m_raceView.SetSpeed(speed, MaxSpeed);

        // Truncates to hundredths: 12.3456 s becomes Floor(1234.56) = 1234, times 0.01 = 12.34.
        float time = Mathf.Floor(m_ChaseTime * 100f) * 0.01f;
        if(IsShowRestTime()) {
            m_raceView.SetTime(time, TIME_LIMIT);
        }
        else {
            m_raceView.SetTime(time);
        }
    }

    IEnumerator OpeningSeq() {
        m_raceStat = eRaceStat.OPENING;
        cPauseManager.enable = false;

        // An optional delay before the fade-in starts; zero or negative skips it.
        if(m_FadeInWait > 0f) {
            yield return new WaitForSeconds(m_FadeInWait);
        }

        cScreen.FadeIn();
        while(cScreen.IsFade()) {
            yield return 0;
        }

        m_raceView.StartReadyGo(this);

        // The race state stays OPENING until the view reports the ready-go display as done.
        while(!m_raceView.isDone) {
            yield return 0;
        }

        // 実行状態にして終わる
        setRaceStat();

        // The narration object lives only during the opening: it is started after setRaceStat and
        // destroyed 10 s later.
        if(m_PlayerNarration != null) {
            // 1フレ見逃すので保険をかけておく
            yield return 0;
            var obj = m_PlayerNarration.GetComponent<mbChasePlayVoice>();
            if(obj != null) {
                // Narration set: 0 for ENEMY and ARRIVAL2; 1 for ARRIVAL, TIMELIMIT and SURVIVAL;
                // 2 for CONVOY; 3 for BOSS. Any other goal leaves m_Play unset, so nothing plays.
                switch(m_MissionGoal) {
                    case eMissionGoal.ENEMY:
                    case eMissionGoal.ARRIVAL2:
                        obj.m_PlaySet = 0;
                        obj.m_Play = true;
                        break;
                    case eMissionGoal.ARRIVAL:
                    case eMissionGoal.TIMELIMIT:
                    case eMissionGoal.SURVIVAL:
                        obj.m_PlaySet = 1;
                        obj.m_Play = true;
                        break;
                    case eMissionGoal.CONVOY:
                        obj.m_PlaySet = 2;
                        obj.m_Play = true;
                        break;
                    case eMissionGoal.BOSS:
                        obj.m_PlaySet = 3;
                        obj.m_Play = true;
                        break;
                }
            }
            yield return new WaitForSeconds(10.0f);
            GameObject.Destroy(m_PlayerNarration);
            m_PlayerNarration = null;
        }
    }

    // このスクリプトでのレースの成否は①演出終了②フレームアウトで判定
    // 前者は主に進行具合に依存、後者はプレイヤーに依存
    private void setRaceStat() {
        // Pause is enabled only here, once the race begins; the opening and closing sequences keep
        // it disabled.
        cPauseManager.enable = true;
        m_raceStat = eRaceStat.RACE;

        // フェードを無くす
        cScreen.FadeSet(0.0f);
    }

    // RaceViewを作り、その基本情報をセット
    private void setupRaceView() {
        // The view gets the player's HP before the carried-over damage is taken off, together with
        // the reserve amount, so the view can show that damage being applied.
        m_raceView = new cChaseRaceView();

        // 前終了情報の引継ぎ
		m_raceView.SetupPlayerHp(m_btlPlayer.hp, m_btlPlayer.hpMax, m_btlPlayer.limitDamageReserve);
		// 前終了情報の反映
        m_btlParam.addMaxDamage(m_btlEnemy.limitDamageReserve);
        // The enemy's carried-over damage is counted in the damage statistics before it is taken
        // off the enemy's HP below.
        m_btlParam.totalDamageCount += m_btlEnemy.limitDamageReserve;
        // Carried-over damage is applied once and then set to zero: hp 300 with reserve 500
        // becomes 0 because of the clamp, not -200.
        m_btlPlayer.hp -= m_btlPlayer.limitDamageReserve;
        if(m_btlPlayer.hp < 0) {
            m_btlPlayer.hp = 0;
        }
        m_btlPlayer.limitDamageReserve = 0;

        // 零落から始まる続行は敵のHPを満タンにするかんじで
        if(EntryReservation == eChaseEntry.Continue_HP0 && m_MissionGoal == eMissionGoal.CONVOY) {
            m_btlEnemy.hp = m_btlEnemy.hpMax;
            m_btlEnemy.limitDamageReserve = 0;
        }

		// 開始時チャージ率リセット
		if(EntryReservation == eChaseEntry.Continue_HP0) {
			// Continuing after 0 HP sets every materia action's charge to 1.0.
			var enumerator = cBattleParam.instance.player.materiaAction;
			for(int i = 0; i < enumerator.Length; i++) {
				enumerator[i].charge = 1.0f;
			}
		}

        // プレイヤーと同様
        m_raceView.SetupEnemyHp(m_btlEnemy.hp, m_btlEnemy.hpMax, m_btlEnemy.limitDamageReserve);
        m_btlEnemy.hp -= m_btlEnemy.limitDamageReserve;
        if(m_btlEnemy.hp < 0) {
            m_btlEnemy.hp = 0;
        }
        m_btlEnemy.limitDamageReserve = 0;

        m_raceView.SetEnemyLimitGauge(m_btlEnemy.limitBreak);
        
        // エネルギー数を初期化
        w_EnergyNum = -1;

        cPauseManager.enable = false;

		// Back to INIT until OpeningSeq runs; pause was disabled just above, so no pause can
		// happen before the race starts.
		m_raceStat = eRaceStat.INIT;

		// エンティティ要素の代入
        m_materiaElement = m_raceView.materiaElement;
        m_materiaAttack = m_raceView.materiaAttack;
    }
}
#endregion
