/*
 * Presents a duel setup screen with four scrollable single-column lists (player character, bike,
 * weapon, enemy union), built from enum ranges and their DB names, and restores each pick from
 * PlayerPrefs. The constructor reads the saved indices and builds the label arrays and list
 * heights. OnGUI, called per GUI event, draws the lists and two exit buttons on a temporarily
 * enlarged GUI.skin. Either button runs end(), which saves the picks and passes the enemy union to
 * mbDuelDemoDebugger.DebugEnemyUnion; the caller then sets the scene name, IsExit reports true,
 * and the getters expose the final choices.
 */
namespace Rebirth1_Debug {
	using UnityEngine;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Sys;
	using System.Collections;      /* IEnumerator 用の名前空間 */
	using System.Collections.Generic;

	public class cDumpDuelSettings : cDumpSettingsBase {
		/// <summary>
		/// Set once by end(); after that OnGUI draws nothing and IsExit returns true.
		/// </summary>
		bool m_End = false;

		/// <summary>
		/// Copies of the skin styles taken in changeSkin, so that returnSkin can put the shared
		/// GUI.skin back at the end of each OnGUI pass.
		/// </summary>
		GUIStyle m_StyleLabel;
		GUIStyle m_StyleButton;
		GUIStyle m_StyleTextArea;
		GUIStyle m_StyleToggle;

		int m_PlayerCharacterSelect;
		int m_PlayerBikeSelect;
		int m_PlayerWeaponSelect;

		string[] m_PlayerCharacters;
		string[] m_PlayerBikes;
		string[] m_PlayerWeapons;

		/// <summary>
		/// Each scroll offset is a zero or negative pixel shift of its list; the matching Length
		/// field holds the full list height, which is the entry count times 36.
		/// </summary>
		float m_PlayerCharacterScroll = 0;
		float m_PlayerCharacterScrollLength;
		float m_PlayerBikeScroll = 0;
		float m_PlayerBikeScrollLength;
		float m_PlayerWeaponScroll = 0;
		float m_PlayerWeaponScrollLength;

		int m_EnemySelect;
		string[] m_EnemyUnions;
		float m_EnemyScroll = 0;
		float m_EnemyScrollLength;

		/// <summary>
		/// Screen rectangles of the four lists; they serve both as GUILayout areas and as hit boxes
		/// for wheel scrolling.
		/// </summary>
		Rect m_PlayerCharacterArea = new Rect(0, 96, 256, 200);
		Rect m_PlayerBikeArea = new Rect(284, 96, 256, 200);
		Rect m_PlayerWeaponArea = new Rect(568, 96, 256, 200);
		Rect m_EnemyArea = new Rect(00, 400, 800, 200);

		/// <summary>
		/// Scene name reported by getNextScene; it stays "00entry" unless the start button is
		/// pressed.
		/// </summary>
		string m_NextScene = "00entry";
	
