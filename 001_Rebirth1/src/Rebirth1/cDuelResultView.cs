/*
 * Runs the result screens after a mission as a chain of Unity coroutines on a host MonoBehaviour.
 * startBeforeRoulette shows experience growth, then either the raid ranking or the evaluation
 * panel, then the reward sequence, an extra panel for ranking missions and a fade into the
 * roulette. startAfterRoulette shows the treasure panel. Both keep m_avail true while they run.
 * Panels are built from prefabs under the Result folder, and their placeholder children are
 * swapped for generated text or icon objects. Scores come from cBattleParam, and rewards also come
 * from the EndMissionResponse passed to the constructor when one is given. Most stages wait for
 * the panel's own animation to finish, then for a tap, before they tear the panel down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Rebirth1.Common;
using Rebirth1.Chase;
using Rebirth1.Custom;
using Rebirth1.GM;
using Rebirth1.Network;
using Rebirth1.Sys;

namespace Rebirth1
{
    namespace Duel
    {
        /// <summary>
        /// Not a MonoBehaviour: it owns no update loop, so every sequence runs through
        /// StartCoroutine on the m_mb passed to the constructor, and the panels it creates live
        /// until destroyPanelN, Destroy or a sequence removes them.
        /// </summary>
        public class cDuelResultView
        {
            /// <summary>
            /// Folder that createPanel joins with a prefab name and ".prefab". ResultSeq spells the
            /// same folder out literally when it loads the rank prefab.
            /// </summary>
            const string PREFAB_DIR = "Assets/ABResources/Result";
            /// <summary>
            /// Seconds to pause before the tap wait in Result1_Seq, and after cBgm.Stop before the
            /// roulette hand-off in ResultSeq.
            /// </summary>
            const float RESULT_NEXT_WAIT_TIME = 1.0f;

            // 位置調整用
            public float m_TreasureOffsetY = -100;

            // controll
            MonoBehaviour          m_mb;
            /// <summary>
            /// True from the first step of ResultSeq or ResultSeqAfter until that coroutine runs to
            /// its end. If the coroutine is stopped part way, the flag keeps its last value.
            /// </summary>
            bool m_avail = false;

            // panel0
            GameObject m_panel0 = null;
            /// <summary>
            /// Component on the tap-next panel. Every stage toggles its "ahead" hint through
            /// setAheadVisible, and setupPanel4 hands it to the panel-4 component.
            /// </summary>
            mbResultPanel0 m_script0 = null;

            // panel1
            GameObject m_panel1 = null;

            // panel2
            GameObject m_panel2 = null;

            // panel3
            GameObject m_panel3 = null;

            // panel_Growth
            GameObject m_Growth = null;

            // panel_Treasure
            GameObject m_Treasure = null;

            // General Value
            cCommonString m_genVal;
            /// <summary>
            /// Each m_genValNN is a separate cCommonString from getGenValue with that font size, so
            /// changing the colour of one, as setRankObj and setRankObj_s do, leaves the others as
            /// they were.
            /// </summary>
            cCommonString m_genVal18;
            cCommonString m_genVal20;
            cCommonString m_genVal24;
            cCommonString m_genVal28;
            cCommonString m_genVal32;
            cCommonString m_genVal38;
            cCommonString m_genVal46;

            // プレイヤーナレーション関係
            GameObject m_PlayerNarration = null;            

            // Rank Obj
            GameObject m_TotalRank = null;

            // Reward
            GameObject m_ResultReward = null;


            /// <summary>
            /// Container made in the constructor. setRankObj_gauge fills it with a scaled copy of
            /// the total-rank gauge and labels, then hides it until Reward_Seq shows it.
            /// </summary>
            GameObject m_ResultRewardGauge = null;

            /// <summary>
            /// May be null. The gil and rare-drop helpers then fall back to cBattleParam and
            /// cMissionEndBridge, while RaidRanking_Seq reads AfterRaidData and BeforeRaidData from
            /// it without a null check.
            /// </summary>
            EndMissionResponse m_EndMissionResponse = null;

            //==========================================================
            //==========================================================
            // 初期化
            public cDuelResultView( MonoBehaviour mb, EndMissionResponse emr )
            {
                // The host must stay alive while the sequences run, since every nested coroutine
                // is started on it and stops if it is disabled or destroyed.
                m_mb = mb;
                m_EndMissionResponse = emr;

                m_panel0 = null;
                m_panel1 = null;
                m_panel2 = null;
                m_panel3 = null;

                // Plain value style, without its own font-size override. Only the gil value in
                // setupPanel2_GilReward uses it.
                m_genVal = getGenValue();
                m_genVal18 = getGenValue(); m_genVal18.fontSize = 18;
                m_genVal20 = getGenValue(); m_genVal20.fontSize = 20;
                m_genVal24 = getGenValue(); m_genVal24.fontSize = 24;
                m_genVal28 = getGenValue(); m_genVal28.fontSize = 28;
                m_genVal32 = getGenValue(); m_genVal32.fontSize = 32;
                m_genVal38 = getGenValue(); m_genVal38.fontSize = 38;
                m_genVal46 = getGenValue(); m_genVal46.fontSize = 46;

                // A new empty object that every instance creates, scaled by cLayout. It stays
                // empty until setRankObj_gauge parents gauge parts under it.
                m_ResultRewardGauge = new GameObject("ResultRewardGauge");
                cLayout.SetScale(m_ResultRewardGauge.transform);

                // Looks first in the NGUI object registry, which can hold inactive objects. It
                // falls back to GameObject.Find, which only finds active objects, so
                // m_ResultReward can stay null and Reward_Seq then skips its reward sequence.
                if (Common.NguiObjects != null)
                {
                    m_ResultReward = Common.NguiObjects.getObject("ResultReward");
                }
                if (m_ResultReward == null)
                {
                    m_ResultReward = GameObject.Find("ResultReward");
                }
            }

            //==========================================================
            //==========================================================
            public bool IsAvail()
            {
                // Callers can poll this to tell when the sequence they started has finished. It is
                // false before any start and after each sequence ends.
                return m_avail;
            }

            //==========================================================
            //==========================================================
            public void Destroy()
            {
                // The narration object is parented under m_panel0, so Unity destroys it with that
                // panel. m_TotalRank and the gauge container are not touched here.
                destroyPanel0();
                destroyPanel1();
                destroyPanel2();
                destroyPanel3();
                cMisc.DestroyObj(ref m_Growth);
                cMisc.DestroyObj(ref m_Treasure);
            }

            //==========================================================
            //==========================================================
            public void startBeforeRoulette()
            {
                // The coroutine is started and not stored, so nothing here can stop it. Calling
                // this twice runs two sequences that share the same panel fields.
                m_mb.StartCoroutine(ResultSeq());
            }

            //==========================================================
            //==========================================================
            public void startAfterRoulette(GameObject back_window)
            {
                // back_window, if not null, becomes the parent of the treasure panel, and the
                // panel is offset by m_TreasureOffsetY inside it.
                m_mb.StartCoroutine(ResultSeqAfter(back_window));
            }

            /// <summary>
            /// Uses the shared audio store when one exists, otherwise the roulette manager's store.
            /// If neither exists the sound is dropped without error.
            /// </summary>
            private void playSe(string name)
            {
                if (Common.AudioStore != null)
                {
                    Common.AudioStore.playOneShot(name);
                }
                else if (mbRouletteManager.AudioStore != null)
                {
                    mbRouletteManager.AudioStore.playOneShot(name);
                }
            }

            //==========================================================
            //==========================================================
            IEnumerator ResultSeq()
            {
                // ResultSeq is the main result flow. It first builds the total-rank badge and the
                // tap-next panel, then runs growth, evaluation or raid ranking, reward, optional
                // panel 4 and the roulette fade, one after another with yield return.
                m_avail = true;

                // リザルト
                GameEnum.ClearRank rank = cBattleParam.getMissionClearRank();
                string name = getRankPrefabName(rank);
                string path = "Assets/ABResources/Result/" + name + ".prefab";
                // The rank badge is created hidden. setRankObj later moves it into the rank slot
                // of a panel and shows it, and ForRoulette_Seq moves it again, so this one object
                // is passed between panels.
                m_TotalRank = cMisc.CreateObj(path);
                m_TotalRank.SetActive(false);
            m_panel0 = createPanel("ResultPanel0");
            m_script0 = m_panel0.GetComponent<mbResultPanel0>();
            // Swaps the panel's text placeholder for a 26-point centred localized "tap next"
            // label. m_text must be reassigned because changeText destroys the old object and
            // returns the new one.
            m_script0.m_text = changeText(m_script0.m_text, 26, Localization.Get("Result_TapNext"), eOriginIs.CENTER);

            GameObject p;
            // The voice prefab is optional. If it fails to load, m_PlayerNarration stays null and
            // playVoice does nothing.
            p = cResources.Load("Assets/ABResources/Chase/Char/001/voice002.prefab", typeof(GameObject)) as GameObject;
            if( p != null )
            {
                m_PlayerNarration = MonoBehaviour.Instantiate(p, Vector3.zero, Quaternion.identity) as GameObject;
                if( m_PlayerNarration != null )
                {
                    m_PlayerNarration.name = "PlayerNarration";
                    // Parenting under panel0 ties the narration's lifetime to that panel through
                    // destroyPanel0.
                    m_PlayerNarration.transform.parent = m_panel0.transform;
                }
            }

            // あとで見ようの吹き出し
            m_script0.setAheadVisible(false);

            // A short pause so the narration object and panel exist for a moment before the voice
            // is triggered.
            yield return new WaitForSeconds(0.1f);

            playVoice();

            // yield return on a started coroutine makes ResultSeq wait until the growth stage,
            // including its tap, is finished.
            yield return m_mb.StartCoroutine(ResultGrowth_Seq(cBattleParam.instance.getClearExp()));

            // クエストから開始したときはランキングを表示する
            if (cMissionStartBridge.isRaid)
            {
                // Raid missions show the raid ranking window in place of the per-item evaluation
                // panel, so the rank badge is never placed into a panel on this path.
                yield return m_mb.StartCoroutine(RaidRanking_Seq());
            }
            else
            {
                yield return m_mb.StartCoroutine(Result1_Seq());
                yield return new WaitForSeconds(0.1f);
            }
            

            yield return m_mb.StartCoroutine(Reward_Seq());
            yield return new WaitForSeconds(0.1f);

            // For ranking missions the gauge container, reward object and any panel 3 are hidden
            // first, so that panel 4 is not drawn over them.
            if (cBattleParam.IsRankingMission())
            {
                // 報酬画面と被るので評価ゲージを非表示にしておく
                if (m_ResultReward != null)
                {
                    m_ResultReward.SetActive(false);
                }
                if (m_ResultRewardGauge != null)
                {
                    m_ResultRewardGauge.SetActive(false);
                }
                destroyPanel3();

                yield return new WaitForSeconds(0.1f);

                yield return m_mb.StartCoroutine(Result4_Seq());
            }

            // The BGM stop is issued, then the flow waits RESULT_NEXT_WAIT_TIME, one second,
            // before checking for roulette data.
            cBgm.Stop(1.25f);
            yield return new WaitForSeconds(RESULT_NEXT_WAIT_TIME);

            // ルーレットへ
            if (cBattleParam.instance.getRouletteData() != null)
            {
                // Roulette data gates the fade-to-roulette stage. Without it the sequence ends
                // right after the wait and no ForRouletteObject is created.
                yield return m_mb.StartCoroutine(ForRoulette_Seq());
            }

            m_avail = false;
        }

        //==========================================================
        //==========================================================
        IEnumerator ResultSeqAfter(GameObject back_window)
        {
            // ResultSeqAfter builds the treasure panel, waits one frame, and clears the flag. The
            // panel itself stays until Destroy.
            m_avail = true;

            yield return m_mb.StartCoroutine(ResultTreasure_Seq(back_window));

            yield return null;

            m_avail = false;
        }


        //==========================================================
        // プレイヤーナレーションを起動する
        //==========================================================
        void playVoice()
        {
            // Chooses one of the narration's voice sets from the mission goal: 0 for convoy,
            // arrival, time-limit and survival goals, 1 for enemy and second-arrival goals, 2 for
            // boss goals. Any other goal, such as COLLECT, leaves m_Play unset, so no voice plays.
            if( m_PlayerNarration != null )
            {
                mbChasePlayVoice script = m_PlayerNarration.GetComponent<mbChasePlayVoice>();
                if( script != null )
                {
                    switch (cMakeMap.m_MissionGoal)
                    {
                        case eMissionGoal.CONVOY:
                        case eMissionGoal.ARRIVAL:
                        case eMissionGoal.TIMELIMIT:
                        case eMissionGoal.SURVIVAL:
                            script.m_PlaySet = 0;
                            script.m_Play = true;
                            break;
                        case eMissionGoal.ENEMY:
                        case eMissionGoal.ARRIVAL2:
                            script.m_PlaySet = 1;
                            script.m_Play = true;
                            break;
                        case eMissionGoal.BOSS:
                            script.m_PlaySet = 2;
                            script.m_Play = true;
                            break;
                    }
                }
            }
        }

        //==========================================================
        // パネル1
        //==========================================================
        IEnumerator Result1_Seq()
        {
            // Any panel 3 left from an earlier stage is hidden so that the evaluation panel is
            // drawn alone.
            if (m_panel3 != null)
            {
                m_panel3.SetActive(false);
            }

            // The layout is picked from the set of evaluation types in the score details, not from
            // cMakeMap.m_MissionGoal. ARRIVAL, ARRIVAL2 and TIMELIMIT never come out of
            // getPanel1Type, and its NONE reaches the default case, so those goals use the 1A
            // layout.
            eMissionGoal goal_type = getPanel1Type();

            switch (goal_type)
            {
                case eMissionGoal.ENEMY:
                    setupPanel1A();
                    break;
                case eMissionGoal.BOSS:
                    setupPanel1B();
                    break;
                case eMissionGoal.CONVOY:
                    setupPanel1C();
                    break;
                case eMissionGoal.ARRIVAL2:
                    setupPanel1A();
                    break;
                case eMissionGoal.ARRIVAL:
                    setupPanel1A();
                    break;
                case eMissionGoal.TIMELIMIT:
                    setupPanel1A();
                    break;
                case eMissionGoal.SURVIVAL:
                    setupPanel1D();
                    break;
                case eMissionGoal.COLLECT:
                    setupPanel1E();
                    break;
                default:
                    setupPanel1A();
                    break;
            }

            if (m_panel1 != null)
            {
                printCoolNice(m_panel1);
            }

            // Depends on a setupPanel1 variant having set m_panel1 just before, since every case
            // of the switch creates it.
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            // 表示完了待ち
            while (!script1.m_DoneAll)
            {
                // Polls once per frame until the panel component reports that all its rows have
                // finished animating.
                yield return 0;
            }

            m_script0.setAheadVisible(true);

            // 待ち
            yield return new WaitForSeconds(RESULT_NEXT_WAIT_TIME);

            // クリックされるまで待つ
            while (!cInput.GetTouchUp())
            {
                yield return 0;
            }
            playSe("se_ui_tap_general");

            // リザルトランクを非表示に
            m_TotalRank.transform.parent = null;
            m_TotalRank.SetActive(false);

            m_script0.setAheadVisible(false);

            // 破棄
            destroyPanel1();
        }

        /// <summary>
        /// Layout 1A has four scored rows: clear time, damage ratio, kills, and cool/nice actions.
        /// The score array is indexed in pairs by metric: 0-1 time, 2-3 damage, 4-5 action, 6-7
        /// kill, 8-9 max damage, 10-11 escort, 12-13 distance, and 14 is the overall evaluation
        /// used for the item bonus.
        /// </summary>
        private void setupPanel1A()
        {
            m_panel1 = createPanel("ResultPanel1A");
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            cBattleParam param = cBattleParam.instance;

            int[] scores = cBattleParamSub.getMissionScore();

            // 1:ClearTime ss[0]
            setupPanel1_ClearTime(script1.m_ss[0], scores[0], scores[1], param.clearTime);

            // 2:AreaCount ss[1]
            int rate2 = Mathf.Clamp((int)(param.damagedRate * 100), 0, 100);
            // The damage ratio is shown as a whole percent, truncated and clamped. For example
            // 0.374 gives 37, and 1.2 gives 120, which is clamped to 100.
            setupPanel1_Count(script1.m_ss[1], scores[2], scores[3], rate2.ToString());

            // 3:Kill ss[2]
            setupPanel1_Count(script1.m_ss[2], scores[6], scores[7], param.defeatEnemyCount);

            // 4:Action ss[3]
            setupPanel1_Count2((mbRankBarParts2)(object)script1.m_ss[3], scores[4], scores[5], param.coolActionCount, param.niceActionCount);

            // setRankObj_s adds the title, unit and points to each row, and hides a row whose
            // evaluation type has no positive max score in the details.
            setRankObj_s(script1.m_ss[0], GameEnum.EvaluationType.ClearTime);
            setRankObj_s(script1.m_ss[1], GameEnum.EvaluationType.DamagedRatio);
            setRankObj_s(script1.m_ss[2], GameEnum.EvaluationType.KillEnemyCount);
            setRankObj_s(script1.m_ss[3], GameEnum.EvaluationType.CoolActionCount);

            // 5:Total
            setRankObj_gauge(script1.m_ss[5]);
            // In 1A the gauge sits in slot 5, the total title and score in slot 4, and the rank
            // badge in slot 6. The other layouts use slots 4, 3 and 5.
            setRankObj(script1.m_ss[4], script1.m_ss[6]);

            setItemBonus(m_panel1, (eMissionEvaluation)scores[14]);
        }

        /// <summary>
        /// Layout 1B, for boss-type evaluations, shows clear time, damage ratio as a percent, and
        /// the largest damage value dealt.
        /// </summary>
        private void setupPanel1B()
        {
            m_panel1 = createPanel("ResultPanel1B");
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            cBattleParam param = cBattleParam.instance;

            int[] scores = cBattleParamSub.getMissionScore();

            int rate2 = Mathf.Clamp((int)(param.damagedRate * 100), 0, 100);

            // 1:ClearTime ss[0]
            setupPanel1_ClearTime(script1.m_ss[0], scores[0], scores[1], param.clearTime);

            // 2:Damaged -
            setupPanel1_Count(script1.m_ss[1], scores[2], scores[3], rate2.ToString());

            // 3:MaxDamage -
            setupPanel1_Count(script1.m_ss[2], scores[8], scores[9], param.maxDamage.ToString());

            setRankObj_s(script1.m_ss[0], GameEnum.EvaluationType.ClearTime);
            setRankObj_s(script1.m_ss[1], GameEnum.EvaluationType.DamagedRatio);
            setRankObj_s(script1.m_ss[2], GameEnum.EvaluationType.MaxDamageValue);

            // 4:Total
            setRankObj_gauge(script1.m_ss[4]);
            setRankObj(script1.m_ss[3], script1.m_ss[5]);

            setItemBonus(m_panel1, (eMissionEvaluation)scores[14]);
        }

        /// <summary>
        /// Layout 1C, for escort-type evaluations, shows kills, the escort target's damage ratio
        /// and the player's damage ratio, both clamped to 0-100 percent in the same way as in 1A.
        /// </summary>
        private void setupPanel1C()
        {
            m_panel1 = createPanel("ResultPanel1C");
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            cBattleParam param = cBattleParam.instance;

            int[] scores = cBattleParamSub.getMissionScore();

            int rate2 = Mathf.Clamp((int)(param.damagedRate * 100), 0, 100);
            int rate3 = Mathf.Clamp((int)(param.targetDamagedRate * 100), 0, 100);

            // 1:Kill ss[0]
            setupPanel1_Count(script1.m_ss[0], scores[6], scores[7], param.defeatEnemyCount);

            // 2:Safety ss[1]
            setupPanel1_Count(script1.m_ss[1], scores[10], scores[11], rate3.ToString());

            // 3:Damaged ss[2]
            setupPanel1_Count(script1.m_ss[2], scores[2], scores[3], rate2.ToString());

            setRankObj_s(script1.m_ss[0], GameEnum.EvaluationType.KillEnemyCount);
            setRankObj_s(script1.m_ss[1], GameEnum.EvaluationType.EscortTargetDamagedRatio);
            setRankObj_s(script1.m_ss[2], GameEnum.EvaluationType.DamagedRatio);
            
            // 4:Total
            setRankObj_gauge(script1.m_ss[4]);
            setRankObj(script1.m_ss[3], script1.m_ss[5]);

            setItemBonus(m_panel1, (eMissionEvaluation)scores[14]);
        }

        /// <summary>
        /// Layout 1D, for survival-type evaluations, shows the distance truncated to an int, the
        /// kills, and the cool/nice counts.
        /// </summary>
        private void setupPanel1D()
        {
            m_panel1 = createPanel("ResultPanel1D");
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            cBattleParam param = cBattleParam.instance;

            int[] scores = cBattleParamSub.getMissionScore();

            // 1:Distance ss[0]
            setupPanel1_Count(script1.m_ss[0], scores[12], scores[13], (int)param.survivalDistance);

            // 2:Kill ss[1]
            setupPanel1_Count(script1.m_ss[1], scores[6], scores[7], param.defeatEnemyCount);

            // 3:Action ss[2]
            setupPanel1_Count2((mbRankBarParts2)(object)script1.m_ss[2], scores[4], scores[5], param.coolActionCount, param.niceActionCount);

            setRankObj_s(script1.m_ss[0], GameEnum.EvaluationType.SurvivalDistance);
            setRankObj_s(script1.m_ss[1], GameEnum.EvaluationType.KillEnemyCount);
            setRankObj_s(script1.m_ss[2], GameEnum.EvaluationType.CoolActionCount);

            // 4:Total
            setRankObj_gauge(script1.m_ss[4]);
            setRankObj(script1.m_ss[3], script1.m_ss[5]);

            setItemBonus(m_panel1, (eMissionEvaluation)scores[14]);
        }

        /// <summary>
        /// Layout 1E, for collect-type evaluations, is layout 1D with clear time in place of
        /// distance.
        /// </summary>
        private void setupPanel1E()
        {   
            m_panel1 = createPanel("ResultPanel1E");
            mbResultPanel1 script1 = m_panel1.GetComponent<mbResultPanel1>();

            cBattleParam param = cBattleParam.instance;

            int[] scores = cBattleParamSub.getMissionScore();

            // 1:ClearTime ss[0]
            setupPanel1_ClearTime(script1.m_ss[0], scores[0], scores[1], param.clearTime);

            // 2:Kill ss[1]
            setupPanel1_Count(script1.m_ss[1], scores[6], scores[7], param.defeatEnemyCount);

            // 3:Action ss[2]
            setupPanel1_Count2((mbRankBarParts2)(object)script1.m_ss[2], scores[4], scores[5], param.coolActionCount, param.niceActionCount);

            setRankObj_s(script1.m_ss[0], GameEnum.EvaluationType.ClearTime);
            setRankObj_s(script1.m_ss[1], GameEnum.EvaluationType.KillEnemyCount);
            setRankObj_s(script1.m_ss[2], GameEnum.EvaluationType.CoolActionCount);

            // 4:Total
            setRankObj_gauge(script1.m_ss[4]);
            setRankObj(script1.m_ss[3], script1.m_ss[5]);

            setItemBonus(m_panel1, (eMissionEvaluation)scores[14]);
        }

        private void setupPanel1_ClearTime(mbRankBarParts script, int score2, int score3, float time)
        {
            // The time string is built by the speed-progress panel helper, so the clear time
            // appears in that panel's format. The score2 and score3 arguments are not read.
            string score1 = cSpeedProgressPanel.getTimeStr(time, 38);
            m_genVal38.changeObj(script.m_value, score1, eOriginIs.RIGHT_MIDDLE);
        }

        private void setupPanel1_Count(mbRankBarParts script, int score2, int score3, int count)
        {
            string wStr = count.ToString();
            m_genVal38.changeObj(script.m_value, wStr, eOriginIs.RIGHT_MIDDLE);

        }

        private void setupPanel1_Count2(mbRankBarParts2 script, int score2, int score3, int count1, int count2)
        {
            // Both counts use the 32-point style, smaller than the 38 points of single-value rows,
            // because the row holds two numbers.
            m_genVal32.changeObj(script.m_value, count1.ToString(), eOriginIs.RIGHT_MIDDLE);
            m_genVal32.changeObj(script.m_value2, count2.ToString(), eOriginIs.RIGHT_MIDDLE);
        }

        private void setupPanel1_Count(mbRankBarParts script, int score2, int score3, string str)
        {
            m_genVal38.changeObj(script.m_value, str, eOriginIs.RIGHT_MIDDLE);
        }

        //==========================================================
        // 旧オブジェクトと新オブジェクトを差し替え、旧オブジェクトは破棄
        private GameObject changeGameObject(GameObject o, GameObject n)
        {
            // The new object takes the old one's parent, local position and local scale, but not
            // its rotation, and then the old one is destroyed. If either argument is null nothing
            // is moved or destroyed and n is returned as it is, which can be null.
            if (o != null && n != null)
            {
                n.transform.parent = o.transform.parent;
                n.transform.localPosition = o.transform.localPosition;
                n.transform.localScale = o.transform.localScale;
                GameObject.Destroy(o);
            }
            return n;
        }

        //==========================================================
        // 文字列オブジェクトを生成、旧オブジェクトと差し替え、旧オブジェクトは破棄
        private GameObject changeText(GameObject o, int fsize, string str, eOriginIs origin)
        {
            // A new cTextObj is built for each call, so the font size set here affects only this
            // label.
            cTextObjParam pm = new cTextObjParam();
            pm.fontSize = fsize;
            cTextObj textObj = new cTextObj(pm);
            GameObject n = textObj.GenerateObj(str, origin);
            changeGameObject(o, n);
            return n;
        }

        //==========================================================
        private void setRankObj_gauge(mbRankBarParts script)
        {
            // The row's gauge component does two jobs. The original gets the totals with its
            // advance flag true. An instantiated copy gets the same totals with the flag false and
            // is advanced at once, then moved into m_ResultRewardGauge for the reward screen.
            mbValuationGauge ng = script.gameObject.GetComponentInChildren<mbValuationGauge>();
            if (ng == null)
            {
                return;
            }

            GameObject n = MonoBehaviour.Instantiate(ng.gameObject) as GameObject;

            List<long> ls = cBattleParam.getMissionRankNeedScore();
            int[] rank;

            // The S, A and B thresholds are read by the enum's int values as list indices, so the
            // list must reach index S. With fewer entries the built-in 80/55/30 is used.
            if (ls == null || ls.Count == 0 || ls.Count <= (int)GameEnum.ClearRank.S)
            {
                // BattleParam にランク情報が設定されていなかったらデフォ値を格納
                rank = new int[]{ 80, 55, 30 };
            }
            else
            {
                // S A B
                rank = new int[]
                {
                    (int)ls[(int)GameEnum.ClearRank.S],      // S
                    (int)ls[(int)GameEnum.ClearRank.A],      // A
                    (int)ls[(int)GameEnum.ClearRank.B],      // B
                };
            }

            List<cBattleParam.cEvalParam> list = cBattleParam.getMissionScoreDetails();
            long m = 0;
            long maxscore = 0;
            // Only evaluation entries with a positive MaxScore count towards the totals. The long
            // sums are cast to int when passed to SetParameter.
            for (int i=0; i<list.Count; i++)
            {
                if (list[i].MaxScore > 0)
                {
                    m += list[i].Score;
                    maxscore += list[i].MaxScore;
                }
            }

            ng.SetParameter(rank, (int)maxscore, (int)m, true);

            // The copy is placed at fixed layout coordinates with z = -100, then parented and
            // scaled to 1.5 on x and y.
            cLayout.SetPosition(n.transform, eLayout.CENTER, 198.0f, 580.0f, -100.0f );
            n.transform.parent = m_ResultRewardGauge.transform;
            n.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

            mbValuationGauge ng2 = n.GetComponent<mbValuationGauge>();
            ng2.SetParameter(rank, (int)maxscore, (int)m, false);
            ng2.SkipAdvanceGauge();

            cTextObj to = new cTextObj(new cTextObjParam { fontSize = 22 });

            GameObject ranktitle = to.GenerateObj("[e黒]" + Localization.Get("Result_TotalRank"), eOriginIs.RIGHT_MIDDLE);
            cLayout.SetPosition(ranktitle.transform, eLayout.CENTER, 218.0f, 560.0f, -110.0f);
            ranktitle.transform.parent = m_ResultRewardGauge.transform;
            ranktitle.transform.localScale = Vector3.one;

            string score;
            // The score uses the highlighted format only when the total reaches the maximum. For
            // example m = 120, maxscore = 150 gives the plain "(120/150)" form.
            if (m >= maxscore)
            {
                score = string.Format("[e黒]([c黄]{0}[c白]/{1})", m, maxscore);
            }
            else
            {
                score = string.Format("[e黒]({0}/{1})", m, maxscore);
            }

            GameObject a = to.GenerateObj(score, eOriginIs.LEFT_MIDDLE);
            cLayout.SetPosition(a.transform, eLayout.CENTER, 263.0f, 560.0f, -110.0f);
            a.transform.parent = m_ResultRewardGauge.transform;
            a.transform.localScale = Vector3.one;

            GameEnum.ClearRank rankSSS = cBattleParam.getMissionClearRank();
            // The rank sprite name comes from the enum name, for example rank_S_s for ClearRank.S,
            // so the atlas needs one entry for each ClearRank name.
            GameObject tex = cChaseDuelAtlas.instance.GenerateObj(
                string.Format("rank_{0}_s", rankSSS.ToString()), eOriginIs.CENTER);
            cLayout.SetPosition(tex.transform, eLayout.CENTER, 242.0f, 555.0f, -110.0f);
            tex.transform.parent = m_ResultRewardGauge.transform;
            tex.transform.localScale = Vector3.one;

            Vector2 diff = calcNGUIScreenSizeDifference();

            // The whole container is shifted by half the gap between the real NGUI screen size and
            // the 640-high base, so the gauge keeps its place on screens that differ from the
            // base. It is hidden until Reward_Seq shows it.
            m_ResultRewardGauge.transform.localPosition = new Vector3(diff.x / 2.0f, diff.y / 2.0f, 0.0f);
            m_ResultRewardGauge.SetActive(false);
        }

        //==========================================================
        private void setRankObj(mbRankBarParts scriptTitle, mbRankBarParts script)
        {
            scriptTitle.m_title = changeText(scriptTitle.m_title, 26, Localization.Get("Result_TotalRank"), eOriginIs.LEFT_MIDDLE);
            // Moves the shared rank badge into this panel's rank slot and destroys the
            // placeholder, so m_TotalRank must be detached again before this panel is destroyed.
            script.m_rank = changeGameObject(script.m_rank, m_TotalRank);
            m_TotalRank.SetActive(true);

            List<cBattleParam.cEvalParam> list = cBattleParam.getMissionScoreDetails();
            long maxscore = 0;
            long score = 0;
            for (int i=0; i<list.Count; i++)
            {
                if (list[i].MaxScore > 0)
                {
                    score += list[i].Score;
                    maxscore += list[i].MaxScore;
                }
            }
            // Both colours are set on every call because m_genVal46 keeps its last colour between
            // calls. Only a perfect total is drawn yellow.
            if (score == maxscore)
            {
                m_genVal46.mojiColor = Color.yellow;
            }
            else
            {
                m_genVal46.mojiColor = Color.white;
            }
            
            m_genVal46.changeObj(scriptTitle.m_score2, score.ToString(), eOriginIs.RIGHT_MIDDLE);
            m_genVal28.changeObj(scriptTitle.m_score3, "/" + maxscore.ToString()+"Pt", eOriginIs.LEFT_MIDDLE);
        }

        //==========================================================
        private void setRankObj_s(mbRankBarParts script, GameEnum.EvaluationType type)
        {
        
            // Maps the evaluation type to a localization key. ChainCount gets an empty key, and
            // any type not listed passes null to Localization.Get.
            string title = null;

            switch (type)
            {
                // 時間
                case GameEnum.EvaluationType.ClearTime:
                    title = "Result_ClearTime";
                    break;

                // プレイヤーのダメージ
                case GameEnum.EvaluationType.DamagedRatio:
                    title = "Result_PlayerDamage";
                    break;

                // Cool数
                case GameEnum.EvaluationType.CoolActionCount:
                    title = "Result_CoolNum";
                    break;

                // 倒した機体数
                case GameEnum.EvaluationType.KillEnemyCount:
                    title = "Result_KillNum";
                    break;

                // 被弾ダメージ（旧）
                case GameEnum.EvaluationType.ChainCount:
                    title = string.Empty;
                    break;

                // 最大ダメージ量
                case GameEnum.EvaluationType.MaxDamageValue:
                    title = "Result_DamageMax";
                    break;

                // 護衛対象の被ダメージ（残量）
                case GameEnum.EvaluationType.EscortTargetDamagedRatio:
                    title = "Result_EscortDamage";
                    break;

                // 生存距離
                case GameEnum.EvaluationType.SurvivalDistance:
                    title = "Result_Survive";
                    break;
            }

            script.m_title = changeText(script.m_title, 26, Localization.Get(title), eOriginIs.LEFT_MIDDLE);
            // Adds a unit label: "%" for the two ratio types, "m" for distance, and the localized
            // body-count word for kills. Other types keep their prefab sub label.
            if (type == GameEnum.EvaluationType.DamagedRatio || type == GameEnum.EvaluationType.EscortTargetDamagedRatio)
            {
                script.m_sub = changeText(script.m_sub, 22, "[e#333333]%", eOriginIs.LEFT_MIDDLE);
            }
            else if (type == GameEnum.EvaluationType.SurvivalDistance)
            {
                script.m_sub = changeText(script.m_sub, 22, "[e#333333]m", eOriginIs.LEFT_MIDDLE);
            }
            else if (type == GameEnum.EvaluationType.KillEnemyCount)
            {
                script.m_sub = changeText(script.m_sub, 22, "[e#333333]" + Localization.Get("Result_Body"), eOriginIs.LEFT_MIDDLE);
            }

            List<cBattleParam.cEvalParam> list = cBattleParam.getMissionScoreDetails();
            GameEnum.ClearRank rankType = GameEnum.ClearRank.C;
            long maxscore = 0;
            long score = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Takes the first entry of this type with a positive max and stops. The ratio
                // picks the rank: 0.8 and up is S, 0.65-0.8 is A, 0.5-0.65 is B, the rest C. For
                // example 13 / 20 = 0.65 gives A. That rank is worked out, but this method does
                // not apply it.
                if (list[i].Type == type && list[i].MaxScore > 0)
                {
                    float achieve = (float)list[i].Score / list[i].MaxScore;

                    // ここ 閾値設定 ランクごとの閾値
                    if (achieve >= 0.8f)
                    {
                        rankType = GameEnum.ClearRank.S;
                    }
                    else if (achieve >= 0.65f && achieve < 0.8f)
                    {
                        rankType = GameEnum.ClearRank.A;
                    }
                    else if (achieve >= 0.50f && achieve < 0.65f)
                    {
                        rankType = GameEnum.ClearRank.B;
                    }
                    else
                    {
                        rankType = GameEnum.ClearRank.C;
                    }

                    score = list[i].Score;
                    maxscore = list[i].MaxScore;
                    break;
                }
            }

            // No entry of this type with a positive max leaves maxscore at 0, so the whole row is
            // hidden and no points are written.
            if (maxscore <= 0)
            {
                script.gameObject.SetActive(false);
                return;
            }

            // The colour chosen here stays on m_genVal38 for later calls that use it, such as the
            // materia exp value in setupPanel3.
            if (score == maxscore)
            {
                m_genVal38.mojiColor = Color.yellow;
            }
            else
            {
                m_genVal38.mojiColor = Color.white;
            }
            m_genVal38.changeObj(script.m_score2, string.Format("{0}", score), eOriginIs.RIGHT_MIDDLE);
            m_genVal28.changeObj(script.m_score3, string.Format("/{0}Pt", maxscore), eOriginIs.LEFT_MIDDLE);
            // Per-row rank objects are hidden, so only the total rank badge is shown on the panel.
            script.m_rank.SetActive(false);
        }

        //==========================================================
        // 評価タイプパネル取得
        private eMissionGoal getPanel1Type()
        {
            bool is_time = false;
            bool is_area = false;
            bool is_kill = false;
            bool is_action = false;
            bool is_damage = false;
            bool is_bossdamaged = false;
            bool is_targetdamaged = false;
            bool is_survive = false;

            // Collects which evaluation types occur in the details. The combinations are then
            // tested in a fixed order and the first match wins, so details with time, area, kill
            // and action give ENEMY even though they would also match COLLECT.
            List<cBattleParam.cEvalParam> list = cBattleParam.getMissionScoreDetails();
            for (int i=0; i<list.Count; i++)
            {
                switch (list[i].Type)
                {
                    case GameEnum.EvaluationType.ClearTime:
                        is_time = true;
                        break;
                    case GameEnum.EvaluationType.DamagedRatio:
                        is_area = true;
                        break;
                    case GameEnum.EvaluationType.CoolActionCount:
                        is_action = true;
                        break;
                    case GameEnum.EvaluationType.KillEnemyCount:
                        is_kill = true;
                        break;
                    case GameEnum.EvaluationType.ChainCount:
                        is_damage = true;
                        break;
                    case GameEnum.EvaluationType.MaxDamageValue:
                        is_bossdamaged = true;
                        break;
                    case GameEnum.EvaluationType.EscortTargetDamagedRatio:
                        is_targetdamaged = true;
                        break;
                    case GameEnum.EvaluationType.SurvivalDistance:
                        is_survive = true;
                        break;
                }
            }

            if (is_time && is_area && is_kill && is_action)
            {
                return eMissionGoal.ENEMY;
            }
            if (is_time && is_area && is_bossdamaged)
            {
                return eMissionGoal.BOSS;
            }
            if (is_kill && is_targetdamaged && is_area)
            {
                return eMissionGoal.CONVOY;
            }
            // 警邏には他の評価項目がないため判定しない
            if (is_survive && is_kill && is_action)
            {
                return eMissionGoal.SURVIVAL;
            }
            if (is_time && is_kill && is_action)
            {
                return eMissionGoal.COLLECT;
            }

            // NONE is returned when no combination matches, including an empty list. Result1_Seq
            // then falls to its default 1A layout.
            return eMissionGoal.NONE;
        }


        //==========================================================
        private int getRankIndex(eMissionEvaluation rank)
        {
            // Maps the evaluation grade to an item-bonus level from 3 for RankS down to 0. RankC
            // and any other value give 0.
            switch(rank)
            {
                case eMissionEvaluation.RankS:   return 3;
                case eMissionEvaluation.RankA:   return 2;
                case eMissionEvaluation.RankB:   return 1;
                case eMissionEvaluation.RankC:
                default:    return 0;
            }
        }

        //==========================================================
        private void setItemBonus(UnityEngine.GameObject obj,eMissionEvaluation rank)
        {
            // Walks all child transforms of the panel, inactive ones included. Level 0 hides
            // "bonus" and stops scanning, so objects visited after it are left as they are. Level
            // 1 hides both extra bonus icons, level 2 hides only the third, and level 3 keeps
            // both.
            int li = getRankIndex(rank);

            Transform[] transforms = obj.GetComponentsInChildren<Transform>();

            foreach (Transform t in transforms)
            {
                if (t.name == "bonus")
                {
                    if (li == 0)
                    {
                        t.gameObject.SetActive(false);
                        break;
                    }
                }
                else if (t.name == "result_itembonus2")
                {
                    if (li < 2)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
                else if (t.name == "result_itembonus3")
                {
                    if (li < 3)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            }
        }

        //==========================================================
        private string getRankPrefabName(eMissionEvaluation rank)
        {
            // Maps an evaluation grade to a result prefab name, with RankC and unknown values both
            // giving result_c.
            switch(rank)
            {
                case eMissionEvaluation.RankS: return "result_s";
                case eMissionEvaluation.RankA: return "result_a";
                case eMissionEvaluation.RankB: return "result_b";
                case eMissionEvaluation.RankC:
                default:    return "result_c";
            }
        }

        //==========================================================
        private static string getRankPrefabName(GameEnum.ClearRank rank)
        {
            // The same mapping for ClearRank. ResultSeq uses it to pick the rank badge prefab, and
            // GetRankTextureName exposes it to other classes.
            switch(rank)
            {
                case GameEnum.ClearRank.S: return "result_s";
                case GameEnum.ClearRank.A: return "result_a";
                case GameEnum.ClearRank.B: return "result_b";
                case GameEnum.ClearRank.C:
                default:    return "result_c";
            }
        }

        //==========================================================
        public static string GetRankTextureName(GameEnum.ClearRank rank)
        {
            return getRankPrefabName(rank);
        }
        
        //==========================================================
        private string getRankPrefabName(float ratio)
        {
            // Uses the same thresholds as setRankObj_s. For example 0.7 is below 0.8 but at least
            // 0.65, so it returns result_a.
            if (ratio >= 0.80f)
            {
                return "result_s";
            }
            else if (ratio >= 0.65f && ratio < 0.8f)
            {
                return "result_a";
            }
            else if (ratio >= 0.5f && ratio < 0.65f)
            {
                return "result_b";
            }
            else
            {
                return "result_c";
            }
        }

        /// <summary>
        /// Returns small rank sprite names in the rank_X_s form, the same form setRankObj_gauge
        /// builds with string.Format.
        /// </summary>
        private string getRankPrefabName_s(GameEnum.ClearRank rank)
        {
            switch(rank)
            {
                case GameEnum.ClearRank.S: return "rank_S_s";
                case GameEnum.ClearRank.A: return "rank_A_s";
                case GameEnum.ClearRank.B: return "rank_B_s";
                case GameEnum.ClearRank.C:
                default:    return "rank_C_s";
            }
        }


        //==========================================================
        // パネル2（獲得経験値表示）
        //==========================================================
        IEnumerator ResultGrowth_Seq(long exp)
        {
            // Shows player exp, materia exp and the equipped weapon's materias. The exp argument
            // is not read, because the values come from cBattleParam.
            m_Growth = createPanel("ResultGrowth");
            mbResultGrowth script = m_Growth.GetComponent<mbResultGrowth>();

            // EXP
            setupPanel2_ExpReward(script.m_PlayerExp, 0);

            // Materia EXP
            script.m_MateriaExp.m_title = changeText(script.m_MateriaExp.m_title, 26, Localization.Get("Result_MateriaExp"), eOriginIs.LEFT_MIDDLE);
            long res_AddMateriaExperience = cBattleParam.getMissionAddMateriaExp();
            string expStr = string.Format("{0}", res_AddMateriaExperience);
            m_genVal38.changeObj(script.m_MateriaExp.m_value, expStr, eOriginIs.RIGHT_MIDDLE);

            // Materias
            cPlayerWealth pw = cPlayerWealth.Instance;
            cWeapon wep = pw.CurrentWeapon;
            // A materia slot is shown only when a weapon is equipped, the slot index is below its
            // pit count, and the slot holds a materia with a nonzero ID. Any other slot object is
            // hidden.
            for (int mi = 0; mi < script.m_Materias.Length; mi++)
            {
                    GameObject o = script.m_Materias[mi].gameObject;

                if (wep != null && mi < wep.getMaxPitNumber())
                    {
                        cMateria mt = wep.getMateria(mi);
                        if (mt != null && mt.getID() != 0)
                        {
                            setupPanel3_Materia(script.m_Materias[mi], mt);
                        }
                        else
                        {
                            o.SetActive(false);
                        }
                    }
                    else
                    {
                        o.SetActive(false);
                    }
            }

            // 表示完了待ち
            while (!script.m_DoneAll)
            {
                yield return 0;
            }
            // If the player skipped the growth animation, a tap sound plays for that skip as well
            // as for the later advance tap.
            if (script.m_Skipped) playSe("se_ui_tap_general");

            m_script0.setAheadVisible(true);

            // Waits one frame after the animation finishes before tap detection starts.
            yield return 0;

            // クリックされるまで待つ
            while (!cInput.GetTouchUp())
            {
                yield return 0;
            }
            playSe("se_ui_tap_general");

            m_script0.setAheadVisible(false);

            // 破棄
            cMisc.DestroyObj(ref m_Growth);

            yield return null;
        }

        
        //==========================================================
        // パネル3（報酬表示）
        //==========================================================
        IEnumerator ResultTreasure_Seq(GameObject back_window)
        {
            // The treasure panel shows the first-clear reward, gil and the guaranteed rare drops.
            // When a back window is given it sits inside that window, 10 units toward the camera
            // on z.
            m_Treasure = createPanel("ResultTreasure");
            if (back_window != null)
            {
                m_Treasure.transform.parent = back_window.transform;
                m_Treasure.transform.localScale = Vector3.one;
                m_Treasure.transform.localPosition = new Vector3(0, m_TreasureOffsetY, -10);
            }
            mbResultTreasure script = m_Treasure.GetComponent<mbResultTreasure>();

            // Passing null items is fine here, because the first-clear row reads its reward from
            // cMissionData, not from the items array.
            setupPanel2_ItemReward(script.m_FirstTreasure, null);
            setupPanel2_GilReward(script.m_Gil, 0);
            setupPanel2_RareDrop(script.m_RareDrop);

            // 楽曲報酬がなくてレアドロップがあるときは表示を修正。
            if ( script.m_RareDrop.gameObject.activeSelf && !script.m_FirstTreasure.gameObject.activeSelf )
            {
                // With no first-clear row, the rare-drop row moves up to local y = 38 to fill the
                // gap, keeping its x and z.
                Vector3 p = script.m_RareDrop.transform.localPosition;
                p.y = 38.0f;
                script.m_RareDrop.transform.localPosition = p;
            }

            yield return null;
        }

        //==========================================================
        // パネル2（報酬表示）
        //==========================================================
        IEnumerator Result2_Seq()
        {
            // Result2_Seq shows a combined reward panel. Like Result1_Seq it waits for the
            // animation and a tap, then detaches the rank badge before the panel is destroyed.
            setupPanel2(null, 0, 0);

            mbResultPanel2 script2 = m_panel2.GetComponent<mbResultPanel2>();

            // 表示完了待ち
            while (!script2.m_DoneAll)
            {
                yield return 0;
            }

            m_script0.setAheadVisible(true);

            // クリックされるまで待つ
            while (!cInput.GetTouchUp())
            {
                yield return 0;
            }
            playSe("se_ui_tap_general");

            // リザルトランクを非表示に
            m_script0.setAheadVisible(false);

            m_TotalRank.transform.parent = null;
            m_TotalRank.SetActive(false);

            // 破棄
            destroyPanel2();
        }

        //==========================================================
        private void setupPanel2(cRewardItem[] items, long gil, long exp)
        {
            // The items, gil and exp arguments are passed on to the helpers, but the gil and exp
            // helpers read their values from the response and cBattleParam.
            m_panel2 = createPanel("ResultPanel2");
            mbResultPanel2 script2 = m_panel2.GetComponent<mbResultPanel2>();

            // Panel 2 A
            setupPanel2_ItemReward(script2.m_s1, items);

            // Panel 2 B
            setupPanel2_GilReward(script2.m_s2, gil);

            // Panel 2 C
            setupPanel2_ExpReward(script2.m_s3, exp);

            // Total Ranking
            setRankObj(script2.m_ss[0], script2.m_ss[1]);
        }

        //==========================================================
        private void setupPanel2_ExpReward(mbPanel2Parts script, long exp)
        {
            script.m_title = changeText(script.m_title, 26, Localization.Get("Result_Exp"), eOriginIs.LEFT_MIDDLE);
            long addExperience = cBattleParam.getMissionAddExp();
            string str = string.Format("{0}", addExperience);
            m_genVal38.changeObj(script.m_value, str, eOriginIs.RIGHT_MIDDLE);

            GameObject icon;
            // Uses the signed-in user's icon asset when the whole chain of instances is present,
            // otherwise a default user icon with index 1.
            if (UniqueComponent<gv>.Instance != null && UniqueComponent<gv>.Instance.My != null && UniqueComponent<gv>.Instance.My.UserIcon != null)
            {
                icon = cIconManager.GenerateObj(UniqueComponent<gv>.Instance.My.UserIcon.AssetName, eOriginIs.CENTER);
            }
            else
            {
                icon = cIconManager.GenerateObj(eIcon.USERICON, 1, eOriginIs.CENTER);
            }
            

            Rebirth1.Common.cPanelBase.setChild(icon, 0, 0, 0, script.m_item);
        }

        //==========================================================
        private void setupPanel2_GilReward(mbPanel2Parts script, long gil)
        {
            script.m_title = changeText(script.m_title, 26, Localization.Get("Result_Gil"), eOriginIs.LEFT_MIDDLE);
            long AddGil = 0;
            // The server response's gil total wins when a response was given. Without one the
            // locally stored mission gil is shown.
            if (m_EndMissionResponse != null)
            {
                AddGil = m_EndMissionResponse.AddGil;
            }
            else
            {
                AddGil = cBattleParam.getMissionAddGil();
            }
            string str = string.Format("{0}", AddGil);
            m_genVal.changeObj(script.m_value, str, eOriginIs.RIGHT_MIDDLE);
        }

        //==========================================================
        private void setupPanel2_ItemReward(mbPanel2Parts script, cRewardItem[] items)
        {
            script.m_title = changeText(script.m_title, 26, Localization.Get("Result_FirstReward"), eOriginIs.LEFT_MIDDLE);

            // Raid missions never show a first-clear reward row.
            if (cMissionStartBridge.isRaid)
            {
                script.gameObject.SetActive(false);
                return;
            }

            Rebirth1.Model.Mission.RecommendItem firstClearReward = cMissionData.instance.recommendFromFirstReward;

            // 存在しないアイテムを表示しようとしてはNG

            bool isFirstClearReward = cMissionData.instance.clearCount <= 0 || (cRouletteRestart.isRestart && cMissionData.instance.clearCount == 1);
            bool isFirstClearRewardEquip = firstClearReward.ItemType != GameEnum.Item.None;

            if( !(isFirstClearReward && isFirstClearRewardEquip) )
            {
                script.gameObject.SetActive(false);
                return;
            }

            // The recommended reward is turned into a reward item with its asset, rarity, count
            // and icon background. The 1 passed as the third argument is not explained by the code
            // shown.
            cRewardItem rItem = cMissionEndBridge.Equipment2RewardItem(
                firstClearReward.AssetName, firstClearReward.Rarity, 1, firstClearReward.Count,
                firstClearReward.IconBackground);

            GameObject obj = cResultRoulette.createResultItem2d(rItem);

            Rebirth1.Common.cPanelBase.setChild(obj, -298.0f, 19.0f, -10.0f, script.m_item);
        }

        //==========================================================
        private void setupPanel2_RareDrop(mbPanel2Parts script)
        {
            // The row starts hidden and is shown only once a non-null reward array is found. An
            // empty array shows the row with no items.
            script.m_title = changeText(script.m_title, 22, Localization.Get("Result_DefiniteRareDrop"), eOriginIs.LEFT_MIDDLE);

            script.gameObject.SetActive(false);

            cRewardItem[] items;
            if (m_EndMissionResponse != null)
            {
                items = cMissionEndBridge.extractDefiniteReward(m_EndMissionResponse);
            }
            else
            {
                items = cMissionEndBridge.getDefiniteReward();
            }

            if (items == null)
            {
                return;
            }

            script.gameObject.SetActive(true);

            // 受け取ったデータを、アイテムごとにまとめいていく。
            int orderItemNum = 0;
            // Sized to the input length, which is the most entries possible if nothing merges.
            // orderItemNum counts the slots in use.
            cRewardItem[] orderItem = new cRewardItem[items.Length];

            for (int ii = 0; ii < items.Length; ii++)
            {
                bool checkOrder = false;

                // まとめるチェック
                for (int rn = 0; rn < orderItemNum; rn++)
                {
                    if (orderItem[rn] == null)
                    {
                        continue;
                    }

                    // An item that checkSame matches to an earlier entry adds its Number to that
                    // entry. Otherwise a new cRewardItem built from it is added. For example A×1,
                    // B×2, A×3 becomes A×4, B×2.
                    if (orderItem[rn].checkSame(items[ii]))
                    {
                        orderItem[rn].Number += items[ii].Number;
                        checkOrder = true;
                        break;
                    }
                }

                // 新規登録
                if (!checkOrder)
                {
                    orderItem[orderItemNum++] = new cRewardItem(items[ii]);
                }
            }

            // 並べて表示。
            for (int rn = 0; rn < orderItemNum; rn++)
            {
                // Places items in two rows that fill column by column: hi picks the column 420
                // units apart and wi the row 44 units apart. Entry 3 gives hi = 1, wi = 1, so it
                // is placed at x = 122, y = 63.
                int hi = rn / 2;
                int wi = rn % 2;

                GameObject obj = cResultRoulette.createResultItem2d(orderItem[rn]);

                Rebirth1.Common.cPanelBase.setChild(
                    obj, -298 + hi * 420, 19 + wi * 44, -10, script.m_item);
            }
        }

        //==========================================================
        // パネル3（Materia Exp 表示）
        //==========================================================
        IEnumerator Result3_Seq()
        {
            // Result3_Seq shows the materia exp panel. Unlike the other stages it leaves the panel
            // in place, and it stops each materia part's looping sound once the tap arrives.
            long exp = cBattleParam.instance.getClearExp();

            setupPanel3(exp);

            mbResultPanel3 script3 = m_panel3.GetComponent<mbResultPanel3>();

            // 表示完了待ち
            while (!script3.m_DoneAll)
            {
                yield return 0;
            }

            m_script0.setAheadVisible(true);

            // クリックされるまで待つ
            while (!cInput.GetTouchUp())
            {
                yield return 0;
            }
            playSe("se_ui_tap_general");

            // ループSEを止める
            mbResultPanel3 script = m_panel3.GetComponent<mbResultPanel3>();
            for (int mi = 0; mi < script.m_mt.Length; mi++)
            {
                script.m_mt[mi].StopLoopSe();
            }

            m_script0.setAheadVisible(false);
        }

        //==========================================================
        private void setupPanel3(long exp)
        {
            // Fills the same materia exp value and slot rules as ResultGrowth_Seq, then moves the
            // total rank badge into slots 1 and 2.
            m_panel3 = createPanel("ResultPanel3");
            mbResultPanel3 script3 = m_panel3.GetComponent<mbResultPanel3>();

            // Experience
            script3.m_ss[0].m_title = changeText(script3.m_ss[0].m_title, 26, Localization.Get("Result_MateriaExp"), eOriginIs.LEFT_MIDDLE);
            long AddMateriaExperience = cBattleParam.getMissionAddMateriaExp();
            string str = string.Format("{0}", AddMateriaExperience);
            m_genVal38.changeObj(script3.m_ss[0].m_value, str, eOriginIs.RIGHT_MIDDLE);

            // Materias
            cPlayerWealth pw = cPlayerWealth.Instance;
            cWeapon wep = pw.CurrentWeapon;
            for (int mi = 0; mi < script3.m_mt.Length; mi++)
            {
                GameObject o = script3.m_mt[mi].gameObject;

                if (wep != null && mi < wep.getMaxPitNumber())
                {
                    cMateria mt = wep.getMateria(mi);
                    if (mt != null && mt.getID() != 0)
                    {
                        setupPanel3_Materia(script3.m_mt[mi], mt);
                    }
                    else
                    {
                        o.SetActive(false);
                    }
                }
                else
                {
                    o.SetActive(false);
                }
            }

            // Total Ranking
            setRankObj(script3.m_ss[1], script3.m_ss[2]);
        }

        //==========================================================
        private void setupPanel3_Materia(mbPanel3Parts script, cMateria materia)
        {
            // The materia's icon and name replace the slot's placeholders, and the new objects are
            // stored back because the old ones are destroyed.
            GameObject obj = cIconManager.GenerateObj(materia.getID(), eOriginIs.CENTER);
            script.m_Icon = changeGameObject(script.m_Icon, obj);

            script.m_MtName = changeText(script.m_MtName, 26, materia.getName(), eOriginIs.LEFT_MIDDLE);
        }
            
        //==========================================================
        // パネル4（獲得経験値（戦利品？）リザルト表示）
        //==========================================================
        IEnumerator Result4_Seq()
        {
            GameObject panel4 = setupPanel4();
            mbResultPanel4 script4 = panel4.GetComponent<mbResultPanel4>();
            // do-while yields one frame before IsBusy is first read, so the new component gets a
            // frame before it is asked whether it is busy.
            do
            {
                yield return 0;
            }
            while (script4.IsBusy());

            m_script0.setAheadVisible(false);

            Object.Destroy(panel4);
            panel4 = null;
        }

        //==========================================================
        GameObject setupPanel4()
        {
            // Panel 4 is built in code as an empty object at layout centre, z = -100, with an
            // added component. It gets the tap-next panel so that it can drive the ahead hint
            // itself.
            GameObject panel4 = new GameObject("ResultPanel4");
            Vector3 base_position = (Vector3)cLayout.LAYOUT_CENTER;
            base_position.z = -100;
            cLayout.SetPosition(panel4.transform, eLayout.CENTER, base_position.x, base_position.y, base_position.z);
            cLayout.SetScale(panel4.transform);
            mbResultPanel4 script4 = panel4.AddComponent<mbResultPanel4>();
            script4.SetPanel0(m_script0);
            return panel4;
        }

        //==========================================================
        IEnumerator ForRoulette_Seq()
        {
            GameObject ForRouletteObject = new GameObject("ForRouletteObject");
            // The holder is marked to survive scene loads, so the fade, rank badge and caption
            // stay visible while the game moves to the roulette.
            GameObject.DontDestroyOnLoad(ForRouletteObject);
            mbResultThrough script = ForRouletteObject.AddComponent<mbResultThrough>();

            // Fade Compo
            cFade3D fade = new cFade3D();
            Custom.Utility.set2D(
                fade.obj,
                eLayout.CENTER,
                new Vector3(426.5f, 320, -400),
                Vector3.one,
                null);
            fade.obj.transform.parent = ForRouletteObject.transform;
            // The fade starts black with the second argument 0, and fadeStart then runs it until
            // isFadeExec turns false.
            fade.fadeSet(Color.black, 0);
            fade.obj.SetActive(true);
            script.m_Fade = fade;

            // Cup Flag
            GameObject rank_obj = m_TotalRank;
            // The rank badge is shown again, reparented under the holder and moved to z = -600,
            // then given to the holder component. Raid runs hide it again at once, since they
            // never earned a badge display.
            rank_obj.SetActive(true);
            rank_obj.transform.parent = ForRouletteObject.transform;
            Vector3 rank_pos = rank_obj.transform.localPosition;
            rank_pos.z = -600;
            rank_obj.transform.localPosition = rank_pos;
            script.m_MissionRank = rank_obj;

            if (cMissionStartBridge.isRaid)
            {
                rank_obj.SetActive(false);
            }

            // Comment
            GameObject dummy = new GameObject("WelcomeToGoldSaucer");
            // The caption is laid out under a separate scaled parent named in the object itself,
            // and that parent goes under the holder.
            GameObject caption = cChaseDuelAtlas.instance.GenerateObj("welcome_cutin", eOriginIs.CENTER);
            Custom.Utility.set2D(
                caption,
                eLayout.CENTER,
                new Vector3(426.5f, 220, -500),
                Vector3.zero,
                dummy);
            cLayout.SetScale(dummy.transform);
            dummy.transform.parent = ForRouletteObject.transform;
            script.m_Caption = caption;

            // Action
            fade.fadeStart(Color.black, 1.0f, 0.25f);
            while (fade.isFadeExec())
            {
                yield return null;
            }

            playSe("se_sys_roulette_welcome");

            float wait = 0.125f;
            float time = 0;
            // Opens the caption vertically over 0.125 s. With 0.05 s frames the y scale goes 0.4,
            // 0.8, then clamps to 1.0 and the loop ends, so the last frame lands exactly at full
            // size.
            while (time < wait)
            {
                time += Time.deltaTime;
                if (time > wait)
                {
                    time = wait;
                }
                caption.transform.localScale = new Vector3(1, (time / wait), 1);
                yield return null;
            }

            yield return 0;
        }

        //==========================================================
        IEnumerator RaidRanking_Seq()
        {
            // Waits one frame first. Each missing piece (window, component, ranking data) ends the
            // stage without showing anything.
            yield return null;
            GameObject raid_obj = Common.NguiObjects.getObject("UI_RaidRankingWindow");
            if (raid_obj == null)
            {
                yield break;
            }
            UI_RaidRankingWindow raid_ranking = raid_obj.GetComponent<UI_RaidRankingWindow>();
            if (raid_ranking == null)
            {
                yield break;
            }
            Rebirth1.Model.RaidBase ranking_data = m_EndMissionResponse.AfterRaidData;
            if (ranking_data == null)
            {
                yield break;
            }

            raid_ranking.setData(ranking_data);
            raid_obj.SetActive(true);

            // The window's own button is hidden, so the stage advances only through the click
            // check below.
            GameObject button = Common.FindOffspring(raid_obj, "UITemplate_CmnBtn3");
            if (button != null)
            {
                button.SetActive(false);
            }

            GameObject label_obj = Common.FindOffspring(raid_obj, "Label_AdditionScore");
            if (label_obj != null)
            {
                UILabel label_script = label_obj.GetComponent<UILabel>();
                // Shows the points gained in this run as after minus before. For example 1500
                // after and 1200 before shows "(+300)".
                long addition_point = ranking_data.Point - m_EndMissionResponse.BeforeRaidData.Point;

                if (label_script != null)
                {
                    label_script.text = "(+" + addition_point.ToString() + ")";
                }
                
            }

            m_script0.setAheadVisible(true);

            while (!Common.anywhereClick())
            {
                yield return null;
            }

            playSe("se_ui_tap_general");

            m_script0.setAheadVisible(false);

            raid_obj.SetActive(false);
        }

        /// <summary>
        /// Shows the gauge container and reward object, then sets up the reward component from the
        /// response.
        /// </summary>
        IEnumerator Reward_Seq()
        {
            yield return null;
            GameObject reward_obj = m_ResultReward;

            // 予約アイテム情報の表示
            if( m_ResultRewardGauge != null )
            {
                m_ResultRewardGauge.SetActive(true);
            }
            if (reward_obj != null)
            {
                reward_obj.SetActive(true);
                mbMissionResult reward_script = reward_obj.GetComponent<mbMissionResult>();
                EndMissionResponse res = m_EndMissionResponse;
                reward_script.setup(res);

                // Steps the reward component's sequence by hand and passes each value it yields up
                // to Unity, so its waits run inside this coroutine. It then waits for IsEnd, which
                // can stay false after the enumerator is used up.
                IEnumerator coroutine = reward_script.sequence();
                while (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }

                // シーケンス終了待機
                while (!reward_script.IsEnd)
                {
                    yield return null;
                }

                playSe("se_ui_tap_general");
            }
        }

        //==========================================================
        private GameObject createPanel(string prefabName)
        {
            // For example "ResultPanel1A" loads the ResultPanel1A prefab from the Result folder.
            // The new panel is placed at layout centre with z = -100 and the layout scale.
            string fullname = PREFAB_DIR + "/" + prefabName + ".prefab";
            GameObject panel = cMisc.CreateObj(fullname);
            Vector3 base_position = (Vector3)cLayout.LAYOUT_CENTER;
            base_position.z = -100;
            cLayout.SetPosition(panel.transform, eLayout.CENTER, base_position.x, base_position.y, base_position.z);
            cLayout.SetScale(panel.transform);
            return panel;
        }

        //==========================================================
        void destroyPanel0()
        {
            // Each destroyPanelN does nothing if its panel is already null, and clears the field
            // after Destroy so it is not reused. Unity removes the object at the end of the frame.
            if (m_panel0 != null)
            {
                GameObject.Destroy(m_panel0);
                m_panel0 = null;
            }
        }

        //==========================================================
        void destroyPanel1()
        {
            if (m_panel1 != null)
            {
                GameObject.Destroy(m_panel1);
                m_panel1 = null;
            }
        }

        //==========================================================
        void destroyPanel2()
        {
            if (m_panel2 != null)
            {
                GameObject.Destroy(m_panel2);
                m_panel2 = null;
            }
        }

        //==========================================================
        void destroyPanel3()
        {
            if (m_panel3 != null)
            {
                GameObject.Destroy(m_panel3);
                m_panel3 = null;
            }
        }

        //==========================================================
        public static cCommonString getGenValue() 
        {
            // Each call builds a new cCommonString with the attribute string applied, so callers
            // can change size or colour without touching the others.
            cCommonString v = new cCommonString(eFont.NRODIN1);
            v.readAttr("f33 e#333333");
            return v;
        }

        //==========================================================
        public static cTextObj getGenTitle(int fontSize)
        {
            // Returns a new cTextObj with only the font size set, as a plain title style.
            return new cTextObj(new cTextObjParam { fontSize = fontSize });
        }

        //==========================================================
        private void printCoolNice(GameObject panel1)
        {
            // フォント
            cTextObj fontLabel = getGenTitle(24);

            // Cool
            GameObject ostr = cMisc.FindGameObjectIn(panel1, "cool");
            // The panel must have children named cool, nice, coolx and nicex. The shared 24-point
            // style rewrites each with fixed text, the labels left-aligned and the two × signs
            // right-aligned.
            fontLabel.ChangeText(ostr, "[c#6CF0E8]Cool!", eOriginIs.LEFT_MIDDLE);

            // Nice
            ostr = cMisc.FindGameObjectIn(panel1, "nice");
            fontLabel.ChangeText(ostr, "[c#6CF0E8]Nice!", eOriginIs.LEFT_MIDDLE);

            // Cool x
            ostr = cMisc.FindGameObjectIn(panel1, "coolx");
            fontLabel.ChangeText(ostr, "×", eOriginIs.RIGHT_MIDDLE);

            // Nice x
            ostr = cMisc.FindGameObjectIn(panel1, "nicex");
            fontLabel.ChangeText(ostr, "×", eOriginIs.RIGHT_MIDDLE);
        }

        //==========================================================
        public static Vector2 calcNGUIScreenSizeDifference()
        {
            // Returns (0, 0) when there is no "UI Root". The root must carry both the
            // scalable-root script and a UIRoot component, since both are read without null
            // checks.
            GameObject uiroot_obj = GameObject.Find("UI Root");

            if (uiroot_obj == null)
            {
                return Vector2.zero;
            }

            // 画面のサイズに合わせて UI Root の scale を変更しているため、 ベースサイズ 640 に比べて
            // 実際に表示されている画面のサイズは 拡大率の分だけずれている筈..
            NGUIUtilScalableUIRoot script = uiroot_obj.GetComponent<NGUIUtilScalableUIRoot>();
            UIRoot root = uiroot_obj.GetComponent<UIRoot>();
            float base_width = script.manualWidth;
            float base_height = script.manualHeight;

            // Both widths come from the real aspect ratio: one at the root's active height and one
            // at 640. For example, at 1920×1080 with active height 720 the result is about (1280 −
            // 1137.8, 720 − 640) = (142.2, 80).
            float activeScreenRate = (float)Screen.width / (float)Screen.height;
            float activeScreenHeight = root.activeHeight;
            float activeScrrenWidth = activeScreenRate * activeScreenHeight;
            float defaultScreenHeight = 640.0f;
            float defaultScrrenWidth = activeScreenRate * defaultScreenHeight;
            // The equality tests give an exact zero when the active height is 640. The manual
            // width and height read above are not used in the result.
            float diff_width = activeScrrenWidth == defaultScrrenWidth ? 0.0f : activeScrrenWidth - defaultScrrenWidth;
            float diff_height = activeScreenHeight == defaultScreenHeight ? 0.0f : activeScreenHeight - defaultScreenHeight;

            return new Vector2(diff_width, diff_height);
        }
    }
}
}
