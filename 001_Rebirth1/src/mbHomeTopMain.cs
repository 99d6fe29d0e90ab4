/*
 * Runs the home screen. When flagged, Start first clears state left over from a pause; it then
 * starts the menu music, opens the shared screen frame and creates a scroll bar. OnGUI draws one
 * button, tied to the scroll position, that switches to the 00entry scene.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Chase;
using Rebirth1.Duel;

/// <summary>
/// ホーム画面ロジック
/// </summary>
public class mbHomeTopMain : MonoBehaviour
{
    // ポーズからの復帰かどうか
    static bool s_fromPause = false;
    /// <summary>
    /// Write-only. Other code sets it before this scene starts, and Start clears it so the cleanup
    /// runs once.
    /// </summary>
    public static bool fromPause { set { s_fromPause = value; } }

    // スクロールバー
    mbGuiScrollBar m_ScrollBar;

	// Use this for initialization
	void Start ()
    {
        if (s_fromPause)
        {
            s_fromPause = false;
            cBgm.Stop();
            cSe.StopAll();
            cHpGaugePanel.Remove();
            cCommonScreen.Remove();
        }

        cBgm.Play(eBgmId.BGM_MENU_001);
        cCommonScreen.caption = eCaption.HOME;
        cCommonScreen.message = string.Empty;
        cCommonScreen.Open();
        cCommonBack.Remove();
        cCommonMenu.SetCallback(callback);
        cScreen.FadeIn();

        {
            cScrollBarParameter scrollparam = new cScrollBarParameter();
            scrollparam.touch_layout = eLayout.LEFT;
            // The touch area spans a wide region so drags anywhere can scroll. The range 0 to 128
            // equals the button height below.
            scrollparam.touch_area = new Rect(0f, 0f, 2000f, 1000f);
            scrollparam.visual_pos = new Vector3(-100f, 0f, -100f);
            scrollparam.scroll_min = 0f;
            scrollparam.scroll_max = 128f;
            m_ScrollBar = mbGuiScrollBar.create(scrollparam);
        }

        c2dResourceManager.releaseAll();
	}

    //--------------------------------
    // 更新と描画
    //--------------------------------
    void Update()
    {
        if (cScreen.IsFade()) return;
        if (cCommonScreen.IsReady() == false) return;
    }

    void OnGUI()
    {
        if (cScreen.IsFade()) return;
        if (cCommonScreen.IsReady() == false) return;

        // 00 entry
        var style = new GUIStyle(GUI.skin.button);
        style.fontSize = 32;
        // The button is 128 high at y = ScrollPoint - 128. At 0 it sits just above the screen; at
        // 128 it fills the top 128 pixels.
        if (GUI.Button(new Rect(0, m_ScrollBar.ScrollPoint - 128f, Screen.width, 128f), "00entry", style))
        {
            cBgm.Stop();
            cSe.StopAll();
            cSe.PlayOneShot(eSeId.DECIDE);
            cCommonScreen.Remove();
            Application.LoadLevel("00entry");
        }
    }

    // 共通ボタンの結果取得
    bool callback(eCaption cap)
    {
        // Accepts every common-menu result.
        return true;
    }
}
