/*
 * Adds debug buttons that fill the player's inventories: weapons for enum values 1 to 255, ten
 * each of ten listed ingredients, materia for values 1 to 124, and 10000 extra gil. Each click
 * runs its loop once, so repeated clicks keep adding.
 */
namespace Rebirth1_Debug {
	using UnityEngine;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Sys;
	using System.Collections;      /* IEnumerator 用の名前空間 */
	using System.Collections.Generic;

	public class cDumpItemSettings : cDumpSettingsBase {
		bool m_End = false;

		GUIStyle m_StyleLabel;
		GUIStyle m_StyleButton;


		public cDumpItemSettings() {

		}


		public override bool IsExit() {
			return m_End;
		}

		/// <summary>
		/// Copies the styles before enlarging fonts on the shared GUI.skin. returnSkin restores
		/// them both on the back path and at the normal end of OnGUI.
		/// </summary>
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
			if(GUI.Button(new Rect(32*0, 0, 256, 64), "戻る")) {
				m_End = true;
				returnSkin();
				return;
			}
			GUI.Label(new Rect(32 * 8, 10, 256, 64), "アイテムです。");
			if(GUI.Button(new Rect(32*1, 100, 256, 128), "武器いろいろ")) {
				// Starts at 1, which skips enum value 0. Every created weapon is added, with -1 as
				// the second initialize argument.
				for(int i = 1; i < 256; i++) {
					cWeapon weapon = new cWeapon();
					weapon.initialize((eWeapon)i, -1);
					cPlayerWealth.Instance.WeaponBox.addWeapon(weapon);
				}
			}
			if(GUI.Button(new Rect(32*1, 250, 256, 128), "素材いろいろ×10")) {
				eIngredient[] materials = new eIngredient[] {
						eIngredient.Bronze,
						eIngredient.Iron,
						eIngredient.Gold,
						eIngredient.MagicStone,
						eIngredient.Steel,
						eIngredient.MindMakoStone01,
						eIngredient.PowerMakoStone01,
						eIngredient.SpeedMakoStone01,
						eIngredient.NeedleOfCactuer,
						eIngredient.TentacleOfBloodTaste,
					};
				for(int i = 0; i < materials.Length; i++) {
					// Creates ten separate cIngredient objects per material, for 100 adds in
					// total.
					for(int r = 0; r < 10; r++) {
						cIngredient ing = new cIngredient();
						ing.initialize(materials[i]);
						cPlayerWealth.Instance.IngredientBox.add(ing);
					}
				}
			}
			if(GUI.Button(new Rect(32 * 1, 400, 256, 128), "全マテリア一個づつ")) {
				for(int i = 1; i < 125; i++) {
					cMateria mat = new cMateria();
					mat.initialize((eMateria)i, -1);
					cPlayerWealth.Instance.MateriaBox.addMateria(mat);
				}
			}
			if(GUI.Button(new Rect(32 * 13.75f, 32, 256, 64), "所持金+10000")) {
				cUserData.instance.gil += 10000;
			}
			returnSkin();
		}
	}
}
