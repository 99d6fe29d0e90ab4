/*
 * Fills the rescue-succeeded panel's texts on Awake: the confirm button's label with a size-24
 * font, then a notice line and a main message that share one default generator, each routed
 * through genTextObj.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	//-------------------------------------------------------
	// mbSucceedRequestRescuePanel
	//-------------------------------------------------------
	public class mbSucceedRequestRescuePanel : MonoBehaviour
	{
		//-------------------------------------------------------
		// Variables
		//-------------------------------------------------------

		public GameObject m_SucceedConfirmButton = null;
		public GameObject m_SucceedRequestRescueNoticeText = null;
		public GameObject m_SucceedRequestRescueMainText = null;

		//-------------------------------------------------------
		// Methods
		//-------------------------------------------------------

		/**
		 * Awake
		 */
		private void Awake()
		{
			// 救援要請ボタンテキスト
			GameObject button_text = null;
			cTextObj textGen = new cTextObj(new cTextObjParam {fontSize = 24});

			// The label is the button's descendant named "text"; since button_text is a local, a
			// reference swap by ReplaceOld does not reach any field.
			button_text = Common.FindOffspring(m_SucceedConfirmButton, "text");
			genTextObj(ref button_text, textGen, Localization.Get("TextRaid_BUTTON_SUCCEED_REQUEST_RESCUE"), eOriginIs.CENTER);

			// 下部通知
			cTextObjParam param = new cTextObjParam();
			textGen = new cTextObj(param);
			// The notice and the main message are passed as fields by ref, so ReplaceOld can
			// change what those fields hold.
			genTextObj(ref m_SucceedRequestRescueNoticeText, textGen, Localization.Get("TextRaid_CaptionSucceedRequestRescue"), eOriginIs.RIGHT_MIDDLE);

			// 文章メッセージ
			genTextObj(ref m_SucceedRequestRescueMainText, textGen, Localization.Get("TextRaid_SUCCEED_REQUEST_RESCUE_MAIN"), eOriginIs.CENTER_TOP);
		}

		/**
		 * 任意のTextオブジェクトを生成して開始位置を指定
		 */
		private void genTextObj(ref GameObject obj, cTextObj text_gen, string text, eOriginIs origin)
		{
			GameObject textObj = text_gen.GenerateObj(text, origin);
			cMisc.ReplaceOld(ref obj, textObj);
		}
	}

}
