/*
 * Fills the lose/retire panel's texts on Awake: a main message, a notice line and the return and
 * retire button labels. Each is generated from a localization key and handed to ReplaceOld
 * together with the object set in the Inspector.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel {
	public class mbLoseRetirePanel : MonoBehaviour
	{
		public GameObject m_ButtonRetire = null;
		public GameObject m_ButtonReturn = null;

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

			string key = "TextContinue_RETIRE_MAIN";
			// Raid missions use the key with "_RAID" appended.
			if( cMissionStartBridge.isRaid ) key += "_RAID";

			string main_text = Localization.Get(key);
			// If either rare-drop value is positive, a drop-item warning is appended after a blank
			// line.
			if (cMakeMap.RareDropVal1 > 0 || cMakeMap.RareDropVal2 > 0) {
				main_text += "\n\n" + Localization.Get("TextContinue_LOSE_DROPITEM");
			}

			objText = textGen.GenerateObj(main_text, eOriginIs.CENTER_TOP);
			cMisc.ReplaceOld(ref m_MainText, objText);

			// 下部通知
			param = new cTextObjParam();
			textGen = new cTextObj(param);
			objText = textGen.GenerateObj(Localization.Get("TextContinue_CaptionRetire"), eOriginIs.RIGHT_MIDDLE);
			cMisc.ReplaceOld(ref m_NoticeText, objText);

			// ボタンテキスト
			cTextObj btn_text_gen = new cTextObj(new cTextObjParam {fontSize=24});
			
			GameObject btn_text = Common.FindOffspring(m_ButtonReturn, "text");
			GameObject btn_obj = btn_text_gen.GenerateObj(Localization.Get("TextContinue_BUTTON_RETURN"), eOriginIs.CENTER);
			// btn_text is a local, so a reference swap by ReplaceOld does not reach any field; the
			// same size-24 generator serves both buttons.
			cMisc.ReplaceOld(ref btn_text, btn_obj);

			btn_text = Common.FindOffspring(m_ButtonRetire, "text");
			btn_obj = btn_text_gen.GenerateObj(Localization.Get("TextContinue_BUTTON_RETIRE"), eOriginIs.CENTER);
			cMisc.ReplaceOld(ref btn_text, btn_obj);
		}
	}
}
