/*
 * Holds the parts of the player HP panel and passes gauge updates straight through to the
 * mbHpGaugeParts in m_hpGauge.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;


public class mbPlayerHpPanel : MonoBehaviour
{
    public mbHpGaugeParts m_hpGauge;
    public GameObject m_backL;      // 背景（左）
    public GameObject m_backR;      // 背景（右）
    public GameObject m_bar_back;   // バー背景（伸縮メッシュ）
    public Rebirth1.Chase.mbSpeedMeter m_speedMeter;       // 速度メーター

    bool m_show;

    void Awake()
    {
        m_show = true;
    }

    /// <summary>
    /// Both rates go unchanged to setGauge, so their accepted range is set by that method.
    /// </summary>
    public void setHpGauge(float rate1, float rate2)
    {
        m_hpGauge.setGauge(rate1, rate2);
    }

    public void resetSubGauge()
    {
        m_hpGauge.resetSubGauge();
    }
}
