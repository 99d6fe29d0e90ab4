/*
 * Animates the level and experience gauge of one materia slot on the result panel. The slot index
 * comes from the object's name. Awake looks up the materia in that slot of the current weapon and
 * pairs its start-of-battle values with its grown values by string id. It then either ends at once
 * or starts seq to fill the gauge level by level. End reports completion, Skip removes the
 * per-frame waits, and StopLoopSe silences the sounds for the rest of the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mbPanel3Parts : mbPanelPartsBase {
    public enum eSe
    {
        GaugeLoop,
        LevelUp,
    }
    public GameObject m_Icon;
    public GameObject m_MtName;

    public GameObject m_Lv;
    public GameObject m_Value;

    public GameObject m_LvPlus;
    public GameObject m_ValuePlus;

    public GameObject m_Gauge;
    public GameObject m_GaugeBg;
    public GameObject m_GaugeEf;
    public GameObject m_LevelUp;

    public AudioClip[] m_Se;
    private Rebirth1.Sys.iAudioPlayer m_loopSe = null;
    private bool m_mute;

    public bool Skip { get; set; }
    public bool End { get; set; }

    private float m_lvup_y;
    private static Dictionary<string,int> axp;
    private long m_prevLv;
    private long m_nowLv;
    private long m_prevExp;
    private long m_prevNeed;
    private long m_prevExpMax;
    private long m_nowExp;
    private long m_nowNeed;
    private long m_nowExpMax;

    /// <summary>
    /// Stops the current loop sound and sets m_mute, which keeps seq from starting any further loop
    /// or level-up sound while the gauge animation itself continues. Awake clears the flag.
    /// </summary>
    public void StopLoopSe() {
    
        if( m_loopSe != null ) {
            m_loopSe.Stop();
        }
        m_loopSe = null;
        m_mute = true;
    }

    void Awake() {
        // Without the icon there is nothing to animate, so the slot reports End at once.
        if( m_Icon == null ) {
            End = true;
            return;
        }
        m_LvPlus.SetActive( false );
        m_ValuePlus.SetActive( false );
        m_GaugeEf.SetActive( false );
        m_LevelUp.SetActive( false );
        m_Value.SetActive( false );
        m_mute = false;
        m_lvup_y = m_LevelUp.transform.localPosition.y;


        int list_index = 0;
        // Names MateriaParts0 to MateriaParts3 pick slots 0 to 3, and any other name falls back to
        // slot 0.
        switch( gameObject.name ){
            case "MateriaParts0":
                list_index = 0;
                break;
            case "MateriaParts1":
                list_index = 1;
                break;
            case "MateriaParts2":
                list_index = 2;
                break;
            case "MateriaParts3":
                list_index = 3;
                break;
            default:
                list_index = 0;
                break;
        }

        bool isIncrease = false;
        Rebirth1.GM.cWeapon w = Rebirth1.GM.cPlayerWealth.Instance.CurrentWeapon;
        // The slot must exist on the current weapon and must hold a materia other than None.
        if( w != null && list_index < w.getMaxPitNumber() ) {
            Rebirth1.GM.cMateria m = w.getMateria( list_index );
            if( m != null && m.getID() != Rebirth1.Duel.eMateria.None ) {
                List<Rebirth1.GM.cBattleParam.cMateriaGrowParam> l = Rebirth1.GM.cBattleParam.getMateriaParams();
                // Finds the grown entry with the same string id, then its start-of-battle entry;
                // the first matching pair is used and both loops stop.
                for( int i = 0; i < l.Count; i++ ) {
                    if( m.getStrId() == l[i].Id ) {
                        Rebirth1.GM.cBattleParam.StartParams sp = Rebirth1.GM.cBattleParam.instance.startParams;
                        for( int k = 0; k < sp.Materia.Count; k++ ) {
                            if( sp.Materia[k].Id == l[i].Id ) {
                                {
                                    m_prevLv = sp.Materia[k].Level;
                                    m_nowLv = l[i].Level;
                                    m_prevNeed = l[i].PreNeedExperience;
                                    m_prevExp = sp.Materia[k].Exp;
                                    m_prevExpMax = sp.Materia[k].NextExp;
                                    m_nowExp = l[i].Experience;
                                    m_nowExpMax = l[i].NextExperience;
                                    m_nowNeed = l[i].NeedExperience;
                                }

                                isIncrease = true;
                                break;
                            }
                        }
                        if( isIncrease ) {
                            break;
                        }
                    }
                }
            }
        }

        // An empty slot, or a materia with no matching entries, leaves nothing to animate.
        if( isIncrease == false ) {
            End = true;
            return;
        }


        m_Lv = changeText( m_Lv, 26, "Lv: " + m_prevLv, Rebirth1.Sys.eOriginIs.LEFT_MIDDLE );

        // The gauge is shown full and the slot ends at once when the previous level had no next
        // threshold, or when the level is unchanged and the current level has none.
        if( m_prevExpMax <= 0 || ((m_prevLv == m_nowLv) && (m_nowExpMax <= 0)) ) {
            setExpGauge( m_Gauge, m_GaugeBg, 1f );
            End = true;
        } else {
            // The level rose to one that has no next threshold. With max set to exp, the final
            // fraction becomes (exp - need) / (exp - need), which is a full gauge.
            if( m_nowExpMax <= 0 ) {
                m_nowExpMax = m_nowExp;
            }
            // The gauge fraction is progress within the level: with need 100, exp 130 and max 160
            // it is 30 / 60 = 0.5.
            float euse = (float)(m_prevExp - m_prevNeed);
            float eall = (float)(m_prevExpMax - m_prevNeed);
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
        // exp grows by one per second of frame time. Intermediate levels fill until just past 1,
        // and the last level fills until just past its current fraction.
        float exp = (float)(m_prevExp - m_prevNeed) / (float)(m_prevExpMax - m_prevNeed);
        for( long lv = m_prevLv; lv <= m_nowLv; lv++ ) {
            if( !m_mute) {
                m_loopSe = Rebirth1.Sys.cSe.PlaySlot( m_Se[ (int)eSe.GaugeLoop ], true, 1.0f );
            }
            while( (lv < m_nowLv && exp <= 1f) || (lv == m_nowLv && exp <= (float)(m_nowExp - m_nowNeed) / (float)(m_nowExpMax - m_nowNeed)) ) {
                setExpGauge( m_Gauge, m_GaugeBg, exp );
                exp += Time.deltaTime;
                // With Skip set, the loop finishes within the frame.
                if( !Skip ) {
                    yield return null;
                }
            }
            exp = 0f;
            if( m_loopSe != null ) {
                m_loopSe.Stop();
            }
            m_loopSe = null;

            if( lv < m_nowLv ) {
                setExpGauge( m_Gauge, m_GaugeBg, 1f );
                if( !m_mute) {
                    Rebirth1.Sys.cSe.PlayOneShot( m_Se[ (int)eSe.LevelUp ] );
                }
                if( !m_LvPlus.activeSelf ) {
                    m_LvPlus.SetActive( true );
                }
                m_Lv = changeText( m_Lv, 26, "Lv: " + (lv+1), Rebirth1.Sys.eOriginIs.LEFT_MIDDLE );
                // +N counts the levels gained so far, for example +1 and then +2 when going up two
                // levels.
                m_LvPlus = changeText( m_LvPlus, 22, "[c#6CF0E8]+" + (((int)lv - (int)m_prevLv) + 1), Rebirth1.Sys.eOriginIs.LEFT_MIDDLE );
                StartCoroutine( seqPop( m_LevelUp, m_lvup_y ) );
                StartCoroutine( seqBlink( m_GaugeEf ) );
                if( !Skip ) {
                    yield return new WaitForSeconds( 0.3f );
                }
            } else {
                // The fill loop overshoots by up to one frame's step, so the final fraction is set
                // exactly here. A zero span is skipped so there is no division by zero.
                long eall = m_nowExpMax - m_nowNeed;
                if( eall != 0 ) {
                    setExpGauge( m_Gauge, m_GaugeBg, (float)(m_nowExp - m_nowNeed) / (float)eall );
                }
                yield return null;
            }
        }
        End = true;
    }

}
