/*
 * A back button. createObj builds a green bar with an arrow sprite and attaches this component.
 * setCallBack registers the tap handler, which runs the main callback, then the sub callback, and
 * sets IsClicked; taps are ignored while a MessageBox is shown. IsLock greys the button out and
 * stops touch input.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    public class mbDuelBackButton : mbDuelButton
    {
        private CommonInformation.ClickBackHandler m_CallBack;
        private CommonInformation.ClickBackHandler m_CallBackSub;
        private GameObject m_Button;
        public bool IsClicked { get; set; }
        public bool IsEnd { get; set; }

        private bool m_IsLock;
        public bool IsLock
        {
            get { return m_IsLock; }
            set
            {
                m_IsLock = value;
                // Locking tints the bar grey at half alpha and releases it from cButtonReceiver;
                // unlocking restores white and registers it again. m_Button is set only by
                // createObj.
                if(m_IsLock)
                {
                    cAssist.changeColor(m_Button, new Color(0.5f, 0.5f, 0.5f, 0.5f));
                    setTouch(false);
                }
                else
                {
                    cAssist.changeColor(m_Button, Color.white);
                    setTouch(true);
                }
            }
        }

        public mbDuelBackButton()
        {
            this.IsClicked = false;
            this.IsEnd = false;
        }

        public void setCallBack(CommonInformation.ClickBackHandler call_back)
        {
            m_CallBack = call_back;

            // onButtonBack becomes the tap callback; the stored handler is called from it rather
            // than registered directly.
            setTapCB(onButtonBack);
        }

        public void setCallBackSub(CommonInformation.ClickBackHandler call_back)
        {
            m_CallBackSub = call_back;
        }

        void onButtonBack(GameObject obj)
        {
            // A visible MessageBox blocks the tap entirely: no callback runs and IsClicked stays
            // unchanged.
            if(UniqueComponent<MessageBox>.Instance != null && UniqueComponent<MessageBox>.Instance.gameObject.activeSelf)
            {
                return;
            }
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            if (m_CallBackSub != null)
            {
                m_CallBackSub();
            }
            this.IsClicked = true;
        }

        void Update()
        {
        }

        public static mbDuelBackButton createObj()
        {
            eOriginIs origin = eOriginIs.CENTER;
            //システム系アトラスに存在する与えられた名前を元にスプライトを割り当てます
            GameObject arrow = cChaseDuelAtlas.instance.GenerateObj("back_arrow", origin);
            GameObject obj = cHorizontalBar.createHorizontalBar(eHorizontalBar.GreenButton, 100, 64, origin);

            arrow.transform.parent = obj.transform;
            arrow.transform.localScale = Vector3.one;
            // The arrow keeps its own scale and sits at the bar's centre, at local z -1.
            arrow.transform.localPosition = new Vector3(0, 0, -1);

            mbDuelBackButton back_button = obj.AddComponent<mbDuelBackButton>();
            back_button.m_Button = obj;

            return back_button;
        }
    }

}
