/*
 * Fills in the text of a retire confirmation panel. Awake builds the two button labels once, and
 * each OnEnable rebuilds the explanation in the child wide window, all with font size 24.
 */
using UnityEngine;
using Rebirth1.Sys;



public class mbPauseRetirePanel : MonoBehaviour
{
    public GameObject m_cancelButton;
    public GameObject m_decideButton;

    public GameObject m_retire_cancel_text;
    public GameObject m_retire_decide_text;

    static cTextObj getTextGen()
    {
        return new cTextObj(new cTextObjParam { fontSize = 24 });
    }

    void Awake()
    {
        cTextObj gen = getTextGen();

        GameObject decide = gen.GenerateObj(Localization.Get("TextPause_Retire_RetireButton"), eOriginIs.CENTER);
        GameObject cancel = gen.GenerateObj(Localization.Get("TextPause_Retire_CancelButton"), eOriginIs.CENTER);

        cMisc.ReplaceOld(ref m_retire_cancel_text, cancel);
        cMisc.ReplaceOld(ref m_retire_decide_text, decide);
    }

    void OnEnable()
    {
        cTextObj gen = getTextGen();

        mbWideWindow wnd = GetComponentInChildren<mbWideWindow>();
        if (wnd != null )
        {
            string ids = wnd.m_main_string;
            // A key left in m_main_string applies to one showing only, because it is cleared right
            // after. When it is null or empty, the default explanation key is used.
            if (string.IsNullOrEmpty(ids))
                ids = "TextPause_Retire_Explain";
            wnd.m_main_string = null;
            string text = Localization.Get(ids);

            // ユニーク要素のドロップ情報があったらついでに表示する
            if ((cMakeMap.RareDropVal1 > 0) || (cMakeMap.RareDropVal2 > 0))
                text = text + "\n" + Localization.Get("TextPause_LoseDropItem");
            // The lost-drop note is added as a new line when either rare drop value is above zero.
            GameObject obj = gen.GenerateObj(text, eOriginIs.CENTER);
            cMisc.ReplaceOld(ref wnd.m_main_text, obj);
        }
    }
}
