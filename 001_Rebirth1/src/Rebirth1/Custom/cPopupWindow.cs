using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Custom
{
    /// <summary>
    /// One message window in the middle of the screen. While it is shown the buttons under it are
    /// locked (a cButtonReceiver layer is pushed); the caller decides when to hide it.
    /// </summary>
    public class cPopupWindow
    {
        private const float MARGIN = 32f;

        private static GameObject s_Window = null;

        public static void showDialog(string message)
        {
            hideDialog();
            cTextObj text = new cTextObj(new cTextObjParam());
            GameObject textObj = text.GenerateObj(message, eOriginIs.CENTER);
            s_Window = cCommonWindow.GenerateObj(text.textWid + MARGIN * 2, text.textHei + MARGIN * 2, eOriginIs.CENTER);
            textObj.transform.parent = s_Window.transform;
            textObj.transform.localPosition = new Vector3(0, 0, -1);
            cLayout.SetPosition(s_Window.transform, eLayout.CENTER, 426f, 320f, -900f);
            cLayout.SetScale(s_Window.transform);
            cButtonReceiver.PushLayer();
        }

        public static void hideDialog()
        {
            if (s_Window == null)
            {
                return;
            }
            Object.Destroy(s_Window);
            s_Window = null;
            cButtonReceiver.PopLayer();
        }

        public static bool isLock()
        {
            return s_Window != null;
        }
    }
}
