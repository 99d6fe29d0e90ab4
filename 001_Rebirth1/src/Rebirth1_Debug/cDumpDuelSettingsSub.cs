/*
 * Adds a side menu for the duel test with three phases, chosen from a toggle grid: a map list with
 * a middle-background switch, a support-union list, and a read-only list of asset bundle names.
 * Map, middle-background and support choices are written to PlayerPrefs on every frame their phase
 * is drawn, and the constructor reads them back. The asset bundle list is built in changePhase
 * from the picks of a linked cDumpDuelSettings, so linkCharacterSetting must be called before the
 * AssetBundler phase is chosen.
 */
namespace Rebirth1_Debug {
	using UnityEngine;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Map;
	using Rebirth1.Sys;
	using System.Collections;      /* IEnumerator 用の名前空間 */
	using System.Collections.Generic;

	/// <summary>
	/// cDumpDuelSettingsのサブ的な何か。
	/// </summary>
	public class cDumpDuelSettingsSub {
		cDumpDuelSettings m_CharacterSetting;

		string[] m_AssetBundleList;
		float m_AssetScroll = 0;

		int m_EnableMiddleBg;

		eMap m_MapID;
		float m_MapScroll = 0;
		int m_MapSelect;
		string[] m_MapList;

		cDuelPrefabUnion m_SupportUnion;
		string[] m_SupportList;
		eDuelPlayerUnion[] m_SupportSrcList;
		float m_SupportScroll;
		int m_SupportSelect;

		/// <summary>
		/// Labels for the phase grid are the enum names in order, so a grid index equals its ePhase
		/// value.
		/// </summary>
		string[] m_PhaseList;
		public enum ePhase {
			Map, Support, AssetBundler,
			Max,
		}
		/// <summary>
		/// Starts at Map, the enum default, so m_AssetBundleList stays null until changePhase
		/// enters AssetBundler.
		/// </summary>
		ePhase m_Phase;

		public bool Activation = false;

		public cDumpDuelSettingsSub() {
			m_PhaseList = new string[(int)ePhase.Max];
			for(int i = 0; i < m_PhaseList.Length; i++ ) {
				m_PhaseList[i] = ((ePhase)i).ToString();
			}


			#region マップID
			m_MapID = (eMap)PlayerPrefs.GetInt("DuelTestMap", 3);
			// Holds 25 entries for enum values 0 through 24, each labelled with the enum name and
			// the DB name.
			m_MapList = new string[24 + 1];
			for(int i = 0; i < m_MapList.Length; i++) {
				eMap map = (eMap)i;
				m_MapList[i] = map.ToString() + " : " + cMapDB.getName(map);
			}
			m_MapSelect = (int)m_MapID;
			m_EnableMiddleBg = PlayerPrefs.GetInt("DuelTestMiddleBg", 1);
			#endregion
			#region サポート
			// A stored None gives a null m_SupportUnion. If the saved union is not in
			// m_SupportSrcList, m_SupportSelect stays 0 while m_SupportUnion keeps the saved union
			// until the Support phase is drawn.
			eDuelPlayerUnion support_union = (eDuelPlayerUnion)PlayerPrefs.GetInt("DuelTestSupport", (int)eDuelPlayerUnion.None);
			if(support_union == eDuelPlayerUnion.None) {
				m_SupportUnion = null;
			} else {
				m_SupportUnion = new cDuelPrefabUnion(support_union);
			}
			m_SupportSrcList = new eDuelPlayerUnion[] {
				eDuelPlayerUnion.None,
				eDuelPlayerUnion.up002001000000000000,
				eDuelPlayerUnion.up003001000000000000,
				eDuelPlayerUnion.up004001000000000000,
				eDuelPlayerUnion.up005001000000000000,
				eDuelPlayerUnion.up006001000000000000,
			};
			m_SupportList = new string[m_SupportSrcList.Length];
			for(int i = 0; i < m_SupportList.Length; i++) {
				m_SupportList[i] = cDuelPlayerUnionDB.getName(m_SupportSrcList[i]);
				if(support_union == m_SupportSrcList[i]) {
					m_SupportSelect = i;
				}
			}
			#endregion
		}

