/*
 * Turns rendering on or off for the objects in m_Objects that match a given name. DispOn and
 * DispOff both call SetDisp, which sets enabled on every Renderer in each matching object and its
 * children, leaving the GameObjects themselves active.
 */
using Rebirth1.Sys;
using UnityEngine;

/// <summary>
/// 追い掛け鬼ごっこのギミックのObject表示制御
/// </summary>
public class mbChaseEvent : MonoBehaviour
{
    public GameObject[] m_Objects;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
    }

    private void Start()
    {
    }

    /// <summary>
    /// オブジェクトの表示/非表示
    /// </summary>
    private void SetDisp(string str, bool val)
    {
        if (m_Objects == null)
        {
            return;
        }
        foreach (var g2 in m_Objects)
        {
            // Every entry with an exactly equal name is affected, and a name with no match changes
            // nothing.
            if (g2.name == str)
            {
                Renderer[] rs = g2.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in rs)
                {
                    r.enabled = val;
                }
            }
        }
    }

    /// <summary>
    /// オブジェクトの表示
    /// </summary>
    public void DispOn(string str)
    {
        SetDisp(str, true);
    }
    /// <summary>
    /// オブジェクトの非表示
    /// </summary>
    public void DispOff(string str)
    {
        SetDisp(str, false);
    }

}
