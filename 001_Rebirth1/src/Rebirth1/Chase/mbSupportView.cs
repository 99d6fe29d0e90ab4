/*
 * Builds and plays a two-phase on-screen notice of the skills in effect for the current battle:
 * first the support skills with the supporter's icon, then the anti-enemy descriptions for weapon
 * and bike. createObj returns null when cBattleParam has neither, otherwise makes an empty object
 * with this component; Unity then calls Start, which lays out every window through createView and
 * runs sequence. sequence opens each phase by growing the vertical scale of its caption and rows
 * from 0 to 1, holds, shrinks them back, and finally destroys the view object. Both phases read
 * cBattleParam again rather than the counts stored by createView.
 */
using System;
using System.Collections;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;
using Rebirth1.Custom;

namespace Rebirth1.Chase
{
    /*-----------------------------------------------------------------
    // 概要：サポートスキル・特効スキルの表示
    //-----------------------------------------------------------------*/
    public class mbSupportView : MonoBehaviour
    {
        /// <summary>
        /// Phase timing in seconds: the support phase takes about 0.25 + 1.00 + 0.25 = 1.5 s and
        /// the anti-enemy phase 0.25 + 1.50 + 0.25 = 2.0 s, each rounded up to whole frames.
        /// </summary>
        private const float OpenTime = 0.25f;      // ウィンドウを開くのにかかる時間
        private const float WaitTimeForSupport = 1.00f; // サポートスキルを確認する時間
        private const float WaitTimeForAntiEnemy = 1.50f; // 特効スキルを確認する時間
        private const float CloseTime = 0.25f;     // ウィンドウを閉じるのにかかる時間

        // サポート
        private GameObject m_CaptionWindow;
        /// <summary>
        /// Stays null when cPlayerWealth has no supporter; sequence checks it before scaling.
        /// </summary>
        private GameObject m_SupporterIcon;
        /// <summary>
        /// Parallel arrays with one entry per support skill, in cBattleParam order; left null when
        /// there are no support skills.
        /// </summary>
        private GameObject[] m_SupportWindows;
        private GameObject[] m_SupportIcons;
        private GameObject[] m_SupportTexts;
        /// <summary>
        /// Number of support rows; together with a null m_SupportWindows it marks the support rows
        /// as not yet built.
        /// </summary>
        private int m_SupportNum = 0;

        // 特効
        private GameObject m_SpecialCaptionWindow;
        /// <summary>
        /// Parallel arrays for the anti-enemy rows: index 0 holds the bike description when there
        /// is one, otherwise the weapon description.
        /// </summary>
        private GameObject[] m_SpecialWindows;
        private GameObject[] m_SpecialIcons;
        private GameObject[] m_SpecialTexts;
        /// <summary>
        /// 1 or 2 once built, one per non-null description; stays 0 when neither exists.
        /// </summary>
        private int m_SpecialNum = 0;

        private float m_Time = 0.0f;

        // ─────────────────────────────────────
        /*!
         *  @brief  初回アップデート：開始時
         */
        // ─────────────────────────────────────
        private void Start()
        {
            // 生成
            createView();
            // createView must run first, because sequence scales the objects it creates and runs
            // up to its first yield right away inside StartCoroutine.
            StartCoroutine( sequence() );
        }