		public cDumpDuelSettings() {
			float buttonsize = 36;

			// A saved index at or above Max falls back to 0, and other values are kept as read.
			// The enemy index is written back at once, so the key exists even on first run.
			m_EnemySelect = PlayerPrefs.GetInt("DuelEnemyUnion", 0);
			if(m_EnemySelect >= (int)eDuelEnemyUnion.Max) {
				m_EnemySelect = 0;
			}
			PlayerPrefs.SetInt("DuelEnemyUnion", m_EnemySelect);
			// Each label is the enum name, a colon and the DB name. The array index equals the
			// enum value, so a selection grid index casts straight back to the enum.
			m_EnemyUnions = new string[(int)eDuelEnemyUnion.Max];
			for( int i = 0; i < m_EnemyUnions.Length; i++ ) {
				eDuelEnemyUnion eunion = (eDuelEnemyUnion)i;
				m_EnemyUnions[i] = eunion.ToString() + ":" + cDuelEnemyUnionDB.getName(eunion);
			}
			// This height is used for clamping and for the scrollbars; for example, 12 entries
			// give 12 * 36 = 432 pixels.
			m_EnemyScrollLength = m_EnemyUnions.Length * buttonsize;

			// The player lists default to index 1 when no key is stored, and the enemy list
			// defaults to 0. These three player keys are written only in end().
			m_PlayerCharacterSelect = PlayerPrefs.GetInt("DuelPlayerCharacter", 1);
			if(m_PlayerCharacterSelect >= (int)eDuelPlayer.Max) {
				m_PlayerCharacterSelect = 0;
			}
			m_PlayerCharacters = new string[(int)eDuelPlayer.Max];
			for(int i = 0; i < m_PlayerCharacters.Length; i++ ) {
				eDuelPlayer eplayer = (eDuelPlayer)i;
				m_PlayerCharacters[i] = eplayer.ToString() + ":" + cDuelPlayerDB.getName(eplayer);
			}
			m_PlayerCharacterScrollLength = m_PlayerCharacters.Length * buttonsize;

			m_PlayerBikeSelect = PlayerPrefs.GetInt("DuelPlayerBike", 1);
			if( m_PlayerBikeSelect >= (int)eDuelBike.Max ) {
				m_PlayerBikeSelect = 0;
			}
			m_PlayerBikes = new string[(int)eDuelBike.Max];
			for(int i = 0; i < m_PlayerBikes.Length; i++) {
				eDuelBike ebike = (eDuelBike)i;
				m_PlayerBikes[i] = ebike.ToString() + ":" + cDuelBikeDB.getName(ebike);
			}
			m_PlayerBikeScrollLength = m_PlayerBikes.Length * buttonsize;

			m_PlayerWeaponSelect = PlayerPrefs.GetInt("DuelPlayerWeapon", 1);
			if(m_PlayerWeaponSelect >= (int)eDuelWeapon.Max) {
				m_PlayerWeaponSelect = 0;
			}
			m_PlayerWeapons = new string[(int)eDuelWeapon.Max];
			for(int i = 0; i < m_PlayerWeapons.Length; i++) {
				eDuelWeapon ewep = (eDuelWeapon)i;
				m_PlayerWeapons[i] = ewep.ToString() + ":" + cDuelWeaponDB.getName(ewep);
			}
			m_PlayerWeaponScrollLength = m_PlayerWeapons.Length * buttonsize;

		}


		public override bool IsExit() {
			return m_End;
		}

		/// <summary>
		/// Copies the current styles before enlarging the fonts, because the edits go to the global
		/// GUI.skin and would otherwise stay in place for any GUI drawn afterwards.
		/// </summary>
		private void changeSkin() {
			m_StyleLabel = new GUIStyle(GUI.skin.label);
			m_StyleButton = new GUIStyle(GUI.skin.button);
			m_StyleTextArea = new GUIStyle(GUI.skin.textArea);
			m_StyleToggle = new GUIStyle(GUI.skin.toggle);
			GUI.skin.button.fontSize = 20;
			GUI.skin.label.fontSize = 20;
			GUI.skin.textArea.fontSize = 32;
			GUI.skin.toggle.fontSize = 18;
			GUI.skin.toggle.fixedWidth = 800;
			GUI.skin.toggle.fixedHeight = 32;
		}
		/// <summary>
		/// Swaps the copies from changeSkin back into GUI.skin. It must follow changeSkin in the
		/// same pass, which is why both exit paths reach it through end().
		/// </summary>
		private void returnSkin() {
			GUI.skin.button = m_StyleButton;
			GUI.skin.label = m_StyleLabel;
			GUI.skin.textArea = m_StyleTextArea;
			GUI.skin.toggle = m_StyleToggle;
		}


		/// <summary>
		/// Picks are saved here rather than while the lists change, so leaving through either
		/// button keeps the choices for the next time the screen is built.
		/// </summary>
		private void end() {
			m_End = true;
			returnSkin();

			mbDuelDemoDebugger.DebugEnemyUnion.setEnemyUnion((eDuelEnemyUnion)m_EnemySelect);

			PlayerPrefs.SetInt("DuelPlayerCharacter", m_PlayerCharacterSelect);
			PlayerPrefs.SetInt("DuelPlayerBike", m_PlayerBikeSelect);
			PlayerPrefs.SetInt("DuelPlayerWeapon", m_PlayerWeaponSelect);
			PlayerPrefs.SetInt("DuelEnemyUnion", m_EnemySelect);
		}

