/*
 * Drives the continue dialog. Awake builds localized texts for the gem label, the gem shortage
 * note, the buttons, and two variants (continue and restart) of the main and notice texts,
 * selecting the continue variants first. start() creates the owned-gem number, refreshes it, and
 * switches to the restart variants when the mission goal is ENEMY. updateGemNumber compares owned
 * gems with the cost and shows or hides the shortage note. showWithoutWindow toggles the panel's
 * parts together.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Duel
{
    public class mbContinuePanel : MonoBehaviour
    {
        public GameObject m_ButtonContinue;
        public GameObject m_ButtonCancel;
        public GameObject m_ButtonShop;

        public GameObject m_GemLabel;
        public GameObject m_GemLack;
        public GameObject m_GemLine;
        public GameObject m_GemIcon;
        public GameObject m_Window;

        public GameObject m_MainText;
        public GameObject m_NoticeText;
        public GameObject m_ContinueMainText;
        public GameObject m_ContinueNoticeText;
        public GameObject m_ContinueButtonText;

        public GameObject m_RestartMainText;
        public GameObject m_RestartNoticeText;
        public GameObject m_RestartButtonText;

        private GameObject m_GemNumber;
        private cTextObj m_GemNumberTextGen;

        private void Awake()
        {
            // One 24-point generator serves the label, the shortage note and the button texts; the
            // notice and main texts use default parameters.
            cTextObj gen = new cTextObj(new cTextObjParam() { fontSize = 24 });

            //消費宝石数テキスト
            GameObject label = gen.GenerateObj(Localization.Get("TextContinue_GEM_NUM"), eOriginIs.RIGHT_MIDDLE);
            cMisc.ReplaceOld(ref m_GemLabel, label);

            //所持宝石数不足テキスト
            GameObject lack = gen.GenerateObj(Localization.Get("TextContinue_LACK_GEM"), eOriginIs.CENTER_TOP);
            cMisc.ReplaceOld(ref m_GemLack, lack);

            //「はい」ボタン用テキスト
            GameObject yes = gen.GenerateObj(Localization.Get("TextContinue_BUTTON_CONTINUE"), eOriginIs.CENTER);
            cMisc.ReplaceOld(ref m_ContinueButtonText, yes);

            //「しない」ボタン用テキスト
            GameObject no = Common.FindOffspring(m_ButtonCancel, "text");
            GameObject cancel = gen.GenerateObj(Localization.Get("TextContinue_BUTTON_CANCEL"), eOriginIs.CENTER);
            cMisc.ReplaceOld(ref no, cancel);

            //ショップへボタン用テキスト
            GameObject shop_yes = Common.FindOffspring(m_ButtonShop, "text");
            GameObject shop = gen.GenerateObj(Localization.Get("TextContinue_BUTTON_SHOP"), eOriginIs.CENTER);
            cMisc.ReplaceOld(ref shop_yes, shop);

            //再挑戦ボタン用テキスト
            GameObject restart = gen.GenerateObj(Localization.Get("TextContinue_BUTTON_RESTART"), eOriginIs.CENTER);
            cMisc.ReplaceOld(ref m_RestartButtonText, restart);

            cTextObj notice_gen = new cTextObj(new cTextObjParam());

            //コンティニュー時補正表記テキスト
            GameObject notice_1 = notice_gen.GenerateObj(Localization.Get("TextContinue_CaptionContinue"), eOriginIs.RIGHT_MIDDLE);
            cMisc.ReplaceOld(ref m_ContinueNoticeText, notice_1);

            //リスタート時補正表記テキスト
            GameObject notice_2 = notice_gen.GenerateObj(Localization.Get("TextContinue_CaptionRestart"), eOriginIs.RIGHT_MIDDLE);
            cMisc.ReplaceOld(ref m_RestartNoticeText, notice_2);

            //本体メッセージテキスト
            cTextObj main_gen = new cTextObj(new cTextObjParam());

            //コンティニュー時
            int cont_gem = 0;
            if (UniqueComponent<gv>.Instance != null)
            {
                cont_gem = (int)UniqueComponent<gv>.Instance.ContinueMissionGem;
            }
            // A missing gv instance and a zero cost both fall back to 128. updateGemNumber applies
            // the same rule, so the shown cost and the shortage check agree.
            if (cont_gem == 0)
            {
                cont_gem = 128;
            }
            string cont_str = string.Format(Localization.Get("TextContinue_CONTINUE_MAIN"), cont_gem);
            GameObject main_1 = main_gen.GenerateObj(cont_str, eOriginIs.CENTER_TOP);
            cMisc.ReplaceOld(ref m_ContinueMainText, main_1);

            //リスタート時
            string rest_str = string.Format(Localization.Get("TextContinue_RESTART_MAIN"), cont_gem);
            GameObject main_2 = main_gen.GenerateObj(rest_str, eOriginIs.CENTER_TOP);
            cMisc.ReplaceOld(ref m_RestartMainText, main_2);

            // The continue variants are the default. start() may swap these two references, and
            // showWithoutWindow and setOtherText act on whichever pair is current.
            m_MainText = m_ContinueMainText;
            m_NoticeText = m_ContinueNoticeText;
        }

        /// <summary>
        /// Windowなしの表示設定
        /// </summary>
        public void showWithoutWindow(bool sw)
        {
            // Each part is null-checked, since m_GemNumber stays null until start() has run.
            // m_Window and the text variants not currently selected are left untouched.
            if(m_ButtonCancel != null)
            {
                m_ButtonCancel.SetActive(sw);
            }
            if (m_ButtonContinue != null)
            {
                m_ButtonContinue.SetActive(sw);
            }
            if (m_ButtonShop != null)
            {
                m_ButtonShop.SetActive(sw);
            }
            if (m_GemLack != null)
            {
                m_GemLack.SetActive(sw);
            }
            if (m_GemLabel != null)
            {
                m_GemLabel.SetActive(sw);
            }
            if (m_GemLine != null)
            {
                m_GemLine.SetActive(sw);
            }
            if (m_GemIcon != null)
            {
                m_GemIcon.SetActive(sw);
            }
            if (m_GemNumber != null)
            {
                m_GemNumber.SetActive(sw);
            }
            if (m_MainText != null)
            {
                m_MainText.SetActive(sw);
            }
            if (m_NoticeText != null)
            {
                m_NoticeText.SetActive(sw);
            }
        }

        /// <summary>
        /// Moves the given texts onto the world positions of the current notice and main texts.
        /// Each pair is skipped if either side is null.
        /// </summary>
        public void setOtherText(GameObject notice_text, GameObject main_text)
        {
            if(notice_text != null && m_NoticeText != null)
            {
                notice_text.transform.position = m_NoticeText.transform.position;
            }

            if(main_text != null && m_MainText != null)
            {
                main_text.transform.position = m_MainText.transform.position;
            }
        }

        public void start()
        {
            //宝石枚数
            cMisc.DestroyObj( ref m_GemNumber );

            m_GemNumberTextGen = new cTextObj( new cTextObjParam() );
            m_GemNumber = m_GemNumberTextGen.GenerateObj( "0", eOriginIs.LEFT_MIDDLE );
            m_GemNumber.transform.parent = this.transform;
            m_GemNumber.transform.localScale = Vector3.one;
            // The number sits at x 32 on the gem label's row, at local z -1. This needs m_GemLabel
            // set, which Awake does.
            m_GemNumber.transform.localPosition = new Vector3( 32, m_GemLabel.transform.localPosition.y, -1 );

            updateGemNumber();

            //制圧系はコンティニュー文言と再挑戦ボタンを使用しない
            if (cMakeMap.m_MissionGoal == eMissionGoal.ENEMY)
            {
                m_MainText = m_RestartMainText;
                m_NoticeText = m_RestartNoticeText;
                m_ContinueMainText.SetActive(false);
                m_ContinueNoticeText.SetActive(false);
                m_RestartMainText.SetActive(true);
                m_RestartNoticeText.SetActive(true);
                m_RestartButtonText.SetActive(true);
                m_ContinueButtonText.SetActive(false);
            }
        }

        /// <summary>
        /// Must run after start(), which creates m_GemNumber and its generator.
        /// </summary>
        public void updateGemNumber()
        {
            //宝石枚数
            long gem_num = 0L;
            int need_num = 0;
            if (UniqueComponent<gv>.Instance != null )
            {
                need_num = (int)UniqueComponent<gv>.Instance.ContinueMissionGem;
            }
            if(need_num == 0)
            {
                need_num = 128;
            }
            // Owned gems come from gv's My data when available, otherwise from cUserData.
            if ( UniqueComponent<gv>.Instance != null && UniqueComponent<gv>.Instance.My != null)
            {
                gem_num = UniqueComponent<gv>.Instance.My.Crystal;
            }
            else
            {
                gem_num = cUserData.instance.crystal;
            }

            string gem_num_str = gem_num.ToString();
            // Example: 100 owned against a cost of 128 shows "[c赤]100" and the shortage note. With
            // 128 or more, the plain number shows and the note is hidden.
            if(gem_num < need_num)
            {
                gem_num_str = "[c赤]" + gem_num_str;
                m_GemLack.SetActive(true);
            }
            else
            {
                m_GemLack.SetActive(false);
            }
            m_GemNumberTextGen.ChangeText(m_GemNumber, gem_num_str, eOriginIs.LEFT_MIDDLE);
        }
    }
}
