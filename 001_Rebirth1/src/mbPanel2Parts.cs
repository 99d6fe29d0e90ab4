/*
 * Animates the level and experience gauge of the result panel from the battle's previous values to
 * its current ones. Awake reads both sets from cBattleParam and shows the starting level and
 * gauge. It then either finishes at once or starts seq, which fills the gauge level by level with
 * sounds, level-up pops and a +N label. End turns true when the animation is over, and Skip
 * removes the per-frame waits; OnDestroy stops the looping sound if the panel goes away mid-fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mbPanel2Parts : mbPanelPartsBase {
    public enum eSe
    {
        GaugeLoop,
        LevelUp,
    }
    public GameObject m_item;
    public GameObject m_title;
    public GameObject m_value;

    /** レベル */
    public GameObject m_Lv;
    /** SP */
    public GameObject m_Gas;
    /** 友情力 */
    public GameObject m_Friend;

    /** レベル */
    public GameObject m_LvPlus;
    /** SP */
    public GameObject m_GasPlus;
    /** 友情力 */
    public GameObject m_FriendPlus;

    public GameObject m_Gauge;
    public GameObject m_GaugeBg;
    public GameObject m_GaugeEf;
    public GameObject m_LevelUp;

    public AudioClip[] m_Se;
    private Rebirth1.Sys.iAudioPlayer m_loopSe = null;

    public bool Skip { get; set; }
    public bool End { get; set; }

    private float m_lvup_y;
    private long m_prevLv;
    private long m_nowLv;
    private long m_prevExp;
    private long m_prevExpMax;
    private long m_prevNeedExp;
    private long m_nowExp;
    private long m_nowExpMax;
    private long m_nowNeedExp;
    private GameObject m_fullUpGas = null;

    void Awake() {
        // Without the level label the panel has nothing to animate, so it reports End and skips
        // all setup.
        if (m_Lv == null) {
            End = true;
            return;
        }

        m_LvPlus.SetActive(false);
        m_GasPlus.SetActive(false);
        m_FriendPlus.SetActive(false);
        m_LevelUp.SetActive(false);
        m_GaugeEf.SetActive(false);
        m_Gas.SetActive(false);
        m_Friend.SetActive(false);
        transform.Find( "gas" ).gameObject.SetActive( false );
        transform.Find( "friend" ).gameObject.SetActive( false );

        // Resting height of the level-up object, passed to seqPop at each level-up.
        m_lvup_y = m_LevelUp.transform.localPosition.y;
        m_fullUpGas = null;

        m_prevLv = Rebirth1.GM.cBattleParam.getPreLevel();
        m_nowLv = Rebirth1.GM.cBattleParam.getLevel();
        m_prevExp = Rebirth1.GM.cBattleParam.getPreExp();
        m_prevExpMax = Rebirth1.GM.cBattleParam.getPreNextExp();
        m_prevNeedExp = Rebirth1.GM.cBattleParam.getPreNeedExp();
        m_nowExp = Rebirth1.GM.cBattleParam.getExp();
        m_nowExpMax = Rebirth1.GM.cBattleParam.getNextExp();
        m_nowNeedExp = Rebirth1.GM.cBattleParam.getCurrentNeedExp();

        // changeText returns the object to use from then on, so each label field is reassigned
        // with its result.
        m_Lv = changeText( m_Lv, 26, "" + m_prevLv, Rebirth1.Sys.eOriginIs.RIGHT_MIDDLE );

        // There is no gauge to animate when the previous level had no next threshold, or when the
        // level is unchanged and the current level has none. In that case the gauge is shown full
        // and the panel ends at once.
        if( m_prevExpMax <= 0 || ((m_prevLv == m_nowLv) && (m_nowExpMax <= 0)) ) {
            setExpGauge( m_Gauge, m_GaugeBg, 1f );
            End = true;
        }
        else {
            // The level rose to one that has no next threshold. Setting max to need + 1 and exp to
            // max makes the final fraction 1/1, so the gauge ends full.
            if( m_nowExpMax <= 0 ) {
                m_nowExpMax = m_nowNeedExp + 1;
                m_nowExp = m_nowExpMax;
            }
            // The gauge fraction is progress within the level: with need 100, exp 150 and max 200
            // it is 50 / 100 = 0.5.
            float euse = (float)(m_prevExp - m_prevNeedExp);
            float eall = (float)(m_prevExpMax - m_prevNeedExp);
            setExpGauge( m_Gauge, m_GaugeBg, euse / eall );
            StartCoroutine( seq() );
        }
    }

    void Update() {
    }

    void OnDestroy() {
        if( m_loopSe != null ) {
            m_loopSe.Stop();
        }
        m_loopSe = null;
    }

    private IEnumerator seq() {
        yield return new WaitForSeconds( 0.2f );

        // exp is a gauge fraction that grows by one per second, so from 0.5 an intermediate level
        // takes about half a second to fill and each later level about a second.
        float exp = (float)(m_prevExp - m_prevNeedExp) / (float)(m_prevExpMax - m_prevNeedExp);
        for( long lv = m_prevLv; lv <= m_nowLv; lv++ ) {
            m_loopSe = Rebirth1.Sys.cSe.PlaySlot( m_Se[ (int)eSe.GaugeLoop ], true, 1.0f );
            // Intermediate levels fill until just past 1, and the last level fills to its current
            // fraction. With Skip set, this loop runs to completion within the frame.
            while( (lv < m_nowLv && exp <= 1f) || (lv == m_nowLv && exp <= (float)(m_nowExp - m_nowNeedExp) / (float)(m_nowExpMax - m_nowNeedExp)) ) {
                setExpGauge( m_Gauge, m_GaugeBg, exp );
                exp += Time.deltaTime;
                if( !Skip ) {
                    yield return null;
                }
            }
            // Each following level starts from an empty gauge.
            exp = 0f;
            if( m_loopSe != null ) {
                m_loopSe.Stop();
            }
            m_loopSe = null;

            if( lv < m_nowLv ) {
                setExpGauge( m_Gauge, m_GaugeBg, 1f );
                Rebirth1.Sys.cSe.PlayOneShot( m_Se[ (int)eSe.LevelUp ] );
                if( !m_LvPlus.activeSelf ) {
                    m_LvPlus.SetActive( true );
                }
                m_Lv = changeText( m_Lv, 26, "" + (lv + 1), Rebirth1.Sys.eOriginIs.RIGHT_MIDDLE );
                // The +N label counts the levels gained so far: starting from level 3, the first
                // level-up shows +1 and the second shows +2.
                m_LvPlus = changeText( m_LvPlus, 22, "[c#6CF0E8]+" + (((int)lv - (int)m_prevLv) + 1), Rebirth1.Sys.eOriginIs.LEFT_MIDDLE );
                StartCoroutine( seqPop( m_LevelUp,m_lvup_y ) );
                StartCoroutine( seqBlink( m_GaugeEf ) );
                if( !Skip ) {
                    yield return new WaitForSeconds( 0.3f );
                }

                // The FullUpGas label is created once, on the first level-up, and kept for later
                // ones.
                if( m_fullUpGas == null ) {
                    m_fullUpGas = new GameObject( "FullUpGas" );
                    m_fullUpGas.transform.parent = gameObject.transform;
                    m_fullUpGas.transform.localPosition = new Vector3( 265, -97, 0 );
                    m_fullUpGas.transform.localScale = Vector3.one;
                    m_fullUpGas = changeText( m_fullUpGas, 18, Localization.Get("Result_FullUpGas"), Rebirth1.Sys.eOriginIs.CENTER );
                }
            } else {
                if( m_nowExpMax != m_nowExpMax ) {
                    setExpGauge( m_Gauge, m_GaugeBg, (float)(m_nowExp - m_nowNeedExp) / (float)(m_nowExpMax - m_nowNeedExp) );
                }
                yield return null;
            }
        }

        // Callers poll End to learn that the panel has finished.
        End = true;
    }

}
