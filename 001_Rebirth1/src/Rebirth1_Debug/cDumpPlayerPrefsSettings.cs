/*
 * Shows PlayerPrefs flags as toggles and offers a button that clears every key. Each toggle shows
 * whether its key exists, not the value stored under it; ticking it writes 0, and unticking it
 * deletes the key.
 */
namespace Rebirth1_Debug {
	using UnityEngine;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Sys;
	using System.Collections;      /* IEnumerator 用の名前空間 */
	using System.Collections.Generic;

	public class cDumpPlayerPrefsSettings : cDumpSettingsBase {
		bool m_End = false;

		GUIStyle m_StyleLabel;
		GUIStyle m_StyleButton;
	
		public cDumpPlayerPrefsSettings() {

		}


		public override bool IsExit() {
			return m_End;
		}

		private void changeSkin() {
			m_StyleLabel = new GUIStyle(GUI.skin.label);
			m_StyleButton = new GUIStyle(GUI.skin.button);
			GUI.skin.button.fontSize = 20;
			GUI.skin.label.fontSize = 20;
		}
		private void returnSkin() {
			GUI.skin.button = m_StyleButton;
			GUI.skin.label = m_StyleLabel;
		}

		public override void OnGUI() {
			changeSkin();
			cLayout.GUILayoutLeft();
			if(GUI.Button(new Rect(32 * 0, 0, 256, 64), "戻る")) {
				m_End = true;
				returnSkin();
				return;
			}
			GUI.Label(new Rect(32 * 9 + 24, 10, 512, 64), "PlayerPrefs\n=ローカルセーブデータです。");
			string flagname0 = "ミッション開始したことがあるフラグ";
			int row0 = 0;
			string key0 = "LOGIN_NOTE";
			bool beforekey0 = PlayerPrefs.HasKey(key0);
			bool afterkey0 = GUI.Toggle(new Rect(32, 100 + 32 * row0, 256, 24), beforekey0, flagname0);
			// Writes only when the toggle state differs from key presence, so drawing the toggle
			// by itself changes nothing.
			if(beforekey0 != afterkey0) {
				if(afterkey0) {
					PlayerPrefs.SetInt(key0, 0);
				} else {
					PlayerPrefs.DeleteKey(key0);
				}
			}
			#region ver130

			string flagname1 = "ver1.3.0起動フラグ";
			int row1 = 1;
			string key1 = "1stLaunch";
			bool beforekey1 = PlayerPrefs.HasKey(key1);
			bool afterkey1 = GUI.Toggle(new Rect(32, 100 + 32 * row1, 256, 24), beforekey1, flagname1);
			if(beforekey1 != afterkey1) {
				if(afterkey1) {
					PlayerPrefs.SetInt(key1, 0);
				} else {
					PlayerPrefs.DeleteKey(key1);
				}
			}
			#endregion

			cLayout.GUILayoutRight();
			// Removes every key, including the keys the duel screens store, and the toggles show
			// as unticked from the next pass on.
			if(GUI.Button(new Rect(597, 0, 256, 64), "PlayerPrefs全て削除")) {
				PlayerPrefs.DeleteAll();
			}
			returnSkin();
		}
	}
}