		public override void OnGUI() {
			// Once ended, the screen no longer runs the changeSkin/returnSkin pair.
			if(m_End) {
				return;
			}
			changeSkin();
			cLayout.GUILayout(eLayout.RIGHT);
			if(GUI.Button(new Rect(597, 0, 256, 64), "DuelTest開始")) {
				end();
				m_NextScene = "Duel";
				// Returning here skips the rest of the drawing; end() has already restored the
				// skin.
				return;
			}
			if(GUI.Button(new Rect(597, 600, 256, 40), "戻る")) {
				end();
				m_NextScene = "00entry";
				return;
			}
			#region スクロール操作
			// Wheel scrolling is applied only in the editor. The mouse position is converted with
			// the CENTER layout and tested against each area in turn, so only the first area
			// containing the pointer scrolls.
			if(Application.isEditor) {
				Vector3 pos3 = cLayout.ConvertMousePosition(eLayout.CENTER, Input.mousePosition);
				Vector2 pos = new Vector2(pos3.x, pos3.y);
				if(m_EnemyArea.Contains(pos)) {
					/*ホイールでスクロール*/
					float wheel = Input.GetAxis("Mouse ScrollWheel");
					// Each wheel unit moves the list 32 pixels. The result is clamped between 0
					// and -(height - 64), so a 432-pixel list stops at -368.
					m_EnemyScroll += 32.0f * wheel;
					/*スクロールクランプ*/
					if(m_EnemyScroll > 0) {
						m_EnemyScroll = 0;
					}
					if(m_EnemyScroll < -(m_EnemyScrollLength - (64 * 1))) {
						m_EnemyScroll = -(m_EnemyScrollLength - (64 * 1));
					}
				}
				else if(m_PlayerCharacterArea.Contains(pos)) {
					/*ホイールでスクロール*/
					float wheel = Input.GetAxis("Mouse ScrollWheel");
					m_PlayerCharacterScroll += 32.0f * wheel;
					/*スクロールクランプ*/
					if(m_PlayerCharacterScroll > 0) {
						m_PlayerCharacterScroll = 0;
					}
					if(m_PlayerCharacterScroll < -(m_PlayerCharacterScrollLength - (64 * 1))) {
						m_PlayerCharacterScroll = -(m_PlayerCharacterScrollLength - (64 * 1));
					}
				}
				else if(m_PlayerBikeArea.Contains(pos)) {
					/*ホイールでスクロール*/
					float wheel = Input.GetAxis("Mouse ScrollWheel");
					m_PlayerBikeScroll += 32.0f * wheel;
					/*スクロールクランプ*/
					if(m_PlayerBikeScroll > 0) {
						m_PlayerBikeScroll = 0;
					}
					if(m_PlayerBikeScroll < -(m_PlayerBikeScrollLength - (64 * 1))) {
						m_PlayerBikeScroll = -(m_PlayerBikeScrollLength - (64 * 1));
					}
				}
				else if(m_PlayerWeaponArea.Contains(pos)) {
					/*ホイールでスクロール*/
					float wheel = Input.GetAxis("Mouse ScrollWheel");
					m_PlayerWeaponScroll += 32.0f * wheel;
					/*スクロールクランプ*/
					if(m_PlayerWeaponScroll > 0) {
						m_PlayerWeaponScroll = 0;
					}
					if(m_PlayerWeaponScroll < -(m_PlayerWeaponScrollLength - (64 * 1))) {
						m_PlayerWeaponScroll = -(m_PlayerWeaponScrollLength - (64 * 1));
					}
				}
			}
			// The scrollbar shares its offset with the wheel code. Its top value of 0 and bottom
			// value of -(height - 64) match the clamp above, and dragging writes straight back
			// into m_EnemyScroll.
			m_EnemyScroll = GUI.VerticalScrollbar(new Rect(m_EnemyArea.xMax + 13, m_EnemyArea.y, 32, m_EnemyArea.height), m_EnemyScroll, 64, 0, -(m_EnemyScrollLength - (64 * 1)));
			#endregion
			cLayout.GUILayout(eLayout.CENTER);
			#region スクロール操作
			// The player bars have a 16-pixel thumb and run from -32 to -(height - 64). Each one
			// is drawn 8 pixels to the right of its area.
			m_PlayerCharacterScroll = GUI.VerticalScrollbar(new Rect(m_PlayerCharacterArea.xMax + 8, m_PlayerCharacterArea.y, 16, m_PlayerCharacterArea.height), m_PlayerCharacterScroll, 16, -32, -(m_PlayerCharacterScrollLength - (64 * 1)));
			m_PlayerBikeScroll = GUI.VerticalScrollbar(new Rect(m_PlayerBikeArea.xMax + 8, m_PlayerBikeArea.y, 16, m_PlayerBikeArea.height), m_PlayerBikeScroll, 16, -32, -(m_PlayerBikeScrollLength - (64 * 1)));
			m_PlayerWeaponScroll = GUI.VerticalScrollbar(new Rect(m_PlayerWeaponArea.xMax + 8, m_PlayerWeaponArea.y, 16, m_PlayerWeaponArea.height), m_PlayerWeaponScroll, 16, -32, -(m_PlayerWeaponScrollLength - (64 * 1)));
			#endregion
			// The summary label reads the DB names of the current indices, so it updates in the
			// same pass in which a list selection changes.
			GUI.Label(new Rect(32, 32, 565, 80), "プレイヤー選択:\n [" + cDuelPlayerDB.getName((eDuelPlayer)m_PlayerCharacterSelect) + "|" + cDuelBikeDB.getName((eDuelBike)m_PlayerBikeSelect) + "|" + cDuelWeaponDB.getName((eDuelWeapon)m_PlayerWeaponSelect) + "]");
			GUILayout.BeginArea(m_PlayerCharacterArea);
			// The grid starts 64 pixels below the area top, plus the scroll offset, so a negative
			// offset slides entries up under the area's clipping. Its height is the list height
			// plus 64.
			m_PlayerCharacterSelect = GUI.SelectionGrid(new Rect(0, m_PlayerCharacterScroll + 64, m_PlayerCharacterArea.width, m_PlayerCharacterScrollLength + (64 * 1)), m_PlayerCharacterSelect, m_PlayerCharacters, 1, GUI.skin.toggle);
			GUILayout.EndArea();
			GUILayout.BeginArea(m_PlayerBikeArea);
			m_PlayerBikeSelect = GUI.SelectionGrid(new Rect(0, m_PlayerBikeScroll + 64, m_PlayerBikeArea.width, m_PlayerBikeScrollLength + (64 * 1)), m_PlayerBikeSelect, m_PlayerBikes, 1, GUI.skin.toggle);
			GUILayout.EndArea();
			GUILayout.BeginArea(m_PlayerWeaponArea);
			m_PlayerWeaponSelect = GUI.SelectionGrid(new Rect(0, m_PlayerWeaponScroll + 64, m_PlayerWeaponArea.width, m_PlayerWeaponScrollLength + (64 * 1)), m_PlayerWeaponSelect, m_PlayerWeapons, 1, GUI.skin.toggle);
			GUILayout.EndArea();
			GUI.Label(new Rect(32, 336, 821, 64), "デュエルボス選択: [" + cDuelEnemyUnionDB.getName((eDuelEnemyUnion)m_EnemySelect) + "]");
			GUILayout.BeginArea(m_EnemyArea);
			// The enemy grid uses the same 64-pixel start, but its height adds 8 pixels to the
			// list height.
			m_EnemySelect = GUI.SelectionGrid(new Rect(0, m_EnemyScroll + 64, m_EnemyArea.width, m_EnemyScrollLength + (8 * 1)), m_EnemySelect, m_EnemyUnions, 1, GUI.skin.toggle);
			GUILayout.EndArea();
			// Restores the skin on the normal path so the enlarged fonts do not carry over into
			// other GUI code.
			returnSkin();
		}

		/// <summary>
		/// These getters cast the stored indices back to their enums. They reflect the live
		/// selections even before end() runs.
		/// </summary>
		public eDuelPlayer getPlayerCharacter() {
			return (eDuelPlayer)m_PlayerCharacterSelect;
		}
		public eDuelBike getPlayerBike() {
			return (eDuelBike)m_PlayerBikeSelect;
		}
		public eDuelWeapon getPlayerWeapon() {
			return (eDuelWeapon)m_PlayerWeaponSelect;
		}
		public eDuelEnemyUnion getEnemy() {
			return (eDuelEnemyUnion)m_EnemySelect;
		}

		/// <summary>
		/// Returns "Duel" after the start button is pressed, and "00entry" otherwise.
		/// </summary>
		public string getNextScene() {
			return m_NextScene;
		}
	}
}
