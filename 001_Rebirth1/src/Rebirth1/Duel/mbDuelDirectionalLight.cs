/*
 * Turns every directional light under the duel map by a preset angle offset, and can put the
 * lights back. The first changeDirectionalLight call records each directional light's Euler angles
 * in m_Table before any offset is applied. resetDirectionalLight writes those recorded angles
 * back. Offsets are added to the current angles rather than to the recorded ones, so repeated
 * calls add up until a reset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Duel {
	public class mbDuelDirectionalLight : MonoBehaviour {
		public cDuelDirectionalLightParam[] m_Params;

		//==============================================================================
		private bool m_FirstExec = true;
		/// <summary>
		/// Keyed by Light, so a reset only touches lights that existed at save time; lights added
		/// later keep their offset.
		/// </summary>
		private Dictionary<Light, Vector3> m_Table = new Dictionary<Light, Vector3>();

		//==============================================================================
		private void Start() {
		}

		//==============================================================================
		private void Update() {
		}

		//==============================================================================
		public void changeDirectionalLight(int param_index) {
			if (m_Params == null) {
				return;
			}
			// An out-of-range index is silently ignored; for example index 3 with three params
			// does nothing.
			if (param_index < 0 || param_index >= m_Params.Length) {
				return;
			}
			
			// The snapshot is taken only once; resetDirectionalLight does not set m_FirstExec
			// back, so later calls keep the first snapshot.
			if (m_FirstExec) {
				m_FirstExec = false;
				saveDirectionalLight();
			}

			GameObject base_node = Common.DuelMap;
								
			Light[] light_list = base_node.GetComponentsInChildren<Light>();
			if (light_list == null) {
				return;
			}
			if (light_list.Length <= 0) {
				return;
			}

			foreach(Light light in light_list) {
				if (light == null) {
					continue;
				}
				if (light.type != LightType.Directional) {
					continue;
				}

				Vector3 ang = light.gameObject.transform.eulerAngles;

				// For example, current angles (50,30,0) plus Angles (0,90,0) gives (50,120,0).
				ang += m_Params[param_index].Angles;

				light.gameObject.transform.eulerAngles = ang;
			}
		}

		//==============================================================================
		/// 方向光源を元の図付角に
		public void resetDirectionalLight() {
			List<Light> lgl = new List<Light>(m_Table.Keys);
			if (lgl == null) {
				return;
			}
			if (lgl.Count <= 0) {
				return;
			}

			foreach(Light lg in lgl) {
				// Unity's == treats destroyed lights as null, so lights removed since the save are
				// skipped.
				if (lg == null) {
					continue;	
				}
				Vector3 ang = m_Table[lg];

				lg.gameObject.transform.eulerAngles = ang;
			}
		}
		
		//==============================================================================
		/// 方向光源の図付角を覚える
		public void saveDirectionalLight() {
			GameObject base_node = Common.DuelMap;
			
			Light[] light_list = base_node.GetComponentsInChildren<Light>();
			if (light_list == null) {
				return;
			}
			if (light_list.Length <= 0) {
				return;
			}
			
			foreach (Light light in light_list) {
				if (light == null) {
					continue;
				}
				if (light.type != LightType.Directional) {
					continue;
				}

				// The indexer overwrites, so a second save keeps the latest angles for each light.
				m_Table[light] = light.gameObject.transform.eulerAngles;
			}
		}
		//==============================================================================
	}
	
	/// <summary>
	/// 平行光源設定用データ構造体
	/// </summary>
	[System.Serializable]
	public class cDuelDirectionalLightParam {
		public Vector3	Angles;
	}
}