		/// <summary>
		/// changePhase runs before the switch, so entering AssetBundler fills the list before it is
		/// first drawn.
		/// </summary>
		public void onGUI() {
			cLayout.GUILayoutLeft();
			GUI.Label(new Rect(16, 48, 256, 32), "＜サブメニュー＞");
			#region フェーズ変更
			GUILayout.BeginArea(new Rect(8, 80, 248, 16*40));
			ePhase selected_phase = (ePhase)GUI.SelectionGrid(new Rect(0, 0, 16*40, m_PhaseList.Length * 32), (int)m_Phase, m_PhaseList, 1, GUI.skin.toggle);
			GUILayout.EndArea();
			changePhase(selected_phase);
			#endregion

			switch(m_Phase) {
			case ePhase.AssetBundler:
				cLayout.GUILayoutLeft();
				int buttonsize = 32;
				int NUM = 18;
				if(m_AssetBundleList.Length > NUM) {
					// The bar appears only when there are more than 18 names. Its bottom value
					// covers the rows beyond 18 plus one, so 25 names give 32 * 8 = 256 pixels.
					m_AssetScroll = GUI.VerticalScrollbar(new Rect(16 * 16, 48, 32, 16 * 37), m_AssetScroll, 64, 0, buttonsize * (m_AssetBundleList.Length - NUM + 1));
				}
				for(int i = 0; i < m_AssetBundleList.Length; i++) {
					// Each label's y position subtracts the scroll value directly.
					GUI.Label(new Rect(16 * 17.5f, 32 + i * buttonsize - m_AssetScroll, 800, buttonsize), m_AssetBundleList[i]);
				}
				break;

			case ePhase.Map:
				cLayout.GUILayoutLeft();
				int buttonsize2 = 32;
				int NUM2 = 16;
				if(m_MapList.Length > NUM2) {
					m_MapScroll = GUI.VerticalScrollbar(new Rect(16 * 16, 48, 32, 16 * 36), m_MapScroll, 64, 0, buttonsize2 * (m_MapList.Length - NUM2 + 1));
				}
				GUILayout.BeginArea(new Rect(16 * 17.5f, 64, 21.25f*16, 16 * 40));
				m_MapSelect = GUI.SelectionGrid(new Rect(0, -m_MapScroll, 40 * 16, m_MapList.Length * buttonsize2), m_MapSelect, m_MapList, 1, GUI.skin.toggle);
				GUILayout.EndArea();
				// The selection is saved on every frame this phase is drawn, even when it has not
				// changed.
				m_MapID = (eMap)m_MapSelect;
				PlayerPrefs.SetInt("DuelTestMap", m_MapSelect);
				// The toggle is mapped to 1 or 0 so that it can be stored as an int key.
				m_EnableMiddleBg = GUI.Toggle(new Rect(16 * 46.25f, 64, 12.5f*16, 4*16), m_EnableMiddleBg == 1, "中景を表示する") ? 1 : 0;
				PlayerPrefs.SetInt("DuelTestMiddleBg", m_EnableMiddleBg);
				break;

			case ePhase.Support:
				cLayout.GUILayoutLeft();
				int buttonsize3 = 32;
				int NUM3 = 16;
				if(m_SupportList.Length > NUM3) {
					m_SupportScroll = GUI.VerticalScrollbar(new Rect(16 * 16, 48, 32, 16 * 36), m_SupportScroll, 64, 0, buttonsize3 * (m_SupportList.Length - NUM3 + 1));
				}
				GUILayout.BeginArea(new Rect(16 * 17.5f, 64, 40*16, 16 * 40));
				m_SupportSelect = GUI.SelectionGrid(new Rect(0, -m_SupportScroll, 40 * 16, m_SupportList.Length * buttonsize3), m_SupportSelect, m_SupportList, 1, GUI.skin.toggle);
				GUILayout.EndArea();
				// The grid index maps through m_SupportSrcList. For any pick other than None, a
				// new cDuelPrefabUnion is built on every frame.
				eDuelPlayerUnion support = m_SupportSrcList[m_SupportSelect];
				PlayerPrefs.SetInt("DuelTestSupport", (int)support);
				if(support == eDuelPlayerUnion.None) {
					m_SupportUnion = null;
				} else {
					m_SupportUnion = new cDuelPrefabUnion(support);
				}
				break;
			}

		}

		public void changePhase(ePhase new_phase) {
			// Calling with the current phase does nothing, so the list is rebuilt only when
			// AssetBundler is entered.
			if(m_Phase == new_phase) {
				return;
			}
			switch(new_phase) {
			case ePhase.AssetBundler:
				cDuelAssetBundleLoadParam param = new cDuelAssetBundleLoadParam();
				param.PlayerUnion = new cDuelPrefabUnion(m_CharacterSetting.getPlayerCharacter(), m_CharacterSetting.getPlayerBike(), m_CharacterSetting.getPlayerWeapon());
				param.EnemyUnion = new cDuelPrefabUnion(m_CharacterSetting.getEnemy());
				param.SupportUnion = new cDuelPrefabUnion(m_SupportUnion);
				// The player attack is passed as eDuelAttack.Max, while the enemy and support
				// attacks come from their unions.
				param.PlayerAttack = eDuelAttack.Max;
				param.EnemyAttack = param.EnemyUnion.getAttack();
				param.SupportAttack = param.SupportUnion.getAttack();
				string[] items = cAssetBundler.getAssetBundleItems(param);
				m_AssetBundleList = items;
				// The scroll resets so that a new list starts at the top.
				m_AssetScroll = 0;
				break;
			}
			m_Phase = new_phase;
		}

		public void linkCharacterSetting(cDumpDuelSettings obj) {
			m_CharacterSetting = obj;
		}
		public bool getEnableMiddleBg() {
			return (m_EnableMiddleBg == 1);
		}
		public eMap getMap() {
			return m_MapID;
		}
		public cDuelPrefabUnion getSupportUnion() {
			return m_SupportUnion;
		}
	}
}
