/*
 * Fills the no-gem panel's texts on Awake: a main message, a notice line and the OK button label.
 * Each is generated from a localization key and handed to ReplaceOld with the object it replaces.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel {
	public class mbNoGemPanel : MonoBehaviour
	{
		private const string TAG1 = "TextContinue_NOGEM_MAIN";
		private const string TAG2 = "TextContinue_CaptionNoGem";
		private const string TAG3 = "TextContinue_BUTTON_OK";

		public GameObject m_ButtonOK = null;

		public GameObject m_MainText   = null;
		public GameObject m_NoticeText = null;

		private void Awake()
		{
			// Text生成
			cTextObjParam param;
			cTextObj textGen;
			GameObject objText;
			
			// メインテキスト
			param = new cTextObjParam();
			textGen = new cTextObj(param);
			string main_text = Localization.Get(TAG1);
			// The main message is anchored at its top centre and the notice at its right middle.
			objText = textGen.GenerateObj(main_text, eOriginIs.CENTER_TOP);
			cMisc.ReplaceOld(ref m_MainText, objText);

			// 下部通知
			param = new cTextObjParam();
			textGen = new cTextObj(param);
			objText = textGen.GenerateObj(Localization.Get(TAG2), eOriginIs.RIGHT_MIDDLE);
			cMisc.ReplaceOld(ref m_NoticeText, objText);

			// ボタンテキスト
			cTextObjParam param2 = new cTextObjParam();
			param2.fontSize = 24;
			cTextObj textGen2 = new cTextObj(param2);
			
			// The label is the button's descendant named "text", held in a local, so a reference
			// swap does not reach a field.
			GameObject btn_text = Common.FindOffspring(m_ButtonOK, "text");
			GameObject btn_obj = textGen2.GenerateObj(Localization.Get(TAG3), eOriginIs.CENTER);
			cMisc.ReplaceOld(ref btn_text, btn_obj);
		}
	}
}
