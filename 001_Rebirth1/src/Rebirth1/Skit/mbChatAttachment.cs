/*
 * Manages a skip button for a skit. createObj makes a child object under the skit, adds this
 * component and places the button at the right edge. The first tap sets isSkipped and plays a
 * sound. close drops the tap handler, and Update then slides the button down over half a second.
 */
using Rebirth1.Custom;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Skit
{
    public class mbChatAttachment : MonoBehaviour
    {
        private const float OPEN_CLOSE_TIME = 0.5f;

        private GameObject m_SkipButton;
        private bool m_Skipped;
        private float m_Time;
        /// <summary>
        /// Holds -1 while the closing slide runs, and 0 before close is called or once the slide
        /// ends.
        /// </summary>
        private int m_MoveDirection;

        public bool isSkipped { get { return m_Skipped; } }

        private void Start()
        {
        }

        private void Update()
        {
            m_Time += Time.deltaTime;

            if(m_MoveDirection < 0)
            {
                float ratio = m_Time / OPEN_CLOSE_TIME;
                // Y drops from 16 by up to 256. At m_Time 0.25 the ratio is 0.5, giving 16 - 128 =
                // -112.
                Utility.set2D(m_SkipButton, eLayout.RIGHT, new Vector3(837.0f, 16.0f - ratio * 256.0f, -100.0f), Vector3.one, gameObject);
                if(m_Time >= OPEN_CLOSE_TIME)
                {
                    // Ending the slide makes isClosing return false, which callers can poll.
                    m_MoveDirection = 0;
                }
            }
        }

        private void createAttachment(mbSkit main)
        {
            m_SkipButton = main.SkitAtlas.GenerateObj("ic_skip", eOriginIs.RIGHT_TOP, 0.0f, 0.0f, false);
            cLayout.SetPosition(m_SkipButton.transform, eLayout.RIGHT, 837.0f, 16.0f, -100.0f);
            m_SkipButton.transform.parent = transform;
            m_SkipButton.transform.localScale = Vector3.one;
            cButtonReceiver.Regist(m_SkipButton, (cButtonInfo info) => {
                // Only the first tap on this button counts. Returning true reports the tap as
                // handled; false leaves it unhandled.
                if (!m_Skipped && info.m_obj == m_SkipButton)
                {
                    main.m_AudioStore.playOneShot("se_ui_skip");
                    m_Skipped = true;
                    return true;
                }
                return false;
            });
        }

        public void open()
        {
            // Only restarts the timer and leaves the slide direction unchanged.
            m_Time = 0.0f;
        }

        public bool isOpening()
        {
            return m_MoveDirection > 0;
        }

        public void close()
        {
            // The tap handler is released before the slide-out starts.
            cButtonReceiver.Release(m_SkipButton);
            m_Time = 0.0f;
            m_MoveDirection = -1;
        }

        public bool isClosing()
        {
            return m_MoveDirection < 0;
        }

        public static mbChatAttachment createObj(mbSkit parent)
        {
            GameObject obj = new GameObject("mbChatAttachment");
            obj.transform.parent = parent.transform;
            obj.transform.localScale = Vector3.one;
            mbChatAttachment attachment = obj.AddComponent<mbChatAttachment>();
            attachment.createAttachment(parent);
            return attachment;
        }
    }
}
