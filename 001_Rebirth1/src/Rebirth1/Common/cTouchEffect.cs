/*
 * Spawns an effect where a touch begins and a trail of swipe effects while the touch is held.
 * Start creates one shared instance, Update steps it each frame, and End only drops the reference.
 * The trail spacing comes from finger movement plus a time term, so a finger held still also
 * leaves effects.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Custom;
using Rebirth1_Debug;

namespace Rebirth1.Common
{
public class cTouchEffect {
    private const string RES_PATH = "Common/TouchEffect/Eff_TouchEffect";
    private const string RES_PATH2 = "Common/TouchEffect/Eff_TouchEffect_Swipe";
    private const float SWIPE_DIST = 100.0f;
    private const float SWIPE_TIME = 0.15f;

    private UnityEngine.GameObject m_prefab;
    private UnityEngine.GameObject m_prefab2;
    private float m_swipeDist;
    private float m_timeDist;

    private UnityEngine.Vector3 m_prevPos;
    private float               m_nowDist;

    public cTouchEffect()
    {
        m_prefab = cResources.Load(RES_PATH) as UnityEngine.GameObject;
        cDebug.Assert(m_prefab != null, "no prefab:" + RES_PATH);
        
        m_prefab2 = cResources.Load(RES_PATH2) as UnityEngine.GameObject;
        cDebug.Assert(m_prefab2 != null, "no prefab:" + RES_PATH + "_Swipe");

        float w = SWIPE_DIST * cLayout.instance.guiScale;
        m_swipeDist = w;
        // The time term is spacing per second. With guiScale 1 the spacing is 100 and the time
        // term is 100 / 0.15, about 667 per second, so a still finger adds one spacing every 0.15
        // s.
        m_timeDist = w / SWIPE_TIME;
    }

    private static cTouchEffect s_inst = null;

    private void update()
    {
        if (m_prefab == null) { return; }

        Vector3 v;
        Vector3 pos;
        if (cInput.GetTouchDown(out v)) {
            pos = getPos(v);
            genObj(m_prefab, pos);

            m_prevPos = pos;
            m_nowDist = 0.0f;
        } else {
            if (cInput.GetTouch(out v)) {
                Vector3 pos2 = getPos(v);
                m_nowDist += (pos2 - m_prevPos).magnitude;

                m_nowDist += Time.deltaTime * m_timeDist;

                pos = pos2;
                float d = m_nowDist;
                // The first swipe effect lands at the current touch point, and later ones step
                // back toward the previous point. For example, with prev 0, pos2 250 and nowDist
                // 250, effects appear at 250, then at Lerp t=0.6 (150), then t=0.2 (50), and 50 is
                // left over.
                while (d >= m_swipeDist) {
                    genObj(m_prefab2, pos);

                    d -= m_swipeDist;

                    pos = Vector3.Lerp(m_prevPos, pos2, d / m_nowDist);
                }
                // The leftover carries into the next frame so the spacing stays even across
                // frames.
                m_nowDist = d;

                m_prevPos = pos2;
            }
        }
    }

    private Vector3 getPos(Vector3 touchPos)
    {
        Vector3 pos = cCoordinate.ScreenToObject(touchPos);
        pos.z = -950;

        return pos;
    }

    private void genObj(GameObject prefab, Vector3 pos)
    {
        GameObject obj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        cDebug.Assert(obj != null, "instantiate fail");
        cLayout.SetScale(obj.transform);
        cGUIRoot.Add(obj);
    }

    public static void Start() {
        // Calling Start again keeps the existing instance.
        if (s_inst == null) {
            s_inst = new cTouchEffect();
        }
    }

    public static void End() {
        s_inst = null;
    }

    public static void Update() {
        if (s_inst != null) {
            s_inst.update();
        }
    }
}
}