        // ─────────────────────────────────────
        /*!
         *  @brief  開始処理
         */
        // ─────────────────────────────────────
        private void createView()
        {
            // キャプション生成
            if( m_CaptionWindow == null ){
                m_CaptionWindow = mbAbilityInfo.create( Localization.Get("Text_On_Mission_SupportSkill_SkillEnable"), 1 );
                mbAbilityInfo ability_script = m_CaptionWindow.GetComponent<mbAbilityInfo>();
                if( ability_script != null ){
                    // キャプション画像だけ使いたいのでこのスクリプトは邪魔
                    UnityEngine.Object.Destroy( ability_script );
                }
                // The support caption and the anti-enemy caption share the position (426, 140);
                // they do not show together because the anti-enemy one starts at zero height and
                // the support one is zeroed before the second phase opens.
                Utility.set2D( m_CaptionWindow, eLayout.CENTER, new Vector3( 426, 140, -499 ), Vector3.one, gameObject );
            }

            // Builds the rows only while nothing has been built; with no support skills both
            // values stay empty and nothing is made.
            if( m_SupportNum == 0 && m_SupportWindows == null ){
                // サポートスキルのWindow
                cSupportSkill[] support_skills = cBattleParam.supportSkill;
                if( support_skills != null && support_skills.Length > 0 ){
                    m_SupportNum = support_skills.Length;

                    // サポーターのアイコン
                    if( cPlayerWealth.Instance.supporter != null ){
                        // SupporterId is a string parsed as an int; int.Parse throws if it is not
                        // a whole number, which would stop createView at this point.
                        m_SupporterIcon = cIconManager.GenerateObj( eIcon.SUPPORTERa, int.Parse(cPlayerWealth.Instance.supporter.SupporterId), eOriginIs.CENTER );
                        m_SupporterIcon.name = "SupporterIcon";
                        // Placed at y = 140 + 180 = 320 and x 161, to the left of the rows whose
                        // center is x 486.
                        Utility.set2D( m_SupporterIcon, eLayout.CENTER, new Vector3( 161, 140+180, -500 ), Vector3.one, gameObject );
                    }

                    m_SupportWindows = new GameObject[ m_SupportNum ];
                    m_SupportIcons = new GameObject[ m_SupportNum ];
                    m_SupportTexts = new GameObject[ m_SupportNum ];

                    // Start value that centers the stack of rows, spaced 68 apart, on y = 314; the
                    // integer product is always even, so halving loses nothing. Example with 3
                    // skills: 320 - 136/2 - 6 = 246, giving rows at 246, 314 and 382.
                    float height = 320 - (68 * (m_SupportNum-1))/2 - 6;

                    for( int i = 0; i < m_SupportNum; ++i ){
                        // Each row is a 520 x 64 gray bar; the 68 pitch leaves a 4 unit gap
                        // between rows.
                        float w = 520;
                        float h = 64;
                        m_SupportWindows[i] = cHorizontalBar.createHorizontalBar(
                            eHorizontalBar.GrayPlate,
                            w,
                            h,
                            eOriginIs.CENTER,
                            1 );
                        // Rows are shifted 60 right of the caption center, which leaves room for
                        // the supporter icon at x 161.
                        Utility.set2D( m_SupportWindows[i], eLayout.CENTER, new Vector3( 426 + 60, height, -499 ), Vector3.one, gameObject );

                        // アイコン
                        m_SupportIcons[ i ] = cIconManager.GenerateObj( support_skills[ i ].assetName, eOriginIs.LEFT_MIDDLE );
                        // The icon's left edge sits 16 inside the bar, at 486 - 260 + 16 = 242, at
                        // 0.64 scale. Icons and texts pass the row window as the last set2D
                        // argument where the windows pass gameObject; sequence scales only
                        // windows, captions and the supporter icon.
                        Utility.set2D( m_SupportIcons[ i ], eLayout.CENTER, new Vector3( 426 + 60 - w/2 + 16, height, -500 ), new Vector3( 0.64f,0.64f,1.0f ), m_SupportWindows[ i ] );

                        // 説明文
                        m_SupportTexts[ i ] = cTextObj.Generate( support_skills[ i ].getInstruction(), eOriginIs.LEFT_MIDDLE );
                        // Text starts 72 right of the icon's left edge, at x 314, left-aligned and
                        // vertically centered on its row.
                        Utility.set2D( m_SupportTexts[ i ], eLayout.CENTER, new Vector3( 426 + 60 - w/2 + 16 + 72, height, -500 ), Vector3.one, m_SupportWindows[ i ] );

                        // Each following skill is placed 68 further along y, so the first skill
                        // gets the lowest y value.
                        height += 68;
                    }
                }
            }

            if( m_SpecialCaptionWindow == null ){
                m_SpecialCaptionWindow = mbAbilityInfo.create( Localization.Get("Text_On_Mission_SpecialSkill_SkillEnable"), 1 );
                mbAbilityInfo ability_script = m_SpecialCaptionWindow.GetComponent<mbAbilityInfo>();
                if( ability_script != null ){
                    // キャプション画像だけ使いたいのでこのスクリプトは邪魔
                    UnityEngine.Object.Destroy( ability_script );
                }
                Utility.set2D( m_SpecialCaptionWindow, eLayout.CENTER, new Vector3( 426, 140, -499 ), Vector3.one, gameObject );
                // Hidden by zero y scale until the anti-enemy phase opens it.
                m_SpecialCaptionWindow.transform.localScale = new Vector3( 1, 0, 1 );
            }

            if( m_SpecialNum == 0 && m_SpecialWindows == null ){
                // Each description is null when that item has no anti-enemy effect; only non-null
                // ones get a row.
                String weapon = cBattleParam.GetAntiEnemyDescriptionOfWeapon();
                String bike = cBattleParam.GetAntiEnemyDescriptionOfBike();

                if( weapon != null || bike != null ){
                    // Counts the rows: 1 when only one description exists, 2 when both do.
                    m_SpecialNum = ( (weapon != null) ? 1 : 0 ) + ( (bike != null) ? 1 : 0 );

                    m_SpecialWindows = new GameObject[ m_SpecialNum ];
                    m_SpecialIcons = new GameObject[ m_SpecialNum ];
                    m_SpecialTexts = new GameObject[ m_SpecialNum ];

                    // Same centering as the support rows: 1 row sits at 314, 2 rows at 280 and
                    // 348.
                    float height = 320 - (68 * (m_SpecialNum-1))/2 - 6;

                    // 特効文字列を生成して、最長の文字列に合わせて窓の幅を調整
                    float w = 520;
                    int icon_margin_left = 48;
                    int distance_icon_and_text = 72;

                    // First pass makes and measures every text, because the shared bar width must
                    // be known before any bar is built.
                    for( int i = 0; i < m_SpecialNum; ++i ){
                        cTextObjParam param0 = new cTextObjParam();
                        cTextObj text = new cTextObj( param0 );
                        // Row order: with a bike description it takes index 0 and the weapon index
                        // 1; without one, index 0 is the weapon. With only a bike description the
                        // loop ends after index 0, so the weapon value is never used.
                        String str = (i == 0 && bike != null) ? bike : weapon;
                        m_SpecialTexts[i] = text.GenerateObj( str, eOriginIs.LEFT_MIDDLE );
                        float text_width = text.textWid;

                        // Widens every bar to fit the longest text: a text 450 wide gives max(520,
                        // 450 + 48 + 72) = 570.
                        w = Mathf.Max( w, text_width + icon_margin_left + distance_icon_and_text );
                    }

                    for( int i = 0; i < m_SpecialNum; ++i ){
                        float h = 64;
                        m_SpecialWindows[i] = cHorizontalBar.createHorizontalBar(
                            eHorizontalBar.GrayPlate,
                            w,
                            h,
                            eOriginIs.CENTER,
                            1 );
                        // Unlike the support rows, these are centered on the caption's x of 426,
                        // with no shift for a supporter icon.
                        Utility.set2D( m_SpecialWindows[i], eLayout.CENTER, new Vector3( 426, height, -499 ), Vector3.one, gameObject );

                        // アイコン
                        int icon_no = (i == 0 && bike != null) ? 3 : 2;
                        // Icon 3 goes with the bike row and icon 2 with the weapon row, following
                        // the same order as the texts in the first loop.
                        m_SpecialIcons[ i ] = cIconManager.GenerateObj( eIcon.SUPPORT_SKILL, icon_no, eOriginIs.LEFT_MIDDLE );
                        // Icon x follows the widened bar: with w = 570 it is 426 - 285 + 16 = 157,
                        // and the text sits 72 further right.
                        Utility.set2D( m_SpecialIcons[ i ], eLayout.CENTER, new Vector3( 426 - w/2 + 16, height, -500 ), new Vector3( 0.64f,0.64f,1.0f ), m_SpecialWindows[ i ] );

                        // 説明文
                        Utility.set2D( m_SpecialTexts[ i ], eLayout.CENTER, new Vector3( 426 - w/2 + 16 + distance_icon_and_text, height, -500 ), Vector3.one, m_SpecialWindows[ i ] );

                        height += 68;

                        // Hidden at zero height until sequence opens the anti-enemy phase.
                        m_SpecialWindows[i].transform.localScale = new Vector3( 1, 0, 1 );
                    }
                }
            }
        }

