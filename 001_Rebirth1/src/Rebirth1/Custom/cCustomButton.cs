/*
 * Switches the child images of one registered parent object by touch state. setObject stores the
 * objects, shows the normal image and registers onButton with cButtonReceiver for the parent. On
 * each event, onButton shows the touch image during TOUCH and the normal image otherwise. Only a
 * TAP is passed to the callback set by setCallBack.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Custom
{
    /// <summary>
    /// A touch button built from loose 2D objects: the parent is registered with cButtonReceiver,
    /// the normal image shows at rest and the touch image while a finger is on it. Taps go on to
    /// the callback.
    /// </summary>
    public class cCustomButton
    {
        private GameObject m_Parent;
        private GameObject m_Normal;
        private GameObject m_Touch;
        private GameObject m_Selected;
        private dButtonReceiverCB m_CallBack;

        public void setObject(GameObject parent, GameObject normal, GameObject touch = null, GameObject selected = null)
        {
            // The old parent is released only when a different one is given. The new parent is
            // registered below in either case, and a callback set earlier is kept.
            if (m_Parent != null && m_Parent != parent)
            {
                cButtonReceiver.Release(m_Parent);
            }
            m_Parent = parent;
            m_Normal = normal;
            m_Touch = touch;
            m_Selected = selected;
            // Starts at rest, with the touch and selected images hidden, before any event can
            // arrive.
            showNormal();
            cButtonReceiver.Regist(m_Parent, new dButtonReceiverCB(onButton));
        }

        public void setCallBack(dButtonReceiverCB cb)
        {
            m_CallBack = cb;
        }

        public dButtonReceiverCB getCallBack()
        {
            return m_CallBack;
        }

        public GameObject getParent()
        {
            return m_Parent;
        }

        /// <summary>
        /// Unregisters the button; the objects themselves stay with the caller.
        /// </summary>
        public void clear()
        {
            if (m_Parent != null)
            {
                cButtonReceiver.Release(m_Parent);
            }
            m_Parent = null;
            m_Normal = null;
            m_Touch = null;
            m_Selected = null;
            m_CallBack = null;
        }

        private void showNormal()
        {
            setActive(m_Selected, false);
            setActive(m_Touch, false);
            setActive(m_Normal, true);
        }

        private void showTouch()
        {
            // Without a touch image, the normal image stays visible while touched.
            if (m_Touch == null)
            {
                return;
            }
            setActive(m_Normal, false);
            setActive(m_Touch, true);
        }

        private static void setActive(GameObject obj, bool f)
        {
            if (obj != null)
            {
                obj.SetActive(f);
            }
        }

        private bool onButton(cButtonInfo info)
        {
            // Every state other than TOUCH, TAP included, returns to the normal image.
            if (info.m_stat == eButtonStat.TOUCH)
            {
                showTouch();
            }
            else
            {
                showNormal();
            }
            // Only a TAP reaches the callback, and its result is returned. Every other event, or a
            // missing callback, yields false.
            if (m_CallBack != null && info.m_stat == eButtonStat.TAP)
            {
                return m_CallBack(info);
            }
            return false;
        }
    }
}
