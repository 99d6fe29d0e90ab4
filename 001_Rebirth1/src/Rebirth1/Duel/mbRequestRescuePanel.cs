/*
 * Fills the request-rescue panel's texts on Awake: size-24 labels for the request and cancel
 * buttons, then a notice line and a main message with default text settings. Each text goes
 * through genTextObj, which generates the object and passes it to ReplaceOld along with the target
 * reference.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	//-------------------------------------------------------
	// mbRequestRescuePanel
	//-------------------------------------------------------
	public class mbRequestRescuePanel : MonoBehaviour
	{
		//-------------------------------------------------------
		// Variables
		//-------------------------------------------------------

		public GameObject m_RequestRescueButton = null;
		public GameObject m_CancelRescueButton = null;
		public GameObject m_RequestRescueNoticeText = null;
		public GameObject m_RequestRescueMainText = null;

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

			// One generator serves both buttons; it is then replaced by a default one for the
			// notice and the main text.
			cTextObj textGen = new cTextObj(new cTextObjParam {fontSize = 24});

			// button_text is a local, so a swapped reference stays local; the label objects are
			// found by the child name "text".
			button_text = Common.FindOffspring(m_RequestRescueButton, "text");
			genTextObj(ref button_text, textGen, Localization.Get("TextRaid_BUTTON_REQUEST_RESCUE"), eOriginIs.CENTER);

			button_text = Common.FindOffspring(m_CancelRescueButton, "text");
			genTextObj(ref button_text, textGen, Localization.Get("TextRaid_BUTTON_CANCEL_RESCUE"), eOriginIs.CENTER);


			// 下部通知
			cTextObjParam param = new cTextObjParam();
			textGen = new cTextObj(param);
			genTextObj(ref m_RequestRescueNoticeText, textGen, Localization.Get("TextRaid_CaptionRequestRescue"), eOriginIs.RIGHT_MIDDLE);

			// 文章メッセージ
			genTextObj(ref m_RequestRescueMainText, textGen, Localization.Get("TextRaid_REQUEST_RESCUE_MAIN"), eOriginIs.CENTER_TOP);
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