        // ─────────────────────────────────────
        /*!
         *  @brief  表示シーケンス
         */
        // ─────────────────────────────────────
        private IEnumerator sequence()
        {
            // サポートスキルが無ければスキップ
            cSupportSkill[] support_skills = cBattleParam.supportSkill;
            // The support phase runs only when cBattleParam has support skills at the moment the
            // coroutine starts.
            if( support_skills != null && support_skills.Length > 0 ){
                // 開く
                {   float t = 0.0f;
                    // Driven by Time.deltaTime, so the ramp stops while Time.timeScale is 0; t is
                    // added after each yield, so the first frame sets height 0. At 60 fps the
                    // ratios go 0, 0.067, 0.133 and so on over about 15 frames.
                    while( t < OpenTime ){
                        float ratio = Mathf.Clamp01( t / OpenTime );
                        Vector3 scale = new Vector3( 1.0f, ratio, 1.0f );
                        if( m_CaptionWindow != null ){
                            m_CaptionWindow.transform.localScale = scale;
                        }
                        if( m_SupporterIcon != null ){
                            m_SupporterIcon.transform.localScale = scale;
                        }
                        if( m_SupportWindows != null ){
                            for( int i = 0; i < m_SupportWindows.Length; ++i ){
                                if( m_SupportWindows[i] != null ){
                                    m_SupportWindows[i].transform.localScale = scale;
                                }
                            }
                        }
                        yield return null;
                        t += Time.deltaTime;
                    }
                }

                // 確認待ち
                {   float t = 0.0f;
                    // Holds the rows on screen for about one second of game time before closing.
                    while( t < WaitTimeForSupport ){
                        yield return null;
                        t += Time.deltaTime;
                    }
                }

                // 閉じる
                {   float t = 0.0f;
                    while( t < CloseTime ){
                        // Mirror of the open ramp: 1 at t = 0, falling toward 0 as t nears
                        // CloseTime.
                        float ratio = Mathf.Clamp01( 1.00f - t / CloseTime );
                        Vector3 scale = new Vector3( 1.0f, ratio, 1.0f );
                        if( m_CaptionWindow != null ){
                            m_CaptionWindow.transform.localScale = scale;
                        }
                        if( m_SupporterIcon != null ){
                            m_SupporterIcon.transform.localScale = scale;
                        }
                        if( m_SupportWindows != null ){
                            for( int i = 0; i < m_SupportWindows.Length; ++i ){
                                if( m_SupportWindows[i] != null ){
                                    m_SupportWindows[i].transform.localScale = scale;
                                }
                            }
                        }
                        yield return null;
                        t += Time.deltaTime;
                    }
                }
            }

            // Runs whether or not the support phase played: it snaps everything to zero height,
            // since the close ramp stops just above 0. When support was skipped it hides the
            // caption before the first frame is drawn, because the coroutine has not yielded yet.
            Vector3 scaleZero = new Vector3( 1.0f, 0, 1.0f );
            if( m_CaptionWindow != null ){
                m_CaptionWindow.transform.localScale = scaleZero;
            }
            if( m_SupporterIcon != null ){
                m_SupporterIcon.transform.localScale = scaleZero;
            }
            if( m_SupportWindows != null ){
                for( int i = 0; i < m_SupportWindows.Length; ++i ){
                    if( m_SupportWindows[i] != null ){
                        m_SupportWindows[i].transform.localScale = scaleZero;
                    }
                }
            }

            // 特効スキルが無ければスキップ
            bool special_skill = ( cBattleParam.GetAntiEnemyDescriptionOfWeapon() != null || cBattleParam.GetAntiEnemyDescriptionOfBike() != null );
            // Same open, hold and close steps as the support phase, with a 1.5 s hold, applied to
            // the anti-enemy caption and rows.
            if( special_skill ){
                // 開く
                {   float t = 0.0f;
                    while( t < OpenTime ){
                        float ratio = Mathf.Clamp01( t / OpenTime );
                        Vector3 scale = new Vector3( 1.0f, ratio, 1.0f );
                        if( m_SpecialCaptionWindow != null ){
                            m_SpecialCaptionWindow.transform.localScale = scale;
                        }
                        if( m_SpecialWindows != null ){
                            for( int i = 0; i < m_SpecialWindows.Length; ++i ){
                                if( m_SpecialWindows[i] != null ){
                                    m_SpecialWindows[i].transform.localScale = scale;
                                }
                            }
                        }
                        yield return null;
                        t += Time.deltaTime;
                    }
                }

                // 確認待ち
                {   float t = 0.0f;
                    while( t < WaitTimeForAntiEnemy ){
                        yield return null;
                        t += Time.deltaTime;
                    }
                }

                // 閉じる
                {   float t = 0.0f;
                    while( t < CloseTime ){
                        float ratio = Mathf.Clamp01( 1.00f - t / CloseTime );
                        Vector3 scale = new Vector3( 1.0f, ratio, 1.0f );
                        if( m_SpecialCaptionWindow != null ){
                            m_SpecialCaptionWindow.transform.localScale = scale;
                        }
                        if( m_SpecialWindows != null ){
                            for( int i = 0; i < m_SpecialWindows.Length; ++i ){
                                if( m_SpecialWindows[i] != null ){
                                    m_SpecialWindows[i].transform.localScale = scale;
                                }
                            }
                        }
                        yield return null;
                        t += Time.deltaTime;
                    }
                }
            }

            // Removes the view object once both phases are done, whether or not either of them
            // played.
            UnityEngine.Object.Destroy( gameObject );
            yield break;
        }

        // ─────────────────────────────────────
        /*!
         *  @brief  生成
         */
        // ─────────────────────────────────────
        public static mbSupportView createObj()
        {
            // Returns null when there is nothing to show, so callers must check the result;
            // otherwise the component's Start builds and plays the view on its own.
            cSupportSkill[] support_skills = cBattleParam.supportSkill;
            bool special_skill = ( cBattleParam.GetAntiEnemyDescriptionOfWeapon() != null || cBattleParam.GetAntiEnemyDescriptionOfBike() != null );
            if( ( support_skills == null || support_skills.Length == 0 ) && ( special_skill == false ) ){
                return null;
            }

            GameObject obj = new GameObject("mbSupportView");
            // レイアウト設定
            cLayout.SetScale( obj.transform );

            // Adding the component is the only setup; its Start later builds the view from
            // cBattleParam as it is at that time.
            mbSupportView cs = obj.AddComponent<mbSupportView>();
            return cs;
        }
    }
}
