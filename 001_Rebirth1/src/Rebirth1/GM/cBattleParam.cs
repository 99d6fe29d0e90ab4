/*
 * Holds the state of one mission in a single lazily created instance: player and enemy battle
 * parameters, stage and turn counters, result records, drop counts and rare-drop reports.
 * MissionStart builds that instance from the equipped weapon and bike and from cMissionData, fills
 * the static limit-point, damage-coefficient and bonus values, and queues asset bundles and icons
 * for loading. StageStart, RoundNext, Continue and StageNext then move it forward, and MissionEnd
 * tears it down along with the related map, duel, audio and icon systems. The static wrappers
 * return fixed defaults whenever no instance exists. The report getters read EndMissionResponse
 * when cDebugSetting.isCCSMenu is set and a response is present, and produce local values
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Rebirth1;
using Rebirth1.Network;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.Map;
using Rebirth1_Debug;
using Rebirth1.Common;

using Rebirth1.Duel;
using static Rebirth1.Model.Mission;

namespace Rebirth1.GM
{
	/// <summary>
	/// game statusの処理 static
	/// </summary>
	public class cBattleParam
	{
		/// <summary>
		/// Base length of the reward list prepared by initDropItem. A mission with a duel boss uses
		/// one less, so a boss mission gets 10 and any other mission gets 11.
		/// </summary>
		private const int REWARD_SIZE = 11;

		#region インスタンス

		// インスタンス
		private static cBattleParam s_inst = null;

		/// <summary>
		/// Set from the cMissionData singleton by missionStart and cleared by missionEnd. Most
		/// instance getters treat null as "no mission" and fall back to 0, true, a default enum or
		/// an empty array.
		/// </summary>
		private cMissionData m_missionData;
		private cStageData m_stageData;
		/// <summary>
		/// One-based stage counter. missionStart sets it to 1, stageNext raises it, and isStageOver
		/// and isStageLast compare it with the mission's numOfStages.
		/// </summary>
		private int m_stage;
		private cBattlePlayerParam m_player;
		private cBattlePlayerParam m_enemy;
		/// <summary>
		/// Set to 1 by stageStart and by _continue, and raised by roundNext. IsRound1st and GetTurn
		/// read it.
		/// </summary>
		private int m_turn;
		/// <summary>
		/// Counts continues within the current stage: stageStart zeroes it and each _continue adds
		/// one.
		/// </summary>
		private int m_reviveCount;

		/// <summary>
		/// Runs on the first read of instance or through setup. The player's model is derived from
		/// the current equipment right away, so ModelParam is already set before missionStart is
		/// ever called.
		/// </summary>
		public cBattleParam()
		{
			m_missionData = null;
			m_stageData = null;
			m_stage = 0;

            // These constructor arguments are only initial values. missionStart overwrites the
            // player's hpMax and hp, and stageStart calls initHp on the enemy when the mission has
            // a boss or an escort.
            m_player = new cBattlePlayerParam(64000, true);
            m_enemy = new cBattlePlayerParam(24000, false);
			m_player.name = cUserData.instance.name;

			m_turn = 0;

			updatePlayerModelParam();
		}

		/// <summary>
		/// 自プレイヤ
		/// </summary>
		public cBattlePlayerParam player { get { return m_player; } }

		/// <summary>
		/// 敵
		/// </summary>
		public cBattlePlayerParam enemy { get { return m_enemy; } }

		/// <summary>
		/// ターン数
		/// </summary>
		public int turn { get { return m_turn; } }
		/// <summary>
		/// ステージ数
		/// </summary>
		public int stage { get { return m_stage; } }

		/// <summary>
		/// 自機の復活回数
		/// </summary>
		public int reviveCount { get { return m_reviveCount; } }

		/// <summary>
		/// ミッションデータ
		/// </summary>
		public cMissionData missionData { get { return m_missionData; } }

		/// <summary>
		/// ステージデータ
		/// </summary>
		public cStageData stageData { get { return m_stageData; } set { m_stageData = value; } }

		/// <summary>
		/// ミッション開始処理
		/// </summary>
		private void missionStart()
		{
			// The mission is taken from the cMissionData singleton, so that singleton must already
			// hold the selected mission; map setup reads its mapID.
			m_missionData = cMissionData.instance;
			m_stage = 1;

			// マップ設置
			Map.cMap.Setup(m_missionData.mapID);

			// Neither value is null-checked below (weapon.physicAtk, bike.physicDef and so on), so
			// an equipped weapon and bike are preconditions for starting a mission.
			cWeapon weapon = GetEquipedWeapon();
			cBike bike = GetEquipedBike();

			// 自機パラメータ
			{
				// GetBikeHp scales the bike's hp by the BikeHpUp weapon skill. The player then
				// starts the mission at full hp.
				m_player.hpMax = GetBikeHp();
                long mhp = m_player.hpMax;
				m_player.hp = mhp;

                // デフォルトリセット
                m_player.limitDamageReserve = 0;

				// 通常攻撃
                cAttackParam ap = new cAttackParam( weapon.physicAtk, weapon.elementAtk, 1.0f );

                // サポート
                float sup = getSupportAttackRatio();
                // The normal attack is the weapon's physical and element attack at ratio 1.0,
                // multiplied in place by the support attack ratio from cPlayerWealth.
                ap.mul( sup );

                m_player.attackParam = ap;

                // バーストの威力
                float burstRatio = getWeaponSkillValue(eWeaponSkill.BurstAtkUp);
                // The burst and break parameters are both built from ap after the support scaling,
                // each with its own weapon skill ratio, so the support ratio reaches all three
                // attack parameters.
                m_player.attackParam2 = new cAttackParam(ap, burstRatio);

                // 壊れ性能
                float breakRatio = getWeaponSkillValue(eWeaponSkill.BreakAtkUp);
                m_player.attackParam3 = new cAttackParam(ap, breakRatio);

                // マテリア: one action a pit the weapon has open (the chase's mount panel taps them by pit); a pit joined to its
                // neighbour (pair A: pits 0 and 1, pair B: pits 2 and 3) pairs its materia with the neighbour's
                int pits = weapon.getAvailablePitNumber();
                // Only the pits the weapon actually opens get an action, so the array length is
                // the available pit count and not the maximum pit count.
                m_player.materiaAction = new cMateriaAction[pits];
                for (int i = 0; i < pits; i++) {
                    // i ^ 1 flips the lowest bit, so pit 0 pairs with 1, pit 1 with 0, pit 2 with
                    // 3 and pit 3 with 2. For example, i = 2 gives pair = 3.
                    int pair = i ^ 1;
                    // Pits 0 and 1 read the A connection flag and every later pit reads the B
                    // flag. A pit that is not joined gets a null partner materia and a partner
                    // ratio of 0.
                    bool joined = (i < 2) ? weapon.isAvailMateriaConnectA() : weapon.isAvailMateriaConnectB();
                    m_player.materiaAction[i] = new cMateriaAction(weapon.getMateria(i), joined ? weapon.getMateria(pair) : null,
                                                                   weapon.getMateriaRatio(i), joined ? weapon.getMateriaRatio(pair) : 0f, i);
                }


                // アルテマ
                m_player.isArtema = weapon.isArtema;
                // The three artema values are copied from the weapon without any skill or support
                // scaling.
                m_player.artemaParam1 = weapon.artemaParam1;
                m_player.artemaParam2 = weapon.artemaParam2;
                m_player.artemaParam3 = weapon.artemaParam3;

                // 防御
                cDefenceParam dp = new cDefenceParam( bike.physicDef, bike.elementDef, bike.elementAtr, 1.0f );
                // The defence multiplier is the BikeDefUp skill value times the support defence
                // ratio. For example, 1.2 and 1.1 give 1.32, which dp.mul then applies to the
                // bike's defence.
                float deff = getWeaponSkillValue(eWeaponSkill.BikeDefUp);

                // サポート
                deff *= getSupportDefenseRatio();

                dp.mul(deff);

                m_player.defenceParam = dp;

				// 弱点
				m_player.weakPoint = 0;
				// 耐性
				m_player.strongPoint = 0;
			}

			// The model is rebuilt from the current character, bike and weapon, because the
			// equipment read here can differ from what the constructor saw.
			updatePlayerModelParam();

			// 記録関連初期化
			clearTime = 0.0f;
			// Every result record is zeroed here, so figures from an earlier mission on the same
			// instance never reach getResult.
			damagedRate = 0.0f;
			niceActionCount = 0;
			coolActionCount = 0;
			defeatEnemyCount = 0;
			defeatBossCount = 0;
			targetDamagedRate = 0.0f;
			survivalDistance = 0.0f;
			maxDamage = 0;
			bossCauseOfDeath = cChaseEnemy.eCauseOfDeath.NOTHING;
            odoMeter = 0;
			gimicJumpCount = 0;
			gimicSlideCount = 0;
            limitBreakCount = 0;
            limitBurstCount = 0;
            limitBurstDefeatCount = 0;
            useMateriaCount = 0;
            totalDamageCount = 0;
			deathblowCount = 0;
            
            // m_TakeRare is static and is recreated only when the entry is a mission start. For
            // other entries the earlier list and its reports are kept. FoundDropRare and
            // AddTakeRare need the list to be non-null.
            if( cMakeMap.EntryReservation == eChaseEntry.MissionStart ) {
                m_TakeRare = new List<EndMissionRequest.MissionResultBase.TakeRare>();
            }

			// KPT
			m_chainKill = 0;
			// The chain-kill and attack counters restart from zero with each mission;
			// setupStartParams then snapshots the user and weapon materia.
			m_AttackCount = 0;

            // 開始メダル情報
            setupStartParams();
        }

		/// <summary>
		/// ミッション終了処理
		/// </summary>
		private void missionEnd()
		{
			// マップ破棄
			Rebirth1.Map.cMap.Remove();

			// ミッションデータ破棄
			m_missionData = null;
		}

		/// <summary>
		/// ミッション終了処理
		/// </summary>
		private void missionClear()
		{
			// Only forwards to the mission data; when no mission is held it does nothing.
			if (m_missionData != null)
			{
				m_missionData.clear();
			}
		}

		/// <summary>
		/// ステージ開始処理
		/// </summary>
		private void stageStart()
		{
			// A new cStageData is built for every stage from the mission and the current stage
			// number, replacing the previous stage's data.
			m_stageData = new cStageData(m_missionData, m_stage);

			// プレイヤースタート
			m_player.stageStart();

			// エネミースタート
			cBoss sB = m_missionData.getMissionBoss();
			// A boss takes priority over an escort. If the mission has neither, the enemy keeps
			// the name, hp and attack and defence parameters it already had.
			cEscort eB = m_missionData.getMissionEscort();
			if (sB != null)
			{
				m_enemy.name = sB.name;
				// The boss's hp and hpDiv go to initHp, and the enemy's attack becomes the boss's
				// BOSS_ATTACK_SPECIAL parameter.
				m_enemy.initHp(sB.hp,sB.hpDiv);
                m_enemy.limitDamageReserve = 0;

                cAttackParam ap = sB.getAttackParam(cChaseStageParam.eStageParamKind.BOSS_ATTACK_SPECIAL);
                m_enemy.attackParam = ap;


                // antiValueOfWeapon is written by setupAntiValue during MissionStart, so that call
                // must come before the first StageStart for the weapon's anti-enemy value to reach
                // the boss defence.
                cDefenceParam dp = new cDefenceParam(sB.physicDef, sB.elementDef, sB.elementAtr, sB.antiValueOfWeapon);
                m_enemy.defenceParam = dp;

				m_enemy.limitBreakTime = sB.limitBreakTime;
            }
            else if( eB != null )
			{
				// An escort has no hp division and no attack, so code that reads enemy.attackParam
				// gets null for an escort mission.
				m_enemy.initHp(eB.hp,null);
                m_enemy.limitDamageReserve = 0;

                m_enemy.attackParam = null;

                cDefenceParam dp = new cDefenceParam(eB.physicDef, eB.elementDef, eB.elementAtr, 1.0f);
                m_enemy.defenceParam = dp;
			}

			m_enemy.stageStart();

			// レイドならボス再開情報をセット
			if (cMissionStartBridge.isRaid)
			{
				// In a raid, the remaining boss hp carried in the mission data replaces whatever
				// initHp and m_enemy.stageStart left. The damage baseline below is taken after
				// this override, so GetBossDamage counts only damage dealt in this run.
				m_enemy.hp = cMissionData.instance.raidBossNowHp;
			}
			// ボスがどれだけHP削ったかで使用するため再開前のHP保持
			m_BossStartHp = m_enemy.hp;

			// モデル変更
			updateEnemyModelParam();

			// ターン初期化
			m_turn = 1;

			// リバイブを使用した回数
			m_reviveCount = 0;

			// 表示アイテム生成
			initDropItem();


            // 出現ボスマーク登録
            eDuelBoss boss = GetDuelBoss();
            // Only a mission with a duel boss queues the boss icon for loading.
            if( boss != eDuelBoss.None ) {
                cIconManager.RegistLoad( boss );
            }
		}

		/// <summary>
		/// ステージ終了処理
		/// </summary>
		private void stageNext()
		{
			// The new stage number is checked through IsStageOver and IsStageLast before the next
			// StageStart.
			m_stage++;
		}

        /// <summary>
        /// ステージ終了しているかチェック
        /// </summary>
        /// <returns>ステージが終了しているか</returns>
        private bool isStageOver()
		{
			// With numOfStages = 3, stage 3 is the last stage but not over; once stageNext raises
			// it to 4 the mission counts as over. Without mission data, both checks report true.
			if ( missionData != null )
			{
				// ボスまで終了したら
				return m_stage > missionData.numOfStages;
			}
			return true;
		}

		/// <summary>
		/// ラストステージかチェック
		/// </summary>
        private bool isStageLast()
		{
			// The >= comparison means the last stage, and any stage number past it, count as last.
			if ( missionData != null )
			{
				// ラストステージなら
				return m_stage >= missionData.numOfStages;
			}
			return true;
		}

		/// <summary>
		/// ターン開始処理
		/// </summary>
		private void roundStart()
		{}

		/// <summary>
		/// ターン更新処理
		/// </summary>
		private void roundNext()
		{
			m_turn++;
		}

		/// <summary>
		/// ターンがオーバーしているかチェック
		/// </summary>
		/// <returns>ターンを超えているか</returns>
        private bool isRoundOver()
		{
			return false;
		}

		/// <summary>
		/// コンティニューした時の状態にする。
		/// 
		/// コンティニューの際に呼び出す。
		/// </summary>
		private void _continue()
		{
            // A continue clears the enemy's limitBreak gauge, revives the player and restarts the
            // turn count at 1. The stage number is left unchanged.
            m_enemy.limitBreak = 0.0f;
            m_player.Revive();

			m_turn = 1;

			// 復礼を使用した回数
			m_reviveCount++;

            // レイドならボス再開情報をセット
            if (cMissionStartBridge.isRaid)
            {
                // For a raid, the boss hp is read again and the damage baseline moves to it, so
                // GetBossDamage then counts only damage dealt after the continue.
                m_enemy.hp = cMissionData.instance.raidBossNowHp;

                // ボスがどれだけHP削ったかで使用するため再開前のHP保持
                m_BossStartHp = m_enemy.hp;
            }
		}

		/// <summary>
		/// 報酬アイテムを取得する。
		///
		/// 各ステージごとに取得。
		/// </summary>
		private eMateria getRewardItem()
		{
			float p = UnityEngine.Random.value;

			return eMateria.Air01;
		}
		#endregion

		#region ミッション（と環境）情報

		/// <summary>
		/// These three getters fall back to fixed values when there is no mission data or no map
		/// instance, so they can be read before MissionStart or after MissionEnd.
		/// </summary>
		public eMap mapID { get { return missionData != null ? missionData.mapID : eMap.m001003; } }
		public eMissionGoal missionGoal { get { return missionData != null ? missionData.goal : eMissionGoal.BOSS; } }
		public eMapCondition mapCondition { get { cMap map=cMap.instance; return map!=null ? map.condition : eMapCondition.Night; } }
		#endregion

		#region 生の数値

		private int m_chainKill;
		private int m_AttackCount;

		/// <summary>
		/// Plain counters written by gameplay code; missionStart resets both to zero.
		/// </summary>
		public int chainKill { get { return m_chainKill; } set { m_chainKill = value; } }
		public int AttackCount { get { return m_AttackCount; } set { m_AttackCount = value; } }


        #endregion

#region サポート skill

        /// <summary>
        /// サポートスキル威力比
        /// </summary>
        public static float getSupportAttackRatio()
        {
            // Each support getter reads cPlayerWealth.Instance on every call, so the value follows
            // the current supporter and is not captured at mission start. missionStart reads these
            // values once to scale the player's attack and defence.
            return cPlayerWealth.Instance.supportAttackRatio;
        }

        /// <summary>
        /// サポートスキル防御力比
        /// </summary>
        public static float getSupportDefenseRatio()
        {
            return cPlayerWealth.Instance.supportDefenseRatio;
        }

        /// <summary>
        /// サポートスキル魔法威力比
        /// </summary>
        public static float getSupportMagicRatio()
        {
            return cPlayerWealth.Instance.supportMagicRatio;
        }

        /// <summary>
        /// サポートスキル連携キャラクター
        /// </summary>
        public static eDuelPlayerUnion getUnisonCharacter()
        {
            return cPlayerWealth.Instance.unisonCharacter;
        }

        /// <summary>
        /// サポートスキル連携ダメージ比
        /// </summary>
        public static float getUnisonDamageRatio()
        {
            return cPlayerWealth.Instance.unisonDamageRatio;
        }

        /// <summary>
        /// サポートスキル威力比
        /// </summary>
        public static float getSupportDamageRatio()
        {
            return cPlayerWealth.Instance.supportDamageRatio;
        }

        /// <summary>
        /// サポートスキルチャージ時間比
        /// </summary>
        public static float getSupportChargeRatio()
        {
            return cPlayerWealth.Instance.supportChargeRatio;
        }

        /// <summary>
        /// サポートスキル前口上を描画するタイミングのチェック
        /// </summary>
        public static bool checkSupportDemo(eSupportDemoTiming timing)
        {
            // None never matches anything. A null skill array and null entries are skipped, and
            // the first skill whose demo timing equals the requested one makes the result true.
            if (timing == eSupportDemoTiming.None) return false;

            cSupportSkill[] skills = supportSkill;
            if (skills == null) return false;

            foreach (cSupportSkill s in skills)
            {
                if (s == null) continue;
                if (cSupportSkill.getDemoTiming(s.id) == timing) return true;
            }
            return false;
        }

        /// <summary>
        /// サポートスキルリスト
        /// </summary>
        public static cSupportSkill[] supportSkill { get { return cPlayerWealth.Instance.supportSkill; } }

        /// <summary>
        /// サポーター名取得
        /// </summary>
        public static string supporterName { get { return cPlayerWealth.Instance.supporterName; } }

#endregion

		#region 静的メソッド

		#region 制御系

		/// <summary>
		/// 唯一のインスタンスを取得する。
		/// </summary>
		public static cBattleParam instance { get { if ( s_inst == null ) { s_inst = new cBattleParam(); } return s_inst; } }

		/// <summary>
		/// 唯一のインスタンスを取得する。
		/// </summary>
		public static cBattleParam getInstance() { return s_inst; }

		/// <summary>
		/// リセット
		/// </summary>
		public static void Reset(){ s_inst = null; }

		/// <summary>
		/// 初期化する。
		/// </summary>
		private static void setup()
		{
			// A second MissionStart reuses an existing instance, so missionStart must reset every
			// per-mission field itself; that is why it zeroes the result records.
			if ( s_inst == null )
			{
				s_inst = new cBattleParam();
			}
		}

		/// <summary>
		/// 破棄する。
		/// </summary>
		public static void remove()
		{
			// After remove or Reset, the next read of instance builds a new object through the
			// constructor, while getInstance keeps returning null.
			if ( s_inst != null )
			{
				s_inst = null;
			}
		}

		/// <summary>
		/// ミッションスタート
		/// </summary>
		public static void MissionStart()
		{
			cMissionData mData;

			// The tutorial flag is recomputed first on every mission start, so a value left from
			// an earlier mission never carries over.
			setTutorialForce();

			setup();
			if ( s_inst == null ) return;

			// インスタンス生成
			s_inst.missionStart();

			// On a roulette restart only missionStart's per-instance reset runs. The limit points,
			// damage coefficients, wall-attack bonus, anti-enemy values, pause manager and BGM
			// from the earlier start stay as they were, and no bundles or icons are queued again.
			mData = s_inst.missionData;
            // リスタート時にはスキップ
            if (IsRouletteRestart())
            {
            }
            else
            {
                // 省電力を設定
                cMisc.SetNeverSleep(isAutoPlay);
			    
			    // 制限速度ゲージの敵増減値や無敵巡航で使用する敵リスト等を設定
			    mData.analyzeEntry();

                // 設定した対敵属性値を敵情報に反映させる
                setupAntiValue();
                
			    // ポーズマネージャー初期化
			    cPauseManager.Start();

			    // バトルBGMのキュー
			    PlayBattleBgm();

                // リミットポイント調整値の計算
                calcLimitPoint();
                // ダメージ補正値の初期化
                setupDamageCoefficient();
                // ボーナスの初期化
                setupDamageBonus();
            }

			// タッチエフェクト停止
			cTouchEffect.End();


            // リスタート時にはスキップ
            if (IsRouletteRestart())
            {
            }
            else
            {
                // デバッグ用モードの場合は、アセットバンドル一切ロードしない
                if (cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION)
                {
			        // リソース読み込みリスト

			        string[] duelLoadList = getDuelLoadList(mData);
			        // getDuelLoadList runs just before this and also sets the enemy's ModelParam
			        // from the mission boss, so s_inst must already exist; setup guarantees that
			        // above.
			        string[] chaseLoadList = getChaseLoadList(mData);

			        // cVersion derives from each load list the bundles to unload. Those bundles
			        // are removed and unused assets are released before the new lists are
			        // registered, so memory is freed before the new loads begin.
			        string[] duelUnloadList = cVersion.GetDuelUnloadList( duelLoadList );
			        string[] chaseUnloadList = cVersion.GetChaseUnloadList( chaseLoadList );

			        cResources.RemoveAssetBundle( duelUnloadList );
			        cResources.RemoveAssetBundle( chaseUnloadList );
			        cResources.UnloadUnusedAssets();

			        // The release list is rebuilt for this mission and holds every duel and chase
			        // bundle registered below, so ReleaseAssetBundle can later drop exactly these.
			        // addReleaseList does not check for duplicates.
			        clrReleaseList();

			        // 登録するリソースを使用中に
			        // 乗車しているバイクと自機の装備アイテム。
			        addReleaseList( duelLoadList );
			        cResources.RegistAssetBundleLoad( duelLoadList );

			        addReleaseList( chaseLoadList );
			        cResources.RegistAssetBundleLoad( chaseLoadList );
                }

                // Icon requests only queue work in cIconManager. IsMissionReady reports true only
                // after both cResources and cIconManager have stopped loading. Each enemy entry is
                // dereferenced, so the array must not contain nulls.
                cChaseGoalEnemy[] enemyArray = mData.chaseGoalEnemy;
                if (enemyArray != null) {
                    for (int j = 0; j < enemyArray.Length; j++) {
                        cIconManager.RegistLoad(eIcon.ENEMY, enemyArray[j].enemyId);
                    }
                }

                // サポーターとスキル
                if (cPlayerWealth.Instance.supporter != null) {
                    // SupporterId is a string, and int.Parse throws when it is not a decimal
                    // integer.
                    cIconManager.RegistLoad(eIcon.SUPPORTERa, int.Parse(cPlayerWealth.Instance.supporter.SupporterId));
                }
                cSupportSkill[] supporterSkill = supportSkill;
                if (supporterSkill != null) {
                    for (int j = 0; j < supporterSkill.Length; j++) {
                        cIconManager.RegistLoad(supporterSkill[j].assetName);
                    }
                }
                cIconManager.RegistLoad(eIcon.SUPPORT_SKILL, 2);
                cIconManager.RegistLoad(eIcon.SUPPORT_SKILL, 3);

                // 自機武器のマテリア
                cPlayerWealth plw = cPlayerWealth.Instance;
                cWeapon weapon = plw.CurrentWeapon;
                if (weapon != null) {
                    // Every pit up to the maximum pit number is scanned here, including pits the
                    // weapon does not open. Empty slots and materia with the None id are skipped.
                    int len = weapon.getMaxPitNumber();
                    for (int i = 0; i < len; i++) {
                        cMateria mat = weapon.getMateria(i);
                        if (mat == null) continue;
                        if (mat.getID() == eMateria.None) continue;
                        cIconManager.RegistLoad(mat.getID());
                    }
                }

                // 自分のアイコン
                string userIconAsset = cUserData.instance.userIconAsset;
                cIconManager.RegistLoad( userIconAsset );

                // 初回クリア報酬
                RecommendItem recItem = mData.recommendFromFirstReward;
                // recItem is dereferenced without a null check. Only a first-clear reward whose
                // item type is not None has its icon queued.
                if (recItem.ItemType != GameEnum.Item.None) {
                    cIconManager.RegistLoad(recItem.AssetName);
                }

                // イベント(ランキング)
                if (IsRankingMission())
                {
                    // Only a ranking event queues its banner. GetEventBannerId falls back to id 1
                    // when the asset name cannot be resolved.
                    int iconId = GetEventBannerId();
                    cIconManager.RegistLoad(eIcon.EVENT_BANNERS, iconId);
                }
            }

		}

		/// <summary>
		/// チェイスのロードリストを取得
		/// </summary>
        private static string[] getChaseLoadList(cMissionData md)
        {
            // Most bundle names are the ToString of an enum value prefixed with "Chase_". The
            // character bundle instead comes from cGM.getAssetBundleName, which also receives the
            // bike's isFenrirType flag.
            List<string> stringList = new List<string>();
            string abName;

            // キャラ及び装備品のアセットバンドル

            // キャラ
            cBike bk = cPlayerWealth.Instance.CurrentBike;
            eCharaId charaId = cPlayerWealth.Instance.CurrentCharaID;
            abName = cGM.getAssetBundleName(charaId, bk.isFenrirType);
            stringList.Add(abName);
            // バイク
            abName = bk.getID().ToString();
            stringList.Add("Chase_"+abName);
            // 武器
            cWeapon weapon = cPlayerWealth.Instance.CurrentWeapon;
            // The current bike and weapon are used without null checks here, as in missionStart.
            abName = weapon.getID().ToString();
            stringList.Add("Chase_"+abName);
            // マテリア（存在しないアセットバンドルもあるのでチェック
            // マテリアが重複している場合があるので修正
            int maxPitNumber = weapon.getMaxPitNumber();
            // The scan covers the maximum pit count, so materia in pits the weapon has not opened
            // are loaded as well. A materia shared by several pits is listed once through addList.
            for (int i = 0; i < maxPitNumber; i++)
            {
                cMateria mat = weapon.getMateria(i);
                if (mat != null)
                {
                    eMateria matId = mat.getID();
                    string matLoadName = "Chase_" + matId.ToString();
                    // When "_0" appears after the first character, the last three characters of
                    // the name are dropped. The result is added only if cVersion reports a bundle
                    // with that name, so materia without a chase bundle are skipped.
                    if (matLoadName.IndexOf("_0") > 0)
                    {
                        // _000が末尾に付いている場合は削除
                        matLoadName = matLoadName.Substring(0, matLoadName.Length - 3);
                    }
                    // ずれてるかもしれない
                    if( cVersion.isExistAssetBundle( matLoadName ) )
                    {
                        addList(stringList, matLoadName);
                    }
                }
            }

            // The map is always listed. The boss and the escort are listed only when their id is
            // not None.
            eMap mapID = md.mapID;
            abName = mapID.ToString();
            stringList.Add("Chase_"+abName);

            // ボス
            eDuelBoss bossID = md.duelBoss;
            if (bossID != eDuelBoss.None)
            {
                abName = bossID.ToString();
                stringList.Add("Chase_" + abName);
            }
            // 護衛対象
            eChaseEscort escortID = md.chaseEscort;
            if (escortID != eChaseEscort.None)
            {
                abName = escortID.ToString();
                stringList.Add("Chase_"+abName);
            }
            // 雑魚敵
            if (md.enemyList != null)
            {
                // Ordinary enemies are added with Add and not addList, so a repeated id in
                // enemyList appears twice in the result.
                foreach (eChaseEnemy cEnemy in md.enemyList)
                {
                    abName = cEnemy.ToString();
                    stringList.Add("Chase_"+abName);
                }
            }


            // サポートスキル
            cSupportSkill[] skillArray = supportSkill;
            if( skillArray != null ) {
                foreach( cSupportSkill skill in skillArray ) {
                    // An AutoRegene support skill adds three extra bundles. addList keeps each of
                    // them single even when several such skills are equipped.
                    if( skill.id == eSupportSkill.AutoRegene ) {
                        addList( stringList, "Chase_Cure01" );
                        addList( stringList, "Chase_Barrier" );
                        addList( stringList, "Chase_MBarrier" );
                    }
                }
            }

            return stringList.ToArray();
        }

        /// <summary>
        /// 重複しないようにリストへ追加
        /// </summary>
        private static void addList(List<string> list, string str)
        {
            // Contains is a linear scan, so building a list of n names this way costs on the order
            // of n squared comparisons.
            if ( !list.Contains(str) ) list.Add(str);
        }

		/// <summary>
		/// デュエルのロードリストを取得
		/// </summary>
		private static string[] getDuelLoadList(cMissionData md)
		{
			// モデルパスを作るよー
			// eDuelBossから取得する
			eDuelBoss bossID = md.duelBoss;
			// Side effect: the enemy model is set from the mission boss here. The bundle names
			// themselves come from cAssetBundler after mbDuelMode prepares its default settings.
			s_inst.enemy.ModelParam = new cDuelPrefabUnion( Duel.Common.eDuelBoss2eDuelEnemyUnion(bossID) );

			mbDuelMode.Settings.prepareDefault();
			string[] abs = cAssetBundler.getAssetBundleItems();
			return abs;
		}
		#endregion

		#region ミッション情報取得
		/// <summary>
		/// ミッションはじめられる？ロードは終了したか
		/// </summary>
		public static bool IsMissionReady()
		{
			// True only when neither the resource loader nor the icon manager reports pending
			// loads; it does not check whether the instance exists.
			return (
				!cResources.IsLoading() &&
				!cIconManager.IsLoading()
				);
		}



		/// <summary>
		/// ミッション終了処理
		/// </summary>
		public static void MissionEnd()
		{
			if (s_inst == null) return;

			string abName=null;

			if ( s_inst.missionData!=null )
			{
				// The mission's asset name is captured before missionEnd, because missionEnd sets
				// the mission data to null.
				abName = s_inst.missionData.assetName;
			}


			// インスタンス破棄
			s_inst.missionEnd();

			// From here on, every static wrapper answers with its no-instance default until the
			// next MissionStart creates the instance again.
			remove();
            cMissionData.Destroy();
            cPlayerWealth.remove();


			cMakeMap.DestroyAll();
			mbDuelMode.Finalize();

			// HPゲージ削除(アトラスの変更はしない)
			cHpGaugePanel.Remove();

			// ポーズマネージャー終了
			cPauseManager.End();


			cBgm.Stop();



			// アトラス削除
			cChaseDuelAtlas.Destroy();


			// タッチエフェクト再開
			cTouchEffect.Start();

			// The bundles recorded at mission start are released here only when cSysInfo reports
			// low memory; otherwise they stay loaded and the release list is kept.
			if( cSysInfo.isLowMemory ) {
			ReleaseAssetBundle();
			}

			if (abName != null )
			{
				// The mission's own bundle is removed on every mission end, separately from the
				// release list.
				cResources.RemoveAssetBundle(abName);
			}

            // アイコンの生成物を削除する
            cIconManager.Clear();

            // サポータースキルリセット
            cPlayerWealth.Instance.initSupporter();




		}

		/// <summary>
		/// ミッションクリア処理
		/// </summary>
		public static void MissionClear()
		{
			if (s_inst == null) return;

			s_inst.missionClear();
		}

		/// <summary>
		/// ステージ開始
		/// </summary>
		public static void StageStart()
		{
			// Stage effects are created through cMakeMap before the instance rebuilds its stage
			// data and enemy parameters.
			if (s_inst == null) return;

			// 演出を生成
			cMakeMap.StageInit();


			// 各インスタンスの初期化
			s_inst.stageStart();
		}

		/// <summary>
		/// ステージ更新
		/// </summary>
		public static void StageNext()
		{
			if (s_inst == null) return;

			s_inst.stageNext();
		}

		/// <summary>
		/// ステージが終了しているかチェック
		/// </summary>
		/// <returns>ステージが終了しているか</returns>
		public static bool IsStageOver()
		{
			// With no instance, the stage reports as both over and last, the round reports as
			// over, GetStage and GetTurn return 1, and IsRound1st and IsStage1st return true.
			if (s_inst == null) return true;

			return s_inst.isStageOver();
		}

		/// <summary>
		/// ファイナルステージかチェック
		/// </summary>
		public static bool IsStageLast()
		{
			if (s_inst == null) return true;

			return s_inst.isStageLast();
		}

		/// <summary>
		/// ターン開始処理
		/// </summary>
		public static void RoundStart()
		{
			if (s_inst == null) return;

			s_inst.roundStart();
		}

		/// <summary>
		/// ターン終了処理
		/// </summary>
		public static void RoundNext()
		{
			if (s_inst == null) return;

			s_inst.roundNext();
		}

		/// <summary>
		/// ターン終了チェック
		/// </summary>
		/// <returns>ターン終了かどうか</returns>
		public static bool IsRoundOver()
		{
			if (s_inst == null) return true;

			return s_inst.isRoundOver();
		}

		/// <summary>
		/// 最初のターンかチェック
		/// </summary>
		/// <returns>最初のターンかどうか</returns>
		public static bool IsRound1st()
		{
			if (s_inst == null) return true;
			// True only while the turn counter is 1, which holds after stageStart or a continue
			// until the first RoundNext.
			return (s_inst.turn == 1);
		}

		/// <summary>
		/// 最初のステージかチェック
		/// </summary>
		/// <returns>最初のステージかどうか</returns>
		public static bool IsStage1st()
		{
			if (s_inst == null) return true;
			return (s_inst.stage == 1);
		}

		/// <summary>
		/// ステージ数取得
		/// </summary>
		public static int GetStage()
		{
			if (s_inst == null) return 1;
			return s_inst.stage;
		}

		/// <summary>
		/// ターン数取得
		/// </summary>
		public static int GetTurn()
		{
			if (s_inst == null) return 1;
			return s_inst.turn;
		}

		/// <summary>
		/// コンティニューの時に呼び出す。
		/// </summary>
		public static void Continue()
		{
			if (s_inst == null) return;
			s_inst._continue();
		}

		/// <summary>
		/// ボスがいれば取得
		/// </summary>
		public static eDuelBoss GetDuelBoss()
		{
			// Returns None when either the instance or its mission data is missing, so callers can
			// use None as the "no boss" signal.
			if (s_inst == null || s_inst.missionData == null) return eDuelBoss.None;
			return s_inst.missionData.duelBoss;
		}

		/// <summary>
		/// 自機の復活回数を獲得
		/// </summary>
		public static int GetReviveCount()
		{
			// Zero when no instance exists, matching a stage with no continues.
			if (s_inst == null) return 0;
			return s_inst.reviveCount;
		}

		// 記録
		private float m_clearTime;
		private float m_damagedRate;
		private int m_niceActionCount;
		private int m_coolActionCount;
		private int m_defeatEnemyCount;
		private int m_defeatBossCount;
		private float m_targetDamagedRate;
		private float m_survivalDistance;
		/// <summary>
		/// m_maxDamage keeps the largest single damage. addMaxDamage replaces it only with a
		/// strictly larger value: after 1200, a later 900 is ignored and a later 1500 replaces it.
		/// </summary>
		private long m_maxDamage;
		private Rebirth1.Chase.cChaseEnemy.eCauseOfDeath m_BossCauseOfDeath;
		private long m_OdoMeter;
		private int m_GimicJumpCount;
		private int m_GimicSlideCount;
		private int m_LimitBreakCount;
		private int m_LimitBurstCount;
		private int m_LimitBurstDefeatCount;
		private int m_UseMateriaCount;
		/// <summary>
		/// The total damage is a long so that sums of many large hits do not overflow an int range.
		/// </summary>
		private long m_TotalDamageCount;
		private int m_DeathblowCount;

		/// <summary>
		/// ミッションの記録
		/// </summary>
		public float clearTime { get { return m_clearTime; } set { m_clearTime = value; } }
		/// <summary>
		/// These records are plain read-write values filled in by gameplay code. missionStart
		/// zeroes them, and getResult copies them into the EndMissionRequest result.
		/// </summary>
		public float damagedRate { get { return m_damagedRate; } set { m_damagedRate = value; } }
		public int niceActionCount { get { return m_niceActionCount; } set { m_niceActionCount = value; } }
		public int coolActionCount { get { return m_coolActionCount; } set { m_coolActionCount = value; } }
		public int defeatEnemyCount { get { return m_defeatEnemyCount; } set { m_defeatEnemyCount = value; } }
		public int defeatBossCount { get { return m_defeatBossCount; } set { m_defeatBossCount = value; } }
		public float targetDamagedRate { get { return m_targetDamagedRate; } set { m_targetDamagedRate = value; } }
		public float survivalDistance { get { return m_survivalDistance; } set { m_survivalDistance = value; } }

		/// <summary>
		/// 与えたダメージ量の最大てき
		/// </summary>
		public long maxDamage { get { return m_maxDamage; } set { m_maxDamage = value; } }
		/// <summary>
		/// 最大ダメージを更新
		/// </summary>
		public void addMaxDamage(long damage) { if (m_maxDamage < damage) m_maxDamage = damage; }

		/// <summary>
		/// ボスの撃破要因
		/// </summary>
		public Rebirth1.Chase.cChaseEnemy.eCauseOfDeath bossCauseOfDeath { get { return m_BossCauseOfDeath; } set { m_BossCauseOfDeath = value; } }

		/// <summary>
		/// バイク情報
		/// </summary>
		public long odoMeter { get { return m_OdoMeter; } set { m_OdoMeter = value; } }
		public int gimicJumpCount { get { return m_GimicJumpCount; } set { m_GimicJumpCount = value; } }
		public int gimicSlideCount { get { return m_GimicSlideCount; } set { m_GimicSlideCount = value; } }
		public int limitBreakCount { get { return m_LimitBreakCount; } set { m_LimitBreakCount = value; } }
		public int limitBurstCount { get { return m_LimitBurstCount; } set { m_LimitBurstCount = value; } }
		public int limitBurstDefeatCount { get { return m_LimitBurstDefeatCount; } set { m_LimitBurstDefeatCount = value; } }
		public int useMateriaCount { get { return m_UseMateriaCount; } set { m_UseMateriaCount = value; } }
		public long totalDamageCount { get { return m_TotalDamageCount; } set { m_TotalDamageCount = value; } }
		public int deathblowCount { get { return m_DeathblowCount; } set { m_DeathblowCount = value; } }

		/// <summary>
		/// ミッションの評価
		/// </summary>
		public eMissionEvaluation[] getMissionEvaluation()
		{
			// 上から順に格納
			eMissionEvaluation[] evals = new eMissionEvaluation[8];
			// All seven rank slots are filled with RankC here, and slot 7 holds the total computed
			// from them. Slot 4 is the one read by getRouletteData and getFirstClearReward.
			evals[0] = eMissionEvaluation.RankC;
			evals[1] = eMissionEvaluation.RankC;
			evals[2] = eMissionEvaluation.RankC;
			// チェイン数
			evals[3] = eMissionEvaluation.RankC;
			evals[4] = eMissionEvaluation.RankC;
			evals[5] = eMissionEvaluation.RankC;
			evals[6] = eMissionEvaluation.RankC;

			// トータル (S A B C
			evals[7] = calcTotalRank(evals);

			return evals;
		}

		/// <summary>
		/// ポイントを算出
		/// </summary>
		private eMissionEvaluation calcTotalRank(eMissionEvaluation[] rank)
		{
			// Only slots 0 to 3 are summed. For example, four RankC give 4 × 5 = 20, which is
			// below 26 and so RankC; three RankS plus one RankA give 70, which reaches RankS.
			int pts = 0;

			// トータルは除く
			int i, len = 4;
			for (i = 0; i < len; i++)
			{
				pts += getRankPts(rank[i]);
			}

			// Thresholds: 70 and above is S, 37 to 69 is A, 26 to 36 is B, and anything lower is
			// C. For instance, two RankA plus two RankB give 34, which is RankB.
			if (pts >= 70) return eMissionEvaluation.RankS;
			if (pts >= 37) return eMissionEvaluation.RankA;
			if (pts >= 26) return eMissionEvaluation.RankB;
			return eMissionEvaluation.RankC;
		}

		/// <summary>
		/// 該当するポイントを返す
		/// </summary>
		private int getRankPts(eMissionEvaluation rank)
		{
			// Points per rank: S = 20, A = 10, B = 7, C = 5.
			switch (rank)
			{
			case eMissionEvaluation.RankS: return 20;
			case eMissionEvaluation.RankA: return 10;
			case eMissionEvaluation.RankB: return 7;
			case eMissionEvaluation.RankC: return 5;
				default: break;
			}
			// Any value outside the four ranks scores the same 5 points as RankC.
			return 5;
		}


		/// <summary>
		/// ルーレットデータ
		/// </summary>
		public cRouletteData rouletteData{private get;set;}

		
		/// <summary>
		/// ルーレットデータを取得
		/// </summary>
		public cRouletteData getRouletteData()
		{
			// With cDebugSetting.isCCSMenu set, the data assigned through the rouletteData setter
			// is returned as it is, which is null if nothing was assigned.
			if( cDebugSetting.isCCSMenu ) {
				return rouletteData;
			}

            // The local result has fixed bonus point values: 75 current, 175 added and 200
            // maximum.
            cRouletteData p = new cRouletteData
			{
                CurrentBonusPoint = 75,
                AdditionBonusPoint = 175,
                MaxBonusPoint = 200,
            };

            // Random.Range with integer bounds excludes the upper bound, so imd lies in 0 to 9.
            // The stoppable indexes step by three around a ring of ten: imd = 8 gives 8, 1 and 4.
            int imd = UnityEngine.Random.Range( 0, 10 );
            p.LotteryIndex = imd;
            p.StoppableIndexes = new long[] { imd, ( imd + 3 ) % 10, ( imd + 6 ) % 10 };

            // The trailing run of digits in the mission's asset name selects the item set, so
            // assetName must end in digits for int.Parse to succeed, and m_missionData must be
            // set.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[0-9]+$");
            System.Text.RegularExpressions.Match match = reg.Match(m_missionData.assetName);
            int cnt = int.Parse(match.Value);

            // Both sets share one layout: slot 0 holds the set's special ingredient, slots 1 to 4
            // hold Iron, slots 5 to 9 hold Bronze, and four treasure slots all hold the special
            // ingredient. Numbers below 6 use one special ingredient, and 6 or more use the other.
            p.NormalItems = new cRewardItem[10];
            if( cnt < 6 ) {
                p.NormalItems[0] = new cRewardItem();
                p.NormalItems[0].setIngredient( eIngredient.TentacleOfBloodTaste, 1 );
                for( int i = 1; i < 5; i++ ) {
                    p.NormalItems[i] = new cRewardItem();
                    p.NormalItems[i].setIngredient( eIngredient.Iron, 1 );
                }
                for( int i = 5; i < 10; i++ ) {
                    p.NormalItems[i] = new cRewardItem();
                    p.NormalItems[i].setIngredient( eIngredient.Bronze, 1 );
                }

				p.Treasures = new cRewardItem[4];
                for( int i = 0; i < p.Treasures.Length; i++ ) {
                    p.Treasures[i] = new cRewardItem();
                    p.Treasures[i].setIngredient( eIngredient.TentacleOfBloodTaste, 1 );
                }
            }else {
                p.NormalItems[0] = new cRewardItem();
                p.NormalItems[0].setIngredient( eIngredient.MagicStone, 1 );
                for( int i = 1; i < 5; i++ ) {
                    p.NormalItems[i] = new cRewardItem();
                    p.NormalItems[i].setIngredient( eIngredient.Iron, 1 );
                }
                for( int i = 5; i < 10; i++ ) {
                    p.NormalItems[i] = new cRewardItem();
                    p.NormalItems[i].setIngredient( eIngredient.Bronze, 1 );
                }

				p.Treasures = new cRewardItem[4];
                for( int i = 0; i < p.Treasures.Length; i++ ) {
                    p.Treasures[i] = new cRewardItem();
                    p.Treasures[i].setIngredient( eIngredient.MagicStone, 1 );
                }
            }


            // トレジャー出現確率はミッションランクで異なる。
            eMissionEvaluation[] ev = getMissionEvaluation();
            // The treasure threshold is looked up by the integer value of the slot-4 rank, so that
            // value must be a valid index into the five-entry table.
            eMissionEvaluation evv = ev[4];
            float[] rnd = new float[] { 1.0f, 0.5f, 0.45f, 0.4f, 0.35f };
            // The treasure opens when a uniform draw in [0, 1] exceeds the threshold. With a
            // threshold of 0.4, about 60% of draws open it; with 1.0 it effectively never opens.
            bool isOpen = ( rnd[(int)evv]) < UnityEngine.Random.value;
            if( !isOpen ) {
                // トレジャー記録を出さない奴
                p.Treasures = null;
                p.TreasureIndexes = null;
            }else {
                // A treasure that does not open leaves both Treasures and TreasureIndexes null. An
                // open one gets a ten-entry index order from getRandomIndex.
                p.TreasureIndexes = getRandomIndex(10);
            }

			return p;
		}

        /// <summary>
        /// 配列シャッフル
        /// </summary>
        private int[] getRandomIndex( int size ) {
            // Starts from the identity order 0 to size-1, so the result is always a permutation of
            // those values no matter which swaps happen.
            int[] n = new int[size];
            for( int i = 0; i < size; i++ ) {
                n[i] = i;
            }
            for( int i = 0; i < size; i++ ) {
                // The integer Random.Range excludes its upper bound, so with size = 10 each swap
                // partner is drawn from 0 to 8.
                int a = UnityEngine.Random.Range( 0, size - 1 );
                int b = n[i];
                n[i] = n[a];
                n[a] = b;

            }

            return n;
        }

		

		/// <summary>
		/// 初回クリア報酬を取得
		/// </summary>
		public cRewardItem[] getFirstClearReward()
		{
			// The first-clear reward depends on the slot-4 rank. With no mission data, an empty
			// array is returned instead of null.
			eMissionEvaluation[] eval = getMissionEvaluation();

			if (m_missionData == null) return new cRewardItem[0];
			return m_missionData.getFirstClearReward(eval[4]);
		}

		/// <summary>
		/// ミッションクリア時もらえるギル量
		/// </summary>
		public long getClearGil()
		{
			// Gil and experience both fall back to 0 when no mission is held.
			if ( m_missionData == null ) return 0;
			return m_missionData.getClearGil();
		}

		/// <summary>
		/// ミッションクリア時もらえる経験値量
		/// </summary>
		public long getClearExp()
		{
			if ( m_missionData == null ) return 0;
			return m_missionData.getClearExp();
		}


		/// <summary>
		/// バイクもモデル変更
		/// </summary>
		public void updatePlayerModelParam()
		{
			// The character always comes from cPlayerWealth. The bike and weapon fall back to
			// b001001 and w001001 when nothing is equipped, so a model can be built even without
			// equipment.
			eCharaId charaId = cPlayerWealth.Instance.CurrentCharaID;
			eBike bike = eBike.b001001;
			if ( cPlayerWealth.Instance.CurrentBike != null ) {
				bike = cPlayerWealth.Instance.CurrentBike.getID();
			}
			if ( cPlayerWealth.Instance.CurrentBike != null ) {
				bike = cPlayerWealth.Instance.CurrentBike.getID();
			}
			eWeapon weapon = eWeapon.w001001;
			if ( cPlayerWealth.Instance.CurrentWeapon != null ) {
				weapon = cPlayerWealth.Instance.CurrentWeapon.getID();
			}
			// The player's model parameter is replaced with a new object on every call.
			m_player.ModelParam = new cDuelPrefabUnion(charaId, bike, weapon);
		}

		/// <summary>
		/// ボスモデル変更
		/// </summary>
		public void updateEnemyModelParam()
		{
			m_enemy.ModelParam = new cDuelPrefabUnion( Duel.Common.eDuelBoss2eDuelEnemyUnion(GetDuelBoss()) );
		}

		private int m_itemBoxN;
		private int m_itemBoxR;
		private List<cRewardItem> m_reward;
		private int m_rewardSize;

		/// <summary>
		/// ドロップアイテムを新規でつくる
		/// </summary>
		public void initDropItem()
		{
			// Called from stageStart, so the reward list and both item box counts restart for
			// every stage.
			m_itemBoxN = 0;
			m_itemBoxR = 0;
			m_reward = new List<cRewardItem>();

			// The boss check uses GetDuelBoss, which reads the singleton, so it matches this
			// instance only while this object is the current s_inst.
			m_rewardSize = REWARD_SIZE;
			if ( cBattleParam.GetDuelBoss() != eDuelBoss.None )
			{
				// ボスがいる場合は、（珍獣報酬を取り除いて）、ひとつ減らす。
				m_rewardSize--;
			}
		}

		/// <summary>
		/// アイテムが出現する
		/// </summary>
		/// <param name="item">出現したアイテム</param>
		private eDropIs dropItem( cRewardItem item )
		{
			// A null item leaves the list and counts unchanged and reports NONE. Otherwise, the
			// item is kept and either the rare count or the normal count goes up by one.
			eDropIs d = eDropIs.NONE;
			if ( item != null )
			{
				m_reward.Add( item );
				if (item.isRare == true)
				{
					d = eDropIs.RARE;
					m_itemBoxR++;
				}
				else
				{
					d = eDropIs.NORMAL;
					m_itemBoxN++;
				}
			}

			return d;
		}

		/// <summary>
		/// アイテムボックスのレアアイテム数
		/// </summary>
		public int itemBoxR{get{return m_itemBoxR;}}

		/// <summary>
		/// アイテムボックスの通常アイテム数
		/// </summary>
		public int itemBoxN{get{return m_itemBoxN;}}
		#endregion

		#region レア報酬

		// レア報酬出現報告
		private static List<EndMissionRequest.MissionResultBase.TakeRare> m_TakeRare;

		/// <summary>
		/// レアドロップ報告検索
		/// </summary>
		public bool FoundDropRare(int enemyEntryIndex, int lapCount)
		{
			// Linear search over the reports; a report matches only when both the enemy entry
			// index and the lap count are equal.
			for( int n=0;n<m_TakeRare.Count;n++ )
			{
				if (
					m_TakeRare[n].EnemyEntryIndex == enemyEntryIndex &&
					m_TakeRare[n].LapCount == lapCount
				) return true;
			}
			return false;
		}

		/// <summary>
		/// レア報酬出現報告登録
		/// </summary>
		public void AddTakeRare(int enemyEntryIndex, int lapCount)
		{
			// 重複検索
			if( FoundDropRare(enemyEntryIndex,lapCount)==true ) return;

			// Duplicates are rejected above, so each pair of enemy entry index and lap count is
			// reported at most once per list.
			var n = new EndMissionRequest.MissionResultBase.TakeRare();
			n.EnemyEntryIndex = enemyEntryIndex;
			n.LapCount = lapCount;

			m_TakeRare.Add( n );
		}

		/// <summary>
		/// レアドロップ抽選結果取得
		/// </summary>
		public int IsBossRareDrop()
		{
			// Only boss-goal missions take part. Any missing start response or empty rare-drop
			// list gives -1.
			if( cMakeMap.m_MissionGoal!= eMissionGoal.BOSS ) return -1;

			StartMissionResponse startMissionRes = cMissionStartBridge.s_startMissionRes;
			if (startMissionRes == null) return -1;

			if (startMissionRes.RareDrops == null || startMissionRes.RareDrops.Count == 0) return -1;

			var n = startMissionRes.RareDrops;
			if (n == null) return -1;

			int dropItem = -1;
			foreach(var i in n)
			{
				if (i == null) continue;
				if (i.IsDrop==false) continue;
				if (i.EntryIndex != 0) continue;

				// Among the entries that dropped with entry index 0, the last one in the list
				// decides the result; -1 means none qualified.
				dropItem = (int)i.DropType;	// GameEnum.RareDropType
			}

			// The returned value is the integer of the drop type, or -1.
			return dropItem;
		}
		#endregion

		#region アンロード

		// リリースリスト
		private static List<string> s_releaseList;

		/// <summary>
		/// リリースリストを空にする
		/// </summary>
		private static void clrReleaseList()
		{
			// Dropping the list forgets the names without unloading them; only ReleaseAssetBundle
			// actually removes bundles.
			s_releaseList=null;
		}

		/// <summary>
		/// アセットリストを繰り返し追加する
		/// </summary>
		private static void addReleaseList( string[] abList )
		{
			foreach( string s in abList ) {
				addReleaseList( s );
			}

		}

		/// <summary>
		/// リリースリストにあつかましく追加する
		/// </summary>
		private static void addReleaseList( string abName )
		{
			if ( s_releaseList == null )
			{
				s_releaseList = new List<string>();
			}
			// The list is created on first use, so adding after clrReleaseList works without a
			// separate initialisation step.
			s_releaseList.Add(abName);
		}

		/// <summary>
		/// 外部から、手動で解放する
		/// </summary>
		public static void ReleaseAssetBundle()
		{
			if ( s_releaseList != null )
			{
				// The list is copied into an array, all those bundles are removed in one call, and
				// the list is then cleared, so a second call does nothing.
				string[] abArray = s_releaseList.ToArray();

				Rebirth1.Sys.cResources.RemoveAssetBundle( abArray );

				s_releaseList = null;
			}
		}

		#endregion

        #region 実績処理

        /// <summary>
        /// Boss hp at the start of the stage or of the latest raid continue, kept as the baseline
        /// for GetBossDamage.
        /// </summary>
        private long m_BossStartHp;

        public EndMissionRequest.MissionResultBase getResult()
        {
            // Copies the current records into a new result object. TakeRareData refers to the
            // static list itself, so later AddTakeRare calls are visible through it.
            return new EndMissionRequest.MissionResultBase()
            {
                ClearTime = clearTime,
                DamagedRate = damagedRate,
                NiceActionCount = niceActionCount,
                CoolActionCount = coolActionCount,
                DefeatEnemyCount = defeatEnemyCount,
                DefeatBossCount = defeatBossCount,
                TargetDamagedRate = targetDamagedRate,
                SurvivalDistance = survivalDistance,
                MaxDamage = maxDamage,
                BossCauseOfDeath = (GameEnum.CauseOfDeathType)bossCauseOfDeath,
                OdoMeter = odoMeter,
                GimicJumpCount = gimicJumpCount,
                GimicSlideCount = gimicSlideCount,
                LimitBreakCount = limitBreakCount,
                LimitBurstCount = limitBurstCount,
                LimitBurstDefeatCount = limitBurstDefeatCount,
                UseMateriaCount = useMateriaCount,
                TotalDamageCount = totalDamageCount,
                DeathblowCount = deathblowCount,
                TakeRareData = m_TakeRare,
                BossDamage = GetBossDamage(),
            };
        }

        public long GetBossDamage()
        {
            // The damage is the baseline minus the current hp, clamped at zero. For example, 10000
            // at the start and 7500 now give 2500; an hp above the baseline gives 0.
            long damage = m_BossStartHp - m_enemy.hp;
			if (damage<0) damage=0;
            return damage;
        }

        #endregion

		#region バトルBGM

		/// <summary>
		/// バトルBGMを再生する。
		/// </summary>
		public static void PlayBattleBgm()
		{
			// The mission's own BGM id wins when it is not NONE. This reads the cMissionData
			// singleton and the instance property, which creates the instance if none exists.
			cMissionData mData = cMissionData.instance;
			eBgmId bgmID = mData.bgmID;
			if ( bgmID == eBgmId.NONE )
			{
				// Boss missions use the boss track. Other goals choose by map condition, and
				// Night, any other condition and a missing map all fall to the night track.
				if ( instance.missionGoal == eMissionGoal.BOSS )
				{
					bgmID = eBgmId.BGM_BATTLE_BOSS01;
				}
				else
				{
					switch( instance.mapCondition ) {
                    case eMapCondition.Daytime:  bgmID = eBgmId.BGM_BATTLE_DAYTIME; break;
                    case eMapCondition.Evening:  bgmID = eBgmId.BGM_BATTLE_EVENING; break;
                    case eMapCondition.Night:    
                    default:                     bgmID = eBgmId.BGM_BATTLE_NIGHT;   break;
                    }
				}
			}
			cBgm.Play( bgmID );
		}
		#endregion

		#region チュートリアル

		// チュートリアル専用に調整が入ったミッションか
		private static bool s_isTutorialForce;

        /// <summary>
        /// 所持者指定チュートリアルかセット
        /// </summary>
        private static void setTutorialForce()
        {
            // The flag is false unless cDebugSetting.isCCSMenu is set, in which case it copies
            // Tutorial.IsForce from the UniqueComponent<gv> instance.
            s_isTutorialForce = false;

            if ( cDebugSetting.isCCSMenu )
            {
                s_isTutorialForce = UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
            }
        }

		/// <summary>
		/// 所持者指定チュートリアルか
		/// </summary>
		public static bool IsTutorialForce()
		{
			return s_isTutorialForce;
		}

		/// <summary>
		/// プロローグチュートリアルか
		/// </summary>
		public static bool IsPrologueMission()
		{
			// The prologue is identified solely by mission id 1 in the cMissionData singleton.
			return cMissionData.instance.id==1;
		}

		/// <summary>
		/// チュートリアルの送信
		/// </summary>
		/// <param name="val">送信する値</param>
		public static void TutorialLogging( GameEnum.TutorialLogValue val )
		{
			// Logging happens only when both the forced-tutorial flag and the prologue mission
			// hold.
			if ( IsTutorialForce() && IsPrologueMission() )
			{
				RequestHelper.logging(val);
			}
		}
		#endregion

		#region 装備情報

		#region バイク情報
		/// <summary>
		/// 装備で使用してるバイクを取得
		/// </summary>
		public static cBike GetEquipedBike()
		{
			// Both equipment getters read cPlayerWealth on every call and can return null when
			// nothing is equipped.
			return cPlayerWealth.Instance.CurrentBike;
		}

		/// <summary>
		/// 装備中の武器を取得
		/// </summary>
		public static cWeapon GetEquipedWeapon()
		{
			return cPlayerWealth.Instance.CurrentWeapon;
		}

		/// <summary>
		/// バイクの性能Flagを取得
		/// </summary>
        public static eBikeSkillFlag bikeSkillFlag { get { cBike bike = GetEquipedBike(); return bike != null ? bike.getSkillFlag() : eBikeSkillFlag.None; } }

		/// <summary>
		/// バイクの性能Floatを取得
		/// </summary>
		public static float getBikeWallAttackRatio()
		{
			cBike bike = GetEquipedBike();
            // The three bike ratio getters dereference the bike without a null check, so they need
            // an equipped bike; setupDamageBonus relies on this one.
            return bike.wallAttackRatio;
		}

		/// <summary>
		/// バイクの性能Floatを取得
		/// </summary>
		public static float getBikeLimitPointCapacityRatio()
		{
			cBike bike = GetEquipedBike();
			return bike.limitPointCapacityRatio;
		}

		/// <summary>
		/// バイクの性能Floatを取得
		/// </summary>
		public static float getBikeMateriaRecoveryTimeRatio()
		{
			cBike bike = GetEquipedBike();
            return bike.materiaRecoveryTimeRatio;
		}

        /// <summary>
        /// 機動力を取得する
        /// </summary>
        public static int bikeHandling
        {
            get
            {
                cBike bike = GetEquipedBike();
                if (bike == null)
                {
                    return 0;
                }
                // Handling is scaled by the BikeHandlingUp skill and truncated toward zero. For
                // example, 80 × 1.25 = 100, and 7 × 1.5 = 10.5 becomes 10.
                int handWgt = bike.getHandling();
                float skillRatio = getWeaponSkillValue( eWeaponSkill.BikeHandlingUp );
                return (int)( handWgt * skillRatio);
            }
        }

		/// <summary>
		/// 加速力を取得する
		/// </summary>
        public static int bikeAccel
        {
            get
            {
		        cBike bike = GetEquipedBike();
		        if (bike == null)
		        {
			        return 0;
		        }
                // Acceleration follows the same rule with the bike speed and the BikeAccelUp
                // skill. With no bike, both properties return 0.
                int spdWgt = bike.getSpeed();
                float skillRatio = getWeaponSkillValue( eWeaponSkill.BikeAccelUp );
                return (int)( spdWgt * skillRatio );
            }
        }

        /// <summary>
        /// 車体HPを取得する
        /// </summary>
        static long GetBikeHp()
        {
            cBike bike = GetEquipedBike();
            if (bike == null)
            {
                // Without a bike, the hp is the fixed value 100 and the weapon skill is not
                // applied.
                return 100; //暫定値
            }
            // The skill ratio multiplies the bike's hp and the product is truncated. For example,
            // 1000 × 1.15 = 1150, and 999 × 1.1 = 1098.9 becomes 1098.
            long bikeHp = bike.getHp();
            float multValue = getWeaponSkillValue( eWeaponSkill.BikeHpUp );
            return (long) (bikeHp * multValue);
        }

		#endregion
		/// <summary>
		/// ミッションゴールタイプ取得
		/// </summary>
		public static bool IsMissionGoalConvoy()
		{
			// Reads the cMissionData singleton directly, so mission data must exist.
			return cMissionData.instance.goal == eMissionGoal.CONVOY;
		}

		/// <summary>
		/// ブレイブスキルの値を取得
		/// </summary>
		public static float getWeaponSkillValue(eWeaponSkill skill)
		{
			cWeapon weapon = GetEquipedWeapon();
			// Without a weapon, every skill value is 1.0, which leaves any value it multiplies
			// unchanged.
			if (weapon == null) return 1.0f;
			return weapon.getSkillValue(skill);
		}

		/// <summary>
		/// 武器の攻撃力
		/// </summary>
		public static long weaponAttack
        {
            get
            {
		        cWeapon weapon = GetEquipedWeapon();
		        if (weapon == null)
		        {
			        // Without a weapon, the attack is the fixed value 100.
			        return 100;
		        }

		        return weapon.getAttack();
            }
        }

		#endregion

		#region 開始メダル情報
		/// <summary>
		///  開始メダル情報クラス
		/// </summary>
		public class StartParams
		{
			/// <summary>
			/// Snapshot of the user's level, experience and limits at mission start, together with
			/// the equipped materia.
			/// </summary>
			public int Level;
			public long Exp;
			public long NextExp;
			public long LimitedFriendCount;
			public long MaxGasoline;

			public List<MateriaParams> Materia;

			public StartParams(gv.User my) {
				// With no user data, the snapshot uses fixed values: level 1, 0 exp, 100 next exp,
				// 5 friends and 100 gasoline.
				if( my == null ) {
					Level = 1;
					Exp=0;
					NextExp=100;
					LimitedFriendCount = 5;
					MaxGasoline = 100;

				}else {
					this.Level				= my.Level;
					this.Exp				= my.Exp;
					this.NextExp			= my.NextExp;
					this.LimitedFriendCount	= my.LimitedFriendCount;
					this.MaxGasoline		= my.MaxGasoline;
				}
			}

			public class MateriaParams
			{
				public string Id;
				public long Level;
				public long Exp;
				public long NextExp;
				public long EffectValue;

				/// <summary>
				/// The materia is dereferenced without a null check, and EffectValue is always set
				/// to 0.
				/// </summary>
				public MateriaParams( cMateria mat ) 
                {
					this.Id = mat.getStrId();
					this.Level = mat.getLevel();
					this.Exp = mat.getExp();
					this.NextExp = mat.getNextExp();
					this.EffectValue = 0;
				}
			}
		}

		/// <summary>
		/// インスタンスが生成時に突っ込んでいるものを集めている
		/// </summary>
		private StartParams m_startParams;

        private void setupStartParams()
        {
			// Built once per missionStart. The materia list starts empty and gets one entry for
			// each occupied pit up to the maximum pit count.
			m_startParams = new StartParams( UniqueComponent<gv>.Instance.My );

			// マテリア配置
			m_startParams.Materia = new List<StartParams.MateriaParams>();

            cWeapon weapon = GetEquipedWeapon();
            if (weapon != null) {
                int num = weapon.getMaxPitNumber();
                if (num > 0) {
                    for (int i = 0; i < num; i++) {
                        cMateria mat = weapon.getMateria(i);
                        // Empty slots and materia with the None id are not recorded, so the list
                        // can be shorter than the pit count.
                        if (mat != null && mat.getID() != eMateria.None) {
							m_startParams.Materia.Add( new StartParams.MateriaParams( mat ) );
                        }
                    }
                }
            }
        }

		/// <summary>
		/// 開始パラメータを取得する
		/// </summary>
		public StartParams startParams
		{
			get { return m_startParams; }
		}

		#endregion

		#region レポート

		/// <summary>
		/// クリアランクを取得
		/// </summary>
		public static GameEnum.ClearRank getMissionClearRank()
		{
			// Random.Range with integer bounds excludes the upper bound, so the local rank value
			// is 1, 2 or 3.
			var r = (GameEnum.ClearRank)UnityEngine.Random.Range(1,4);	// A,B,C

			// When cDebugSetting.isCCSMenu is set and an end-mission response exists, the
			// response's clear rank replaces the local value.
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null ) 
                {
					r = (GameEnum.ClearRank)ces.ClearRank;
				}
			}

			return r;
		}

		/// <summary>
		/// 評価パラメータクラス
		/// </summary>
		public class cEvalParam
		{
			/// <summary>
			/// A single score line: its evaluation type, the score reached and the maximum score.
			/// </summary>
			public GameEnum.EvaluationType Type;
			public long Score;
			public long MaxScore;

			public cEvalParam( GameEnum.EvaluationType type, long score, long maxScore )
			{
				Type=type;
				Score=score;
				MaxScore=maxScore;
			}

			/// <summary>
			/// Copies the three fields of one EvaluationParameter from the end-mission response.
			/// </summary>
			public cEvalParam( EndMissionResponse.EvaluationParameter p )
			{
				Type = p.Type;
				Score = p.Score;
				MaxScore = p.MaxScore;
			}
		}

		/// <summary>
		/// 評価スコアを取得
		/// </summary>
		public static List<cEvalParam> getMissionScoreDetails()
		{
			var ret = new List<cEvalParam>();

			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					// When a response is present, its score details are copied in order and the
					// goal-based list below is skipped.
					foreach (var p in ces.ScoreDetails)
					{
						ret.Add(new cEvalParam(p));
					}
					return ret;
				}
			}

			// Without a response, the goal picks three or four evaluation types. ENEMY and any
			// unlisted goal get four types: clear time, damaged ratio, chain count and kill count.
			switch (cMissionData.instance.goal)
			{
				case eMissionGoal.BOSS:
					{
						addEvalParam(ret,GameEnum.EvaluationType.ClearTime);
						addEvalParam(ret,GameEnum.EvaluationType.DamagedRatio);
						addEvalParam(ret,GameEnum.EvaluationType.MaxDamageValue);
					}
					break;
					
				case eMissionGoal.CONVOY:
					{
						addEvalParam(ret,GameEnum.EvaluationType.ChainCount);
						addEvalParam(ret,GameEnum.EvaluationType.EscortTargetDamagedRatio);
						addEvalParam(ret,GameEnum.EvaluationType.DamagedRatio);
					}
					break;
					
				case eMissionGoal.SURVIVAL:
					{
						addEvalParam(ret,GameEnum.EvaluationType.SurvivalDistance);
						addEvalParam(ret,GameEnum.EvaluationType.ChainCount);
						addEvalParam(ret,GameEnum.EvaluationType.KillEnemyCount);
					}
					break;
					
				case eMissionGoal.COLLECT:
					{
						addEvalParam(ret,GameEnum.EvaluationType.ClearTime);
						addEvalParam(ret,GameEnum.EvaluationType.ChainCount);
						addEvalParam(ret,GameEnum.EvaluationType.KillEnemyCount);
					}
					break;

				case eMissionGoal.ENEMY:
				default:
					{
						addEvalParam(ret,GameEnum.EvaluationType.ClearTime);
						addEvalParam(ret,GameEnum.EvaluationType.DamagedRatio);
						addEvalParam(ret,GameEnum.EvaluationType.ChainCount);
						addEvalParam(ret,GameEnum.EvaluationType.KillEnemyCount);
					}
					break;
			}

			return ret;
		}

		/// <summary>
		/// ミッションのランクに必要なスコアを取得
		/// </summary>
		public static List<long> getMissionRankNeedScore()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.RankNeedTotalScore;
				}
			}

			var n = new List<long>();

			n.Add(80);	// S
			n.Add(45);	// A
			n.Add(20);	// B

			return n;
		}

		private static void addEvalParam(List<cEvalParam> ret, GameEnum.EvaluationType type)
		{
			// Both values start at -1. Any type without a case keeps them there, so the check at
			// the end adds no line for it.
			int score = -1;
			int maxScore = -1;
			
			switch (type)
			{
				case GameEnum.EvaluationType.ClearTime:
				{
					// The local clear-time maximum is 3 × 60 = 180 or 4 × 60 = 240. The score is
					// then drawn from a quarter of the maximum up to one below it, for example 60
					// to 239 when the maximum is 240.
					maxScore = UnityEngine.Random.Range(3,5)*60;
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;
					
				case GameEnum.EvaluationType.KillEnemyCount:
				{
					maxScore = UnityEngine.Random.Range(10,20);
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;
				
				case GameEnum.EvaluationType.ChainCount:
				{
					// The chain-count maximum is 10, 20, 30 or 40. With a maximum of 10, the score
					// lies in 2 to 9.
					maxScore = UnityEngine.Random.Range(1,5)*10;
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;
				
				case GameEnum.EvaluationType.CoolActionCount:
				{
					maxScore = UnityEngine.Random.Range(5,10)*10;
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;

				case GameEnum.EvaluationType.MaxDamageValue:
				{
					maxScore = UnityEngine.Random.Range(5,10)*1000;
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;
				
				case GameEnum.EvaluationType.DamagedRatio:
				case GameEnum.EvaluationType.EscortTargetDamagedRatio:
				{
					maxScore = 100;
					// Ratio types always have a maximum of 100, and their score lies in 0 to 99.
					score = UnityEngine.Random.Range(0,maxScore);
				}
				break;
					
				case GameEnum.EvaluationType.SurvivalDistance:
				{
					maxScore = UnityEngine.Random.Range(10,20)*100;
					score = UnityEngine.Random.Range(maxScore/4,maxScore);
				}
				break;
				
				default:
				break;
			}

			// A line is added only when both the score and the maximum were set to values of zero
			// or more.
			if( score>=0 && maxScore>=0 )
			{
				ret.Add(new cEvalParam(type,score,maxScore));
			}
			
		}

		/// <summary>
		/// ゲットGil量　多分絶対値
		/// </summary>
		public static long getMissionAddGil()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.AddGil;
				}
			}

			// The local amount is 1000 to 9000 in steps of 1000, because the integer Random.Range
			// excludes 10. The materia-exp and exp getters below follow the same rule.
			return UnityEngine.Random.Range(1, 10) * 1000;
		}

		/// <summary>
		/// ゲットマテリア経験値量
		/// </summary>
		public static long getMissionAddMateriaExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.AddMateriaExperience;
				}
			}

			return UnityEngine.Random.Range(1, 10) * 1000;
		}

		/// <summary>
		/// ゲットEXP量
		/// </summary>
		public static long getMissionAddExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.AddExperience;
				}
			}

			return UnityEngine.Random.Range(1, 10) * 1000;
		}

		/// <summary>
		/// 取得前レベルを取得
		/// </summary>
		public static long getPreLevel()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.PreLevel;
				}
			}
			
			// The pre-level and pre-exp getters return fixed values when no response is available:
			// level 1, 0 exp, 0 needed, and 100 for the next-level and current-need figures.
			return 1;
		}

		/// <summary>
		/// 取得前EXPを取得
		/// </summary>
		public static long getPreExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.PreExperience;
				}
			}
			
			return 0;
		}

		/// <summary>
		/// 取得前、必要なEXP
		/// </summary>
		public static long getPreNeedExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.PreNeedExperience;
				}
			}
			
			return 0;
		}


		/// <summary>
		/// 取得前、次のレベルまでの必要なEXPを取得
		/// </summary>
		public static long getPreNextExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.PreNextExperience;
				}
			}
			return 100;
		}

		/// <summary>
		/// 取得後、次レベルまでの必要なEXPを取得
		/// </summary>
		public static long getCurrentNeedExp()
		{
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					return ces.PostNeedExperience;
				}
			}
			
			return 100;
		}

		/// <summary>
		/// 現在のレベルを取得
		/// </summary>
		public static long getLevel()
		{
			// These three read the current cUserData values directly, with no response check.
			return cUserData.instance.level;
		}

		/// <summary>
		/// 現在のEXPを取得
		/// </summary>
		public static long getExp()
		{
			return cUserData.instance.exp;
		}

		/// <summary>
		/// 現在のネクストEXPを取得する
		/// </summary>
		public static long getNextExp()
		{
			return cUserData.instance.nextExp;
		}

		/// <summary>
		/// マテリア成長情報
		/// </summary>
		public class cMateriaGrowParam
		{
			public string Id;
			public string MateriaId;
			public string AssetBundleName;
			public long PreLevel;
			public long PreExperience;
			public long PreEffectValue;
			public long PreNeedExperience;
			public long Level;
			public long Experience;
			public long NextExperience;
			public long NeedExperience;
		
			public cMateriaGrowParam( EndMissionResponse.MateriaGrowthParameter p )
			{
				Id = p.Id;
				MateriaId = p.MateriaId;
				AssetBundleName = p.AssetBundleName;
				PreLevel = p.PreLevel;
				PreExperience = p.PreExperience;
				PreNeedExperience = p.PreNeedExperience;
				Level = p.Level;
				// NeedExperience takes the response's PostNeedExperience, that is, the need after
				// the growth.
				NeedExperience = p.PostNeedExperience;
				Experience = p.Experience;
				NextExperience = p.NextExperience;
			}
		}

		public static List<cMateriaGrowParam> getMateriaParams()
		{
			var n = new List<cMateriaGrowParam>();

			// Without a response, the list stays empty rather than null.
			if ( cDebugSetting.isCCSMenu )
			{
				EndMissionResponse ces = cMissionEndBridge.endMissionRes;
				if( ces != null )
				{
					foreach(var p in ces.MateriaParams)
					{
						n.Add(new cMateriaGrowParam(p));
					}
					return n;
				}
			}

			return n;
		}

		#endregion

        #region ランキング報告用
        // ランキング報告が行われたミッションか
        public static bool IsRankingMission()
        {
            // True only with cDebugSetting.isCCSMenu set, event info present, and its IsRanking
            // flag raised.
            if (cDebugSetting.isCCSMenu && UniqueComponent<gv>.Instance.EventInfoData != null && UniqueComponent<gv>.Instance.EventInfoData.IsRanking)
            {
                return true;
            }
            return false;
        }

        public static int GetEventBannerId()
        {
            if (cDebugSetting.isCCSMenu && UniqueComponent<gv>.Instance.EventInfoData != null)
            {
                string assetname = UniqueComponent<gv>.Instance.EventInfoData.AssetName;
                eIcon icond;
                int id;
                // The event's asset name is resolved through cIconManager, and only the numeric id
                // is returned; the icon type is discarded.
                if (cIconManager.GetIconId(assetname, out icond, out id)) return id;
            }

            return 1; // 仮のデフォルト値
        }
        #endregion

		#region デモ演出判定
		/// <summary>
		/// ミッションデモフラグリストを取得
		/// </summary>
		public static eMissionDemoFlag GetMissionDemoFlag()
		{
			return cMissionData.instance.demoFlag;
		}

		public static bool IsMissionDemoComplete()
		{
			eMissionDemoFlag fl = GetMissionDemoFlag();
			// The demo flags come from the cMissionData singleton and are tested bit by bit with
			// cGM.hasFlag.
			return cGM.hasFlag(fl,eMissionDemoFlag.MissionComplete);
		}

		public static bool IsMissionDemoStart()
		{
			// The start demo is suppressed whenever auto play is available for the mission, even
			// if it is not switched on.
			if (isAutoPlayEnabled) return false;
			eMissionDemoFlag fl = GetMissionDemoFlag();
			return cGM.hasFlag(fl,eMissionDemoFlag.MissionStart);
		}
		#endregion

        #region ルーレットレストアチェック
		/// <summary>
		/// ルーレットレストアか？
		/// </summary>
        public static bool IsRouletteRestart()
        {
            // MissionStart checks this flag to skip its battle setup and loading steps on a
            // restart.
            return cRouletteRestart.isRestart;
        }
        #endregion

		#region 攻撃判定・ダメージ算出

		/// <summary>
		/// リミットポイント取得
		/// </summary>
		public static float limitPointOfWallAttack { get; private set; }
		/// <summary>
		/// リミットポイント取得
		/// </summary>
		public static float limitPointOfGimmickNice{ get; private set;}
		/// <summary>
		/// リミットポイント取得
		/// </summary>
		public static float limitPointOfGimmickCool{ get; private set;}
		/// <summary>
		/// リミットポイント取得
		/// </summary>
		public static float limitPointOfBossAttackNice{ get; private set;}
		/// <summary>
		/// リミットポイント取得
		/// </summary>
		public static float limitPointOfBossAttackCool { get; private set; }
		/// <summary>
		/// リミットポイント取得
		/// 武器の通常, 耐性, 弱点
		/// </summary>
		public static float[] limitPointOfDamage{ get; private set;}
		/// <summary>
		/// 速度制限（被弾を取得値に反映させる)
		/// </summary>
		public static float[] speedLimitRate { get; private set; }
		
		/// <summary>
		/// リミットポイント算出
		/// </summary>
		private static void calcLimitPoint()
		{
			// Runs only in MissionStart's non-restart branch, after the mission data has been
			// analysed. The bike and weapon are used without null checks.
			cMissionData md = cMissionData.instance;
			cWeapon wn = cPlayerWealth.Instance.CurrentWeapon;
			cBike bike = cPlayerWealth.Instance.CurrentBike;

			// 車体強度はリミットポイントに影響する
			limitPointOfWallAttack = GetLimitPoint(bike.limitPoint);
			limitPointOfGimmickNice = GetLimitPoint(md.gimmickNiceLimitPoint);
			limitPointOfGimmickCool = GetLimitPoint(md.gimmickCoolLimitPoint);
			limitPointOfBossAttackNice = GetLimitPoint(md.bossAttackNiceLimitPoint);
			limitPointOfBossAttackCool = GetLimitPoint(md.bossAttackCoolLimitPoint);
			limitPointOfDamage = GetLimitPointOfDamage(wn.limitPoint);
            // The bike's speedLimitRate array is stored as the same reference, not copied into a
            // new array.
            speedLimitRate = bike.speedLimitRate;
		}

		/// <summary>
		/// ダメージに対するリミットポイントを返す
		/// </summary>
		/// <param name="num">オリジナルのリミットポイント</param>
		public static float[] GetLimitPointOfDamage( int num )
		{
			float limit = 1.0f;
			float[] n = new float[3];
			// Index 0 uses the normal rate 1.0, index 1 the mission's resist rate, and index 2 the
			// mission's weak rate; GetLimitPointOfWeaponAttack relies on this order.
			n[0] = GetLimitPoint(num,limit); // 通常

			limit = cMissionData.instance.strongElementLimitRate;
			n[1] = GetLimitPoint(num,limit); // 耐性

			limit = cMissionData.instance.weakElementLimitRate;
			n[2] = GetLimitPoint(num,limit); // 弱点

			return n;
		}

        /// <summary>
        /// リミットポイントの補正地
        /// </summary>
        /// <param name="num">オリジナルのリミットポイント</param>
        /// <param name="hosei">ミッションごとの補正比率</param>
        public static float GetLimitPoint(int num, float hosei = 1.0f)
        {
            // The mission's overall rate multiplies the per-case ratio. For example, num = 10,
            // hosei = 0.5 and missionLimitRate = 2 give 10 × 1.0 = 10.
            hosei *= cMissionData.instance.missionLimitRate;
			return num * hosei;
		}

		/// <summary>
		/// 雑魚敵撃破時にリミットポイントを返す
		/// </summary>
		public static float GetLimitPointOfEnemyDead( eChaseEnemy id )
		{
			// The value is logged and returned from the mission's enemy table. An id the mission
			// does not know gives the fixed 0.1.
			cEnemy en = cMissionData.instance.getMissionEnemy(id);
			if ( en != null )
			{
				Logger.info("GetLimitPointOfEnemyDead("+id+"):"+en.limitPointOfDead);
				return en.limitPointOfDead;
			}

			// 不明な敵リミットゲージ減量で使用(適当)
			return 0.1f;
		}

		/// <summary>
		/// ナイス判定に対応したリミットポイントを取得
		/// </summary>
		public static float GetLimitPointOfNice(bool isCool,bool isGimmick)
		{
			// Chooses between four values fixed by calcLimitPoint: gimmick or boss attack, each
			// split into cool and nice.
			if (isGimmick)
			{
				return isCool ? limitPointOfGimmickCool : limitPointOfGimmickNice;
			}

			return isCool ? limitPointOfBossAttackCool : limitPointOfBossAttackNice;
		}

		/// <summary>
		/// 扇型に波紋が広がるので、一定間隔でエフェクトを出現させる
		/// </summary>
		public static int GetLimitParticleNum(float limitPoint)
		{
			// The count grows by one for each doubling past 2. For example, a limit point of 5
			// passes 2 and 4 and stops at 8, giving 3; any value of 2 or less gives 1.
			float s=2.0f;
			int n=1;

			while(limitPoint > s)
			{
				s*=2.0f;
				n++;
			}

			return n;
		}

		/// <summary>
		/// 攻撃時の属性補正に対応したリミットポイントを取得
		/// </summary>
		/// <param name="type">攻撃の効果種別</param>
		public static float GetLimitPointOfWeaponAttack(cChaseAttackInfo.eEffectType type)
		{
			// Before calcLimitPoint has run, the table is null and every case gives 0. Otherwise
			// WEAK reads index 2, RESIST reads index 1, and everything else reads index 0.
			if( limitPointOfDamage == null ) return 0.0f;

			switch( type )
			{
				case cChaseAttackInfo.eEffectType.WEAK: return limitPointOfDamage[2];
				case cChaseAttackInfo.eEffectType.RESIST: return limitPointOfDamage[1];
				case cChaseAttackInfo.eEffectType.NORMAL: 
				default: return limitPointOfDamage[0];
			}
		}

		/// <summary>
		/// 物理ダメージ補正値
		/// </summary>
		public static float dmgCoefficientPhysic { get; private set; }
		/// <summary>
		/// 魔法ダメージ補正値
		/// </summary>
		public static float dmgCoefficientElement { get; private set; }
		/// <summary>
		/// 魔法等倍補正値
		/// </summary>
		public static float dmgCoefficientElementNormal { get; private set; }
		/// <summary>
		/// 魔法弱点補正値
		/// </summary>
		public static float dmgCoefficientElementWeak { get; private set; }
		/// <summary>
		/// 魔法耐性補正値
		/// </summary>
		public static float dmgCoefficientElementResist { get; private set; }
		/// <summary>
		/// 魔法無効補正値
		/// </summary>
		public static float dmgCoefficientElementInvalid { get; private set; }
		/// <summary>
		/// 魔法吸収補正値
		/// </summary>
		public static float dmgCoefficientElementAbsorb { get; private set; }
		/// <summary>
		/// 対敵属性補正値
		/// </summary>
		public static float dmgCoefficientAntiEnemyCategory { get; private set; }
		/// <summary>
		/// 速度制限ボーナス 低速
		/// </summary>
		public static float dmgCoefficientSpeedLow { get; private set; }
		/// <summary>
		/// 速度制限ボーナス 中速
		/// </summary>
		public static float dmgCoefficientSpeedMedium { get; private set; }
		/// <summary>
		/// 速度制限ボーナス 高速
		/// </summary>
		public static float dmgCoefficientSpeedHigh { get; private set; }
		/// <summary>
		/// 壁アタック補正値
		/// </summary>
		public static float dmgCoefficientWallAttack { get; private set; }
		/// <summary>
		/// QTE補正値 Perfect
		/// </summary>
		public static float dmgCoefficientQtePerfect { get; private set; }
		/// <summary>
		/// QTE補正値 Good
		/// </summary>
		public static float dmgCoefficientQteGood { get; private set; }
		/// <summary>
		/// QTE補正値 ガード可能
		/// </summary>
		public static float dmgCoefficientQteGuard { get; private set; }
		/// <summary>
		/// 攻撃カウント補正値
		/// </summary>
		public static float dmgCoefficientAttackCount { get; private set; }

		/// <summary>
		/// ダメージ補正値の初期化
		/// </summary>
		private static void setupDamageCoefficient()
		{
			// The default coefficients: element weak 2.0, resist 0.5, invalid 0, absorb -0.5,
			// speed bonuses 1.0, 1.25 and 1.5, wall attack 0.3, QTE perfect 1.1, good 1.05, guard
			// 0.85, and attack count 1.3.
			dmgCoefficientPhysic = 1.0f;	// 物理攻撃は補正なし
			dmgCoefficientElement = 1.0f;	// 魔法攻撃の基礎値は1.0
			dmgCoefficientElementNormal = 1.0f;		// 属性「通常」補正値
			dmgCoefficientElementWeak = 2.0f;		// 属性「弱点」補正値
			dmgCoefficientElementResist = 0.5f;		// 属性「耐性」補正値
			dmgCoefficientElementInvalid = 0.0f;	// 属性「無効」補正値
			dmgCoefficientElementAbsorb = -0.5f;	// 属性「吸収」補正値
			dmgCoefficientAntiEnemyCategory = 1.0f;		// 対敵属性補正値
			dmgCoefficientSpeedLow = 1.0f;			// 速度制限「低速」補正値
			dmgCoefficientSpeedMedium = 1.25f;		// 速度制限「中速」補正値
			dmgCoefficientSpeedHigh = 1.5f;			// 速度制限「高速」補正値
			dmgCoefficientWallAttack = 0.3f;		// 壁アタック補正値
			dmgCoefficientQtePerfect = 1.1f;		// QTE演出「成功」
			dmgCoefficientQteGood = 1.05f;			// QTE演出「惜しい」
			dmgCoefficientQteGuard = 0.85f;			// QTE演出「失敗(防御可能)」
			dmgCoefficientAttackCount = 1.3f;		// 攻撃カウントボーナス（初攻撃倍率に対する相対値)

			// With cDebugSetting.isCCSMenu set, every coefficient except the physical and base
			// element ones is replaced by the DamageCoefficientData values.
			if ( cDebugSetting.isCCSMenu )
			{
				gv.DamageCoefficient n = UniqueComponent<gv>.Instance.DamageCoefficientData;

				dmgCoefficientElementNormal			= n.ElementNormal;
				dmgCoefficientElementWeak			= n.ElementWeak;
				dmgCoefficientElementResist			= n.ElementResist;
				dmgCoefficientElementInvalid		= n.ElementInvalid;
				dmgCoefficientElementAbsorb			= n.ElementAbsorb;
				dmgCoefficientAntiEnemyCategory		= n.AntiEnemyCategoryElementMagnification;
				dmgCoefficientSpeedLow				= n.SpeedBonusLow;
				dmgCoefficientSpeedMedium			= n.SpeedBonusMedium;
				dmgCoefficientSpeedHigh				= n.SpeedBonusHigh;
				dmgCoefficientWallAttack			= n.WallAttack;
				dmgCoefficientQtePerfect			= n.QuickTimeEventPerfect;
				dmgCoefficientQteGood				= n.QuickTimeEventGood;
				dmgCoefficientQteGuard				= n.QuickTimeEventGuard;
				dmgCoefficientAttackCount			= n.AttackCountBonus;

				// QTE結果の値は無害な値をセットする
				if( dmgCoefficientQtePerfect <= 1.0f ) dmgCoefficientQtePerfect = 1.1f;
				// Perfect and Good must stay above 1.0 and Guard below 1.0. A loaded value outside
				// those ranges falls back to the default, for example a perfect value of 0.9
				// becomes 1.1.
				if( dmgCoefficientQteGood <= 1.0f ) dmgCoefficientQteGood = 1.05f;
				if( dmgCoefficientQteGuard >= 1.0f ) dmgCoefficientQteGuard = 0.85f;
			}
		}

		/// <summary>
		/// ダメージ補正値。速度制限値からボーナスを取得する
		/// </summary>
		public static float GetDmgCoefficientSpeedBonus(float speedRate)
		{
			// Ranges: above 0.999 uses the high bonus, 0.61 to 0.999 the medium, and 0.31 to just
			// under 0.61 the low; anything lower gives 1.0. For example, 0.7 gives the medium
			// value, 1.25 by default.
			if (speedRate > 0.999f) return dmgCoefficientSpeedHigh;
			if (0.61f <= speedRate) return dmgCoefficientSpeedMedium;
			if (0.31f <= speedRate) return dmgCoefficientSpeedLow;
			return 1.0f;
		}

		/// <summary>
		/// ダメージ補正値。属性からボーナスを取得する
		/// </summary>
		public static float GetDmgCoefficientElementAttribute(GameEnum.ElementAttribute attr)
		{
			switch (attr)
			{
			// Weak, Strong, Invalid and Absorption map to their own coefficients, and every other
			// attribute uses the normal coefficient.
			case GameEnum.ElementAttribute.Weak: return dmgCoefficientElementWeak;
			case GameEnum.ElementAttribute.Strong: return dmgCoefficientElementResist;
			case GameEnum.ElementAttribute.Invalid: return dmgCoefficientElementInvalid;
			case GameEnum.ElementAttribute.Absorption: return dmgCoefficientElementAbsorb;
			default: break;
			}
			return dmgCoefficientElementNormal;
		}


		/// <summary>
		/// ダメージ補正値。チェイン数からボーナスを取得する
		/// </summary>
		/// <param name="level">チェインレベル</param>
		public static float GetDmgCoefficientAttackCountBonus(int level)
		{
			// Only level 3 earns the attack-count coefficient; levels 0 to 2 and every other level
			// give 1.0.
			switch( level )
			{
				case 0:
				case 1:
				case 2:
				default: break;
				case 3: return dmgCoefficientAttackCount;
			}
			return 1.0f;
		}

		/// <summary>
		/// ダメージ補正値。QTE結果からボーナスを取得する
		/// </summary>
		public static float GetDmgCoefficientQte( Duel.cQuickTimeAction.eResult result )
		{
			switch( result )
			{
				// Good and Perfect return their coefficients, and any other result falls through
				// to 1.0.
				case Duel.cQuickTimeAction.eResult.Good:	return dmgCoefficientQteGood;
				case Duel.cQuickTimeAction.eResult.Perfect:	return dmgCoefficientQtePerfect;
			}

			return 1.0f;
		}





		/// <summary>
		/// リミットブレイクパターンを取得する.
		/// 通常はアルト武器より, ボスの場合はCloudLargeを返す
		/// </summary>
		public static eDuelAttack GetLimitBreakPattern(bool isHugeBoss)
		{
			// Stores the boss flag and the limit-break data, so GetLimitBreakLevel and
			// GetLimitBreakBonus need this method to have run first; until then s_limitBreak is
			// null.
			s_isHugeBoss = isHugeBoss;
			s_limitBreak = GetLimitBreak(isHugeBoss);
			// A first-level requirement below 100 is raised to 120. For example, 80 becomes 120,
			// while 100 and above are kept.
			if (s_limitBreak.LimitBreakLevel1 < 100)
			{
				s_limitBreak.LimitBreakLevel1 = 120;
			}
			// A huge boss always uses the CloudLarge pattern, whatever the loaded data says.
			if (isHugeBoss)
			{
				s_limitBreak.LimitBreakPattern = eDuelAttack.CloudLarge;
			}

			return s_limitBreak.LimitBreakPattern;
		}

        /// <summary>
        /// リミットブレイクの条件成立時に必要なゲージ量を返す
        /// </summary>
        public static long GetLimitBreakLevel() { return s_limitBreak.LimitBreakLevel1; }

        /// <summary>
        /// リミットブレイクで増えるゲージ量
        /// </summary>
        public static float GetLimitBreakBonus()
        {
            return s_limitBreak.LimitBreakLevel1;
        }

        /// <summary>
        /// リミットバーストで増えるゲージ量
        /// </summary>
        public static float GetLimitBurstBonus()
        {
            return 12.0f;
        }

        /// <summary>
        /// 巨大モンスターの場合はぶっ飛ばし方をそれ用のにする
        /// </summary>
        private static bool s_isHugeBoss { get; set; }
        /// <summary>
        /// Stays null until the first GetLimitBreakPattern call and is replaced on each later call.
        /// </summary>
        private static cLimitBreak s_limitBreak { get; set; }

        /// <summary>
        /// リミットブレイク情報
        /// </summary>
        private class cLimitBreak
        {
            /// <summary>
            /// The pattern is read from two digits inside the LimitBreakName, and the first-level
            /// requirement is copied unchanged.
            /// </summary>
            public cLimitBreak(gv.LimitBreak org)
            {
                // 新STK
                LimitBreakLevel1 = org.LimitBreakLevel1;
                LimitBreakPattern = nameIdToPattern(org.LimitBreakName);
            }

            public cLimitBreak(int pat , long level1)
            {
                LimitBreakPattern = intToPattern(pat);
                LimitBreakLevel1 = level1;
            }

            public eDuelAttack LimitBreakPattern { get; set; }
            public long LimitBreakLevel1 { get; set; }

            private static eDuelAttack nameIdToPattern(string nameId)
            {
                // Takes the two characters that start four from the end. For example, a name
                // "ABC0203" gives "02", which parses to 2 and so CloudL5. The name must have at
                // least four characters.
                string n = nameId.Substring(nameId.Length - 4, 2);
                var nn = cMisc.intParse(n);

                return intToPattern(nn);
            }

            private static eDuelAttack intToPattern(int x)
            {
                // 1 maps to CloudL3, 2 to CloudL5, 3 to CloudL7 and 4 to CloudLarge; every other
                // value falls to CloudL3.
                switch (x)
                {
					default:
                    case 1:  return eDuelAttack.CloudL3;
                    case 2:  return eDuelAttack.CloudL5;
                    case 3:  return eDuelAttack.CloudL7;
					case 4:  return eDuelAttack.CloudLarge;
                }
            }
        }

        // 新STK
        private static cLimitBreak GetLimitBreak(bool isHugeBoss)
        {
            // With cDebugSetting.isCCSMenu set, the boss or normal limit-break data is taken from
            // the UniqueComponent<gv> instance. Otherwise the pattern comes from the weapon, and
            // the requirement is 120.
            if (cDebugSetting.isCCSMenu)
            {
                gv.LimitBreak d = isHugeBoss ? UniqueComponent<gv>.Instance.LimitBreakBoss : UniqueComponent<gv>.Instance.LimitBreakNormal;
                return new cLimitBreak(d);
            }
            else
            {
                int lp;
                if (isHugeBoss == false)
                {
                    cWeapon wp = cBattleParam.GetEquipedWeapon();
                    lp = wp.getLimitBreakPattern();
                }
                else
                {
                    // A huge boss uses pattern 4, which intToPattern maps to CloudLarge.
                    lp = 4;
                }

                return new cLimitBreak(lp, 120);
            }
        }

        #endregion

        #region 開発用

        #region 攻撃力
        /// <summary>
        /// プレイヤーの攻撃力
        /// </summary>
        public static cAttackParam GetPlayerAttackParam()
        {
            // These accessors dereference s_inst without a null check, so they are valid only
            // between MissionStart and MissionEnd.
            return s_inst.m_player.attackParam;
        }

        /// <summary>
        /// プレイヤーのバーストダメージ
        /// </summary>
        public static cAttackParam GetPlayerAttackParam2()
        {
            return s_inst.m_player.attackParam2;
        }

        /// <summary>
        /// プレイヤーのブレイクダメージ
        /// </summary>
        public static cAttackParam GetPlayerAttackParam3()
        {
            return s_inst.m_player.attackParam3;
        }
        #endregion

        #region 防御力
        /// <summary>
        /// プレイヤーの防御力
        /// </summary>
        public static cDefenceParam GetPlayerDefenceParam()
        {
            return s_inst.m_player.defenceParam;
        }

        /// <summary>
        /// ボスの攻撃力
        /// </summary>
        public static cAttackParam GetBossAttackParam()
        {
            // The boss attack stays null for an escort mission, because stageStart sets it to null
            // in that branch.
            return s_inst.m_enemy.attackParam;
        }
        
        /// <summary>
        /// ボスの防御力
        /// </summary>
        public static cDefenceParam GetBossDefenceParam()
        {
            return s_inst.m_enemy.defenceParam;
        }
        #endregion

        #region ボーナスデータ

        /// <summary>
        /// 壁アタックのダメージボーナス
        /// </summary>
        public static float wallAttackBonus { get; private set; }

        /// <summary>
        /// ボーナスデータの初期化（ステージ進行に影響し無い特殊値を初期化する)
        /// </summary>
        private static void setupDamageBonus()
        {
            // Must run after setupDamageCoefficient, which sets the wall-attack coefficient;
            // MissionStart keeps that order. For example, 0.3 × a bike ratio of 2.0 gives 0.6.
            wallAttackBonus = dmgCoefficientWallAttack;
            wallAttackBonus *= getBikeWallAttackRatio();
        }
        #endregion

        #region エネミーの攻撃力・防御力パラメータ取得
        /// <summary>
        /// 雑魚敵の攻撃力を再取得する
        /// </summary>
        public static cAttackParam GetEnemyAttackParam(eChaseEnemy id, int idx)
        {
            // Returns null for an unknown enemy, a missing attack table, or an index outside 0 to
            // Length-1.
            cEnemy en = cMissionData.instance.getMissionEnemy(id);
            if (en != null)
            {
                cAttackParam[] param = en.attackParam;
                if (param != null && 0 <= idx && idx < param.Length) return param[idx];
            }
            return null;
        }

        /// <summary>
        /// ボスの攻撃パラメータを再取得する
        /// </summary>
        public static cAttackParam GetBossAttackParam(cChaseStageParam.eStageParamKind kind)
        {
            // Reads the boss from the mission data each time, so a different kind gives that
            // kind's parameter rather than the one stored at stage start.
            cBoss boss = cMissionData.instance.getMissionBoss();
            if (boss != null) return boss.getAttackParam(kind);
            return null;
        }

        /// <summary>
        /// 雑魚敵の防御力を再取得する
        /// </summary>
        public static cDefenceParam GetEnemyDefenceParam(eChaseEnemy id)
        {
            // Returns null when the mission has no such enemy.
            cEnemy en = cMissionData.instance.getMissionEnemy(id);
            return en != null ? en.defenceParam : null;
        }
        #endregion

        #endregion

        #region 対敵属性処理

        /// <summary>
        /// 対敵属性が有効になる状態かどうか
        /// </summary>
        private static bool s_antiEnemyAvail1 = false;

        /// <summary>
        /// 対敵属性が有効になる状態かどうか（敵が最大防御力補正を受けられる状態として優勢かどうか）
        /// </summary>
        private static bool s_antiEnemyAvail2 = false;

        /// <summary>
        /// 対敵属性値を計算し、敵情報のフィールドに格納するヘルパー関数
        /// </summary>
        private static void setupAntiValue()
        {
            // The weapon, bike and enemy list are used without null checks. Each boss and enemy
            // gets its weapon and bike anti-enemy values written onto it for later use.
            cMissionData md = cMissionData.instance;
            cWeapon wp = GetEquipedWeapon();
            cBike bk = GetEquipedBike();

            cAntiEnemies ewp = wp.antiEnemies;
            cAntiEnemies ebk = bk.antiEnemies;

            // Both flags are cleared first, so they reflect only the current mission's enemies.
            s_antiEnemyAvail1 = false;
            s_antiEnemyAvail2 = false;

            // ボスの対敵属性値
            cBoss boss = md.getMissionBoss();
            float vwp, vbk;
            if (boss != null)
            {
                vwp = ewp.getAntiValue(boss.id);
                vbk = ebk.getAntiValue(boss.id);

                boss.antiValueOfWeapon = vwp;
                boss.antiValueOfBike = vbk;

                // The weapon flag turns on when any value is above 1.0; the bike flag turns on
                // when any value is below 1.0. Once set, a flag stays set for the rest of the
                // scan.
                if (vwp > 1.0f) s_antiEnemyAvail1 = true;
                if (vbk < 1.0f) s_antiEnemyAvail2 = true;
            }

            // 雑魚敵の対敵属性値..
            cEnemy[] em = md.getMissionEnemyList();
            // Ordinary enemies use the same two rules as the boss, so one matching enemy is enough
            // to raise either flag.
            foreach (cEnemy e in em)
            {
                vwp = ewp.getAntiValue(e.id);
                vbk = ebk.getAntiValue(e.id);

                e.antiValueOfWeapon = vwp;
                e.antiValueOfBike = vbk;

                if (vwp > 1.0f) s_antiEnemyAvail1 = true;
                if (vbk < 1.0f) s_antiEnemyAvail2 = true;
            }
        }

        /// <summary>
        /// 武器特殊属性（効果のある敵）説明文取得
        /// </summary>
        public static string GetAntiEnemyDescriptionOfWeapon()
        {
            string str = null;
            cWeapon wp = GetEquipedWeapon();
            // A description is returned only when the flag is set and the weapon's description key
            // is not empty; otherwise the result is null.
            if (wp != null && s_antiEnemyAvail1)
            {
                string desc = wp.antiEnemyDescription;
                if (!string.IsNullOrEmpty(desc)) str = Localization.Get(desc);
            }
            return str;
        }

        /// <summary>
        /// 乗車中ヴィークル特殊属性（効果を受けない敵）説明文取得
        /// </summary>
        public static string GetAntiEnemyDescriptionOfBike()
        {
            string str = null;
            cBike bk = GetEquipedBike();
            // Same rule for the bike, based on the bike flag.
            if (bk != null && s_antiEnemyAvail2)
            {
                string desc = bk.antiEnemyDescription;
                if (!string.IsNullOrEmpty(desc)) str = Localization.Get(desc);
            }
            return str;
        }
        #endregion

        #region オートプレイ処理

        /// <summary>
        /// オートプレイが設定可能かどうかを返す
        /// </summary>
        public static bool isAutoPlayEnabled
        {
            get
            {
                // Auto play is available only when the UniqueComponent<gv> instance and its
                // MissionData both exist and GameSetting allows it for that mission.
                if (UniqueComponent<gv>.Instance != null
                    && UniqueComponent<gv>.Instance.MissionData != null)
                {
                    return GameSetting.IsAutoPlayEnabled(UniqueComponent<gv>.Instance.MissionData);
                }

                return false;
            }
        }

        /// <summary>
        /// オートプレイが有効かどうかを返す／設定する
        /// </summary>
        public static bool isAutoPlay
            { get { return isAutoPlayEnabled && GameSetting.AutoPlay[UniqueComponent<gv>.Instance.MissionData]; }
              // The getter is false whenever auto play is unavailable, and the setter silently
              // ignores writes in that case. The stored setting is kept per MissionData in
              // GameSetting.AutoPlay.
              set { if (isAutoPlayEnabled) GameSetting.AutoPlay[UniqueComponent<gv>.Instance.MissionData] = value; }
        }
        #endregion

		#endregion
	}
}
