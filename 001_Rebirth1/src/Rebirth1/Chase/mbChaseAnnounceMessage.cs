/*
 * Shows a one-off announcement banner. CreateObj builds a hidden background bar, a hidden line of
 * text and the sound clips for the announcement type, and Start then runs displayCoroutine. That
 * coroutine waits the given delay and spawns the light effect. It stretches the light, opens the
 * bar, scrolls the text right to left for a fixed number of passes with a blinking effect and a
 * message sound, then closes the bar, notifies the optional receiver and destroys the object.
 * Every phase timer runs on m_deltaTime_sec, which Update derives from real time and sets to zero
 * while paused. If the map reports the race is closing during the light, open or scroll phases,
 * the sequence destroys itself early without notifying the receiver.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
    //アナウンスメッセージのエフェクト
    public class mbChaseAnnounceMessage : MonoBehaviour
    {
        //定数
        private const float TEXT_DISPLAY_Y = 180.0f;
        private const float TEXT_DISPLAY_Z = -499.0f;
        private const float BACKGROUND_WINDOW_HEIGHT = 75.0f;
        private const float BACKGROUND_WINDOW_OPEN_TIME_SEC = 0.2f;
        private const float BACKGROUND_WINDOW_DISPLAY_Z = -498.0f;
        private const float BACKGROUND_WINDOW_SCALE_Y = 0.7f;
        private const float EFFECT_LIGHT_WAIT_TIME_SEC = 0.2f;
        /// <summary>
        /// Blink period of the wait effect: after this much unpaused real time it is hidden for one
        /// frame and shown again.
        /// </summary>
        private const float EFFECT_ACTIVE_SWITCH_TIME_SEC = 2.0f;

        //効果音の種類
        private enum eAudioType
        {
            /// <summary>
            /// Used as indexes into m_audioClip; ENUM_END is the slot count, 2.
            /// </summary>
            SHOW_WINDOW = 0,
            SHOW_MESSAGE,
            ENUM_END,
        }

        //エフェクト
        GameObject m_announceEffectPrefab;
        GameObject m_announceEffect;
        /// <summary>
        /// Children named "start" and "wait" of the instantiated effect, filled in by createEffect.
        /// Setting m_announceWaitEffectObj to null is what ends the blink coroutine.
        /// </summary>
        GameObject m_announceStartEffectObj;
        GameObject m_announceWaitEffectObj;
        /// <summary>
        /// Animation state names whose time is advanced by hand in updateAnimation.
        /// </summary>
        string m_announceStartAnimationName = "Eff_AnnounceMessage_start";
        string m_announceWaitAnimationName = "Eff_AnnounceMessage_wait";


        //サウンド
        AudioClip[] m_audioClip = null;

        //経過時間
        private float m_lastRealTime_sec = -1.0f;

        //マップ
        cMakeMap m_makeMap;

        //文章
        private GameObject m_textObjParent;
        private GameObject m_bgWindow;
        private float m_displayDelay_s;
        /// <summary>
        /// Number of full passes the text makes across the screen, each starting from the same
        /// position.
        /// </summary>
        private int m_textFlowTimes = 2;
        /// <summary>
        /// Base scroll speed; displayCoroutine multiplies it once by cLayout.screenWidth / 853
        /// before scrolling.
        /// </summary>
        private float m_textFlowPixelSpd_sec = 200;
        /// <summary>
        /// Width of the generated text from createText; one pass travels the screen width plus this
        /// width.
        /// </summary>
        private float m_textPixelLength;

        //ポーズ時再生速度0.0f
        private float m_deltaTime_sec;
        /// <summary>
        /// Records that Update already applied the pause hide, so the scale changes only on the
        /// frame the pause state flips.
        /// </summary>
        private bool m_isPaused = false;

        //アナウンス終了時レシーバー
        private cPostFinishedAnnounceReciever m_postFinishReciever = null;

        /// <summary>
        /// Builds everything synchronously, but nothing shows until Start runs and the display
        /// delay has passed. The prefab is loaded before createObj so createEffect can instantiate
        /// it later; if the load gives null, the sequence ends after the delay without showing
        /// anything.
        /// </summary>
        public static GameObject CreateObj(string text, float dispDelay_sec, cMakeMap makeMap, eChaseAnnounceMessageType announceType = eChaseAnnounceMessageType.NONE, cPostFinishedAnnounceReciever reciever = null)
        {
            //オブジェクト生成
            GameObject obj = new GameObject( getAnnounceObjectName( announceType ) );
            mbChaseAnnounceMessage script = obj.AddComponent<mbChaseAnnounceMessage>();

            //Prefab読み込み
            script.m_announceEffectPrefab = Sys.cResources.Load("Assets/ABResources/Chase/Effect/UI/AnnounceMessage/Eff_AnnounceMessage.prefab") as GameObject;

            script.createObj(text, dispDelay_sec, announceType, reciever, makeMap);

            return obj;
        }

        //アナウンス種別から名前を取得する
        static string getAnnounceObjectName( eChaseAnnounceMessageType announceType )
        {
            // Both raid types share one object name; every other type, NONE included, gets the
            // chase name.
            switch( announceType )
            {
                case eChaseAnnounceMessageType.RAID_ENCOUNT:
                case eChaseAnnounceMessageType.RAID_REPORT:
                    {
                        return "RaidAnnouce";
                    }

                default:
                    {
                        return "ChaseAnnounce";
                    }
            }
        }

        /// <summary>
        /// Seeding m_lastRealTime_sec here keeps the first Update delta near zero instead of the
        /// whole time since startup (the field starts at -1).
        /// </summary>
        void Start()
        {
            //前フレームの経過時間を設定
            m_lastRealTime_sec = Time.realtimeSinceStartup;

            StartCoroutine(displayCoroutine());
        }

        void Update()
        {
            //ポーズ中はスケール移動停止
            if (!m_isPaused && cPauseManager.isPause)
            {
                // Scaling the whole banner to zero hides it for the length of the pause; this
                // happens once, when the pause begins.
                transform.localScale = Vector3.zero;
                m_isPaused = true;
            }
            else if (m_isPaused && !cPauseManager.isPause)
            {
                // On resume the scale is reset to one and cLayout.SetScale re-applies the layout
                // scaling that createObj also applied.
                transform.localScale = Vector3.one;
                cLayout.SetScale(transform);
                m_isPaused = false;
            }

            //fpsが変ってもアニメーション再生が一定になるようにする
            if (m_isPaused)
            {
                //ポーズ中は経過時間0.0f(真っ黒になる問題対応)
                m_deltaTime_sec = 0.0f;
            }
            else
            {
                // Unity runs Update before resuming coroutines that yielded, so the coroutines
                // read this frame's real-time delta regardless of Time.timeScale.
                m_deltaTime_sec = Time.realtimeSinceStartup - m_lastRealTime_sec; 
            }

            //前フレームの経過時間を設定
            m_lastRealTime_sec = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Order matters: the text parent must exist before createText parents the text under it.
        /// The text is hidden right away so that it appears only after the window has opened.
        /// </summary>
        void createObj(string text, float dispDelay_sec, eChaseAnnounceMessageType announceType, cPostFinishedAnnounceReciever reciever, cMakeMap makeMap)
        {
            cLayout.SetScale(transform);

            createBackGroundObj();
            createTextParentObj();

            m_displayDelay_s = dispDelay_sec;
            m_postFinishReciever        = reciever;
            
            m_textPixelLength = createText(text);
            m_textObjParent.SetActive(false);

            loadAudio(announceType);

            m_makeMap                   = makeMap;
        }

        //背景オブジェクトを作成
        void createBackGroundObj()
        {
            // The bar starts at zero scale and inactive; displayCoroutine activates it and grows
            // its Y scale up to BACKGROUND_WINDOW_SCALE_Y.
            m_bgWindow = cHorizontalBar.createHorizontalBar(eHorizontalBar.GrayPlate, 1706.0f, BACKGROUND_WINDOW_HEIGHT, eOriginIs.CENTER);
            Rebirth1.Custom.Utility.set2D(m_bgWindow, eLayout.CENTER, new Vector3(426.0f, TEXT_DISPLAY_Y, BACKGROUND_WINDOW_DISPLAY_Z), new Vector3(1.0f, BACKGROUND_WINDOW_SCALE_Y, 1.0f), gameObject);

            m_bgWindow.transform.localScale = Vector3.zero;
            m_bgWindow.SetActive(false);
        }

        //文字親オブジェクトを作成
        void createTextParentObj()
        {
            m_textObjParent = new GameObject("textsParent");
            m_textObjParent.transform.parent = transform;
            m_textObjParent.transform.localScale = Vector3.one;
        }

        //文章作成
        float createText(string text)
        {
            cTextObjParam textParam = new cTextObjParam();
            cTextObj textObj = new cTextObj(textParam);

            GameObject obj = textObj.GenerateObj(text, eOriginIs.LEFT_MIDDLE);
            // The text's left-middle origin is placed at x = cLayout.screenWidth in left layout,
            // which is where each scroll pass begins.
            Rebirth1.Custom.Utility.set2D(obj, eLayout.LEFT, new Vector3(cLayout.screenWidth, TEXT_DISPLAY_Y, TEXT_DISPLAY_Z), Vector3.one, m_textObjParent);

            return textObj.textWid;
        }

        //効果音読み込み
        void loadAudio(eChaseAnnounceMessageType annouceType )
        {
            // Both slots are filled in every case. A load that returns null leaves its slot null,
            // and displayCoroutine then logs an error instead of playing that sound.
            m_audioClip = new AudioClip[(int)eAudioType.ENUM_END];
            switch( annouceType )
            {
                // All types share the window sound. RAID_REPORT and the default case load the same
                // message clip, so only RAID_ENCOUNT differs.
                case eChaseAnnounceMessageType.RAID_ENCOUNT:
                    {
                        m_audioClip[ (int)eAudioType.SHOW_WINDOW ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_line_effect.wav") as AudioClip;
                        m_audioClip[ (int)eAudioType.SHOW_MESSAGE ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_announce_encounter_loop.wav") as AudioClip;
                        break;
                    }


                case eChaseAnnounceMessageType.RAID_REPORT:
                    {
                        m_audioClip[ (int)eAudioType.SHOW_WINDOW ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_line_effect.wav") as AudioClip;
                        m_audioClip[ (int)eAudioType.SHOW_MESSAGE ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_announce_report_loop.wav") as AudioClip;
                        break;
                    }


                default :
                    {
                        m_audioClip[ (int)eAudioType.SHOW_WINDOW ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_line_effect.wav") as AudioClip;
                        m_audioClip[ (int)eAudioType.SHOW_MESSAGE ] = Sys.cResources.Load("Assets/ABResources/Sound/Se/sys/se_sys_raid_announce_report_loop.wav") as AudioClip;
                        break;
                    }
            }
        }

        //アナウンス中止条件
        bool checkStopAnnounce()
        {
            //レースの終了演出と被ったら終了
            if( m_makeMap != null )
            {
                // True only when a map was given and it reports the race is closing; with no map
                // the announcement always plays to the end.
                if( m_makeMap.IsRaceStatClosing() == true )
                {
                    return true;
                }
            }
            return false;
        }

        //アニメーション更新
        void updateAnimation( Animation anim, string animationName )
        {
            // Adds only the share of real time that the time scale removes. At timeScale 1 this
            // adds nothing; at 0 it adds the full real delta; at 0.5 and a 0.02 s frame it adds
            // 0.01 s. While paused the delta is 0, so the animation holds.
            float deltaTime_sec = m_deltaTime_sec * ( 1.0f - Time.timeScale );
            anim[animationName].time += deltaTime_sec;
        }

        //エフェクトを定期的に表示非表示して光るように見せる
        IEnumerator switchGameObjectActiveCoroutine()
        {
            // Runs beside displayCoroutine once the window is open, and ends on its first step
            // after m_announceWaitEffectObj is cleared. Because the timer uses m_deltaTime_sec,
            // blinking freezes during a pause.
            float timer = EFFECT_ACTIVE_SWITCH_TIME_SEC;

            while (true)
            {
                if( m_announceWaitEffectObj == null )
                {
                    break;
                }

                timer -= m_deltaTime_sec;

                updateAnimation( m_announceWaitEffectObj.animation, m_announceWaitAnimationName ); 
                
                //タイマーが一周したら移動待機を経由して表示非表示切り替えを繰り返す
                if (timer < 0.0f)
                {
                    //非表示
                    m_announceWaitEffectObj.SetActive(false);

                    // The single frame spent inactive is the visible flicker; the timer restarts
                    // only when the object is shown again.
                    yield return 0;
                    
                    timer = EFFECT_ACTIVE_SWITCH_TIME_SEC;
                    m_announceWaitEffectObj.SetActive(true);
                }
                yield return 0;
            }
        }
        
        //エフェクト作成
        bool createEffect()
        {
            if (m_announceEffectPrefab == null)
            {
                return false;
            }

            // The effect sits at x 0, at the bar's world Y, and at the text's z.
            m_announceEffect = Object.Instantiate(m_announceEffectPrefab) as GameObject;
            m_announceEffect.transform.parent = transform;
            m_announceEffect.transform.localScale = Vector3.one;
            m_announceEffect.transform.position = new Vector3(0.0f, m_bgWindow.transform.position.y, TEXT_DISPLAY_Z);

            // Only direct children are searched; if a name repeats, the last match is kept.
            foreach (Transform child in m_announceEffect.transform)
            {
                if (child.name == "start")
                {
                    m_announceStartEffectObj = child.gameObject;
                }
                if (child.name == "wait")
                {
                    m_announceWaitEffectObj = child.gameObject;
                }
            }

            return true;
        }

        //表示コルーチン
        IEnumerator displayCoroutine()
        {
            //エフェクトOnになるまで待機
            yield return new WaitForSeconds(m_displayDelay_s);
            
            // The delay above counts scaled game time, unlike the real-time phases that follow.
            if( !createEffect() )
            {
                yield break;
            }

            if( m_audioClip[ (int)eAudioType.SHOW_WINDOW ] != null )
            {
                cSe.PlayOneShot(m_audioClip[ (int)eAudioType.SHOW_WINDOW ]);
            }
            else
            {
                Logger.error(eAudioType.SHOW_WINDOW.ToString() + " is null." );
            }

            //光を伸ばす
            {
                // Light-stretch phase: the start animation is advanced by hand for
                // BACKGROUND_WINDOW_OPEN_TIME_SEC of unpaused real time.
                float timer = BACKGROUND_WINDOW_OPEN_TIME_SEC;
                while (timer > 0.0f)
                {
                    timer -= m_deltaTime_sec;

                    updateAnimation( m_announceStartEffectObj.animation, m_announceStartAnimationName );

                    //アナウンス終了時アナウンス中止
                    if (checkStopAnnounce())
                    {
                        Destroy(gameObject);
                        yield break;
                    }

                    yield return null;
                }
            }

            //光が伸びて背景が表示
            m_bgWindow.SetActive(true);

            //背景の窓を開く
            {
                float timer = BACKGROUND_WINDOW_OPEN_TIME_SEC;
                while (timer > 0.0f)
                {
                    timer -= m_deltaTime_sec;
                    // Example: with 0.05 s left, scaleY = 0.7 * (1 - 0.25) = 0.525. Once the timer
                    // goes negative, Mathf.Min caps the result at 0.7, and the line after the loop
                    // sets exactly 0.7.
                    float scaleY = Mathf.Min(BACKGROUND_WINDOW_SCALE_Y, (BACKGROUND_WINDOW_SCALE_Y * (1.0f - (timer / BACKGROUND_WINDOW_OPEN_TIME_SEC))));

                    m_bgWindow.transform.localScale = new Vector3(1.0f, scaleY, 1.0f);

                    //アナウンス終了時アナウンス中止
                    if (checkStopAnnounce())
                    {
                        Destroy(gameObject);
                        yield break;
                    }

                    yield return null;
                }

                //誤差防止
                m_bgWindow.transform.localScale = new Vector3(1.0f, BACKGROUND_WINDOW_SCALE_Y, 1.0f);
            }

            //光消滅&コンスタント光開始
            m_announceStartEffectObj.SetActive(false);
            // From here the wait effect stays on and blinks until scrolling ends.
            m_announceWaitEffectObj.SetActive(true);

            //一定時間表示して光らせる
            StartCoroutine(switchGameObjectActiveCoroutine());

            //サウンド再生
            iAudioPlayer audioPlayer = null;
            // The returned player is kept so the message sound can be stopped on abort and when
            // scrolling ends.
            if (m_audioClip[(int)eAudioType.SHOW_MESSAGE] != null)
            {
                //ウィンドウが開いてから再生
                audioPlayer = cSe.PlaySlot(m_audioClip[(int)eAudioType.SHOW_MESSAGE], true);
            }
            else
            {
                Logger.error(eAudioType.SHOW_MESSAGE.ToString() + " is null.");
            }

            //文章流れる
            {
                m_textObjParent.SetActive(true);

                //文字列を画面外から流す
                float textFlowLength = cLayout.screenWidth + m_textPixelLength;
                Vector3 firstPos = m_textObjParent.transform.localPosition;

                // Example: a screenWidth of 1706 turns 200 into 400 px/s. The field is changed in
                // place, so this step must run only once per announcement.
                m_textFlowPixelSpd_sec *= cLayout.screenWidth / 853.0f;
                for (int loopIndex = 0; loopIndex < m_textFlowTimes; ++loopIndex)
                {
                    // Every pass restarts from the text's original position.
                    m_textObjParent.transform.localPosition = firstPos;

                    // One pass moves the text left by screenWidth plus text width; for example,
                    // 853 + 300 at 200 px/s takes about 5.8 s of unpaused time.
                    for (float posX = 0.0f; posX < textFlowLength; )
                    {
                        //アナウンス終了
                        if (checkStopAnnounce())
                        {
                            // The sound is stopped before the object is destroyed. The finish
                            // receiver is not notified on this path.
                            if (audioPlayer != null)
                            {
                                audioPlayer.Stop();
                            }
                            Destroy(gameObject);
                            yield break;
                        }

                        posX += m_textFlowPixelSpd_sec * m_deltaTime_sec;
                        m_textObjParent.transform.localPosition = new Vector3(firstPos.x - posX, firstPos.y, firstPos.z);
                        yield return 0;
                    }
                }
            }

            //表示終了
            m_announceWaitEffectObj = null;
            // With the wait effect reference cleared above, the blink coroutine ends on its next
            // step; the message sound is stopped before the window closes.
            if (audioPlayer != null)
            {
                audioPlayer.Stop();
                audioPlayer = null;
            }
            m_textObjParent.SetActive(false);

            //背景の窓を閉じる
            {
                // Closing mirrors opening: scaleY = 0.7 * timer / 0.2, floored at 0. This phase
                // has no race-closing check and always runs to completion.
                float timer = BACKGROUND_WINDOW_OPEN_TIME_SEC;
                while (timer > 0.0f)
                {
                    timer -= m_deltaTime_sec;
                    float scaleY = Mathf.Max(0.0f, (BACKGROUND_WINDOW_SCALE_Y * (timer / BACKGROUND_WINDOW_OPEN_TIME_SEC)));

                    m_bgWindow.transform.localScale = new Vector3(1.0f, scaleY, 1.0f);

                    yield return null;
                }
            }

            m_bgWindow.SetActive(false);

            // The receiver is notified only when the full sequence completes.
            if( m_postFinishReciever != null )
            {
                m_postFinishReciever.FinishAnnounce();
            }

            Destroy(gameObject);
        }
    }
}
