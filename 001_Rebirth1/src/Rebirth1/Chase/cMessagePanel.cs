/*
 * Shows a localized notice in a common dialog window anchored to the right of the GUI, and lets an
 * mbMessagePanel component run out its lifetime; only the most recently launched window is tracked
 * for killMessage.
 */
using UnityEngine;

using Rebirth1.Common;
using Rebirth1.Duel;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	// 意味を持つメッセージを報知します。
	public class cMessagePanel {
		// actor component
		GameObject m_Obj;

		// public interface

		public cMessagePanel() {
		}
		
		public void launchMessage(int id, float life = 5.0f) {
			// The zero-padded format gives six digits, so id 42 becomes the key entry_text_000042.
			string txt_key = string.Format("entry_text_{0:000000}",id);
			string body_text = Localization.Get(txt_key);
			m_Obj = Rebirth1.Common.cCommonDialog.GenerateObj(body_text, eOriginIs.CENTER, Rebirth1.Common.eWindowType._03);
			// When creation fails, m_Obj stays null and killMessage does nothing.
			if (m_Obj == null) return;

			// メッセージ送り処理を起動
			mbMessagePanel script = m_Obj.AddComponent<mbMessagePanel>();
			script.liveTime = life;

			float x = 639.0f;
			float y = 190.0f; // 枠の上端の丁度中間点が欲しいのでちょうど枠幅1/2を補正
			float z = -400;
			cLayout.SetPosition(m_Obj.transform, eLayout.RIGHT, x, y, z);
			// スケールを補正
			cLayout.SetScale(m_Obj.transform);			
			cGUIRoot.Add(m_Obj);
		}
		
		public void killMessage()
		{
			if (m_Obj == null) return;
			mbMessagePanel script = m_Obj.GetComponent<mbMessagePanel>();
			if(script != null)
			{
				script.liveTime = 0.0f;
			}
		}
	}
}
