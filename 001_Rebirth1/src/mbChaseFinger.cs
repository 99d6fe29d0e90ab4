/*
 * Shows a finger-gesture UI animation once, when the map's travelled distance passes a point
 * m_CheckLength before m_Distance. Update compares last frame's TotalDistance with this frame's
 * and starts FingerAction on the crossing frame, setting m_DispDone so it fires only once.
 * FingerAction waits a frame and instantiates the prefab. It then sets the life time, blink and
 * position by m_Id, and parents the result under the GUI root fetched in Start.
 */
using Rebirth1.Sys;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mbChaseFinger : MonoBehaviour
{
    // 勘どころによる指アニメーションのprefab
    private const string PREFAB = "Assets/ABResources/ChaseUI4c/FingerActionPanel/FingerActionPanel01.prefab";

    // UI位置
    private const float SCALE_X = 0.6f;
    private const float SCALE_Y = 0.6f;

    // 勘どころ地点
    public float m_Distance;
    public float m_CheckLength;
    public cMakeMap m_MakeMap;
    public int m_Id;

    // アニメーションの表示時間
    public float m_LifeTime = 5f;

    // アニメーションを表示済みか
    public bool m_DispDone;

    // 表示一時停止中か
    public bool m_Pause;

    // アニメーションの表示先の親
    private GameObject m_GuiRootObj;

    // 直前のframeの走行距離
    private float m_LastDistance;

    private void Start()
    {
        m_GuiRootObj = m_MakeMap.GetGuiRoot();
        m_DispDone = false;
    }
    private IEnumerator FingerAction()
    {
        yield return 0;
        GameObject cpyObj = cMisc.CreateObj(PREFAB);

        float currTimeScale = Time.timeScale;
        Logger.info("load " + cpyObj.name.ToString() + " " + currTimeScale.ToString()
            + " " + m_LifeTime.ToString());

        var script = cpyObj.GetComponent<mbFingerActionPanel>();

        // GUIの寿命 ポーズすると0になって表示されないので,スタートの時だけは0.06にする
        script.m_LifeTime = Time.timeScale == 0.0f ? 60.0f / 900.0f : Mathf.Max(m_LifeTime + 0.1f, Time.deltaTime * 2.0f);
        script.m_BlinkSpeed = 7.5f;
        script.m_MoveLength = 20.0f;

        // 読み込んだらID値によって表示位置を変更する。
        switch (m_Id)
        {
            case 0:
                {
                    // 右端
                    var x = 641.0f;
                    var y = 87.0f;
                    script.m_Pos = new Vector3(x, y, -110.0f);
                }
                script.m_Direction = mbFingerActionPanel.eDirection.DIR_RIGHT;
                script.m_Layout = eLayout.RIGHT;
                script.m_FlipY = false;
                cpyObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                cpyObj.transform.localScale = new Vector3(SCALE_X, SCALE_Y, 1f);
                break;
            case 1:
                {
                    // 左端
                    const float CENTER_SPACE = 224.0f; // 画面中央に寄せて配置されている部品の横幅
                    float screenWidth = cLayout.screenWidth; // SafeArea込みで考えられた画面領域
                    // 画面中央の空白領域
                    float w = (screenWidth - CENTER_SPACE) / 2.0f;

                    var x = w / 2.0f + 35.0f;
                    var y = 555.0f;
                    script.m_Pos = new Vector3(x, y, -110.0f);
                }
                script.m_Direction = mbFingerActionPanel.eDirection.DIR_LEFT;
                script.m_Layout = eLayout.LEFT;
                script.m_FlipY = true;
                // The left placement turns the panel 180° about z and flips it in Y.
                cpyObj.transform.localRotation = Quaternion.Euler(0, 0, 180);
                cpyObj.transform.localScale = new Vector3(SCALE_X, SCALE_Y, 1f);
                break;
            default:
                {
                    // 中央
                    var x = 426.0f;
                    var y = 320.0f;
                    script.m_Pos = new Vector3(x, y, -110.0f);
                }
                script.m_Direction = mbFingerActionPanel.eDirection.DIR_UP;
                script.m_Layout = eLayout.CENTER;
                script.m_FlipY = false;
                break;
        }
        cpyObj.transform.parent = m_GuiRootObj.transform;
        yield return 0;
    }

    private void Update()
    {
        if (m_DispDone || m_MakeMap == null)
        {
            return;
        }
        float targetDistance = m_Distance - m_CheckLength;
        float totalDistance = m_MakeMap.TotalDistance;
        // Fires only when the target lies in (last, current]; for example a target of 100 with
        // distances 98 then 101 fires. Since m_LastDistance starts at 0, a target of 0 or below
        // never fires.
        if (targetDistance > m_LastDistance && targetDistance <= totalDistance)
        {
            StartCoroutine(FingerAction());
            m_DispDone = true;
        }
        m_LastDistance = totalDistance;
    }
}
