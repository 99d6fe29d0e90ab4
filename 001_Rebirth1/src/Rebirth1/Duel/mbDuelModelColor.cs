/*
 * Temporarily scales one float shader property on the materials of a model found by name, then
 * restores it. pushMaterialParameter records the current value for each matching material.
 * changeMaterialParameter starts a timed blend, and Update multiplies each recorded value by a
 * factor moving from StartVolume to EndVolume. popMaterialParameter writes the recorded values
 * back and stops the blend. A material matches when its shader name appears in
 * m_TargetShaderNames, and the calls are expected in the order push, change, pop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Duel {

	public class mbDuelModelColor : MonoBehaviour {

		public const string TargetShaderName = "BRASALIO/Rebirth/Char/BikeReflSpecBump";
		public const string ModelShaderName  = "BRASALIO/Rebirth/Char/CharDefault";

		public string[]	m_TargetShaderNames;
		public string	m_TargetValueName = "_Shininess";
		public string	m_TargetModelName = "duel_character_enemy";

		public cDuelModelColorParam[] m_Params;

		//==============================================================================
		private float m_Time;
		/// <summary>
		/// -1 means no blend is running, and Update returns at once.
		/// </summary>
		private int   m_ParamIndex = -1;
		/// <summary>
		/// Non-null only between push and pop; changeMaterialParameter refuses to start without it.
		/// </summary>
		private Dictionary<Material, float> m_ChangedTable;
		private GameObject m_TargetObject;

		//==============================================================================
		private void Start() {
		}

		//==============================================================================
		private void Update() {
			if (m_ParamIndex < 0) {
				return;
			}

			cDuelModelColorParam param = m_Params[m_ParamIndex];
		
			if (!haveTarget()) {
				return;
			}
			GameObject target = m_TargetObject;
			if (target == null) {
				return;
			}

			m_Time += Time.deltaTime;
			// Example: TimeRange 0.5 and m_Time 0.25 gives 0.5; with StartVolume 1 and EndVolume
			// 2, volume is 1.5, so a recorded 10 becomes 15.
			float time = m_Time / param.TimeRange;
			if (time > 1f) {
				time = 1f;
			}
			float volume = time * param.EndVolume + (1 - time) * param.StartVolume;

			Renderer[] list = target.GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in list) {
				if (renderer == null) {
					continue;	
				}
				foreach(Material mat in renderer.materials) {
					if (!checkMaterial(mat)) {
						continue;	
					}
					// The factor is applied to the recorded value, not the current one, so it does
					// not compound from frame to frame.
					mat.SetFloat(m_TargetValueName, m_ChangedTable[mat] * volume);
				}
			}

			// Once the factor reaches 1 the blend stops, and the end value stays in place until
			// pop.
			if (time == 1f) {
				m_ParamIndex = -1;
			}
		}

		//==============================================================================
		public void changeMaterialParameter(int param_index) {
			if (!haveTarget()) {
				return;
			}
			// A new blend is refused while one is still running.
			if (m_ParamIndex >= 0) {
				return;
			}
			if (m_ChangedTable == null) {
				return;
			}
			if (m_Params == null) {
				return;
			}
			if (param_index < 0 || param_index >= m_Params.Length) {
				return;
			}

			m_ParamIndex = param_index;
			m_Time = 0f;
		}

		//==============================================================================
		public void pushMaterialParameter() {
			if (!haveTarget()) {
				return;
			}

			if (m_ChangedTable != null) {
				Logger.error("double pushMaterialParameter");
			}

			// Replaces any earlier table, so values pushed before are lost.
			m_ChangedTable = new Dictionary<Material, float>();			
		
			GameObject target = m_TargetObject;
			if (target == null) {
				return;
			}
			Renderer[] list = target.GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in list) {
				if (renderer == null) {
					continue;
				}
				foreach(Material mat in renderer.materials) {
					if (!checkMaterial(mat)) {
						continue;
					}
					// Keyed by the Material object, so pop restores exactly the materials recorded
					// here.
					m_ChangedTable[mat] = mat.GetFloat(m_TargetValueName);
				}
			}
		}

		//==============================================================================
		/// スレッドセーフではない。
		public void popMaterialParameter() {
			if (!haveTarget()) {
				return;
			}

			if (m_ChangedTable == null) {
				Logger.error("cannot popMaterialParameter");
			}

			GameObject target = m_TargetObject;
			if (target == null) {
				return;
			}
			Renderer[] list = target.GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in list) {
				if (renderer == null) {
					continue;	
				}
				foreach(Material mat in renderer.materials) {
					if (!checkMaterial(mat)) {
						continue;	
					}
					mat.SetFloat(m_TargetValueName, m_ChangedTable[mat]);
				}
			}
			// Clearing both fields ends the blend; another change needs a fresh push first.
			m_ChangedTable = null;
			m_ParamIndex = -1;
		}
		
		//==============================================================================
		private bool haveTarget() {
			if (m_TargetObject == null) {
				// Looked up by name and retried on each call until found; GameObject.Find only
				// returns active objects.
				m_TargetObject = GameObject.Find(m_TargetModelName);
				if (m_TargetObject == null) {
					return false;
				}
			}
			return true;
		}

		//==============================================================================
		private bool checkMaterial(Material mat) {
			if (mat == null) {
				return false;	
			}
			if (m_TargetShaderNames != null) {
				foreach(string shader_name in m_TargetShaderNames) {
					if (shader_name == null) {
						continue;	
					}
					// Only an exact shader name counts; a null list matches nothing.
					if (mat.shader.name == shader_name) {
						return true;	
					}
				}
			}
			return false;	
		}
	}
	
	/// <summary>
	/// 色変更設定用データ構造体
	/// </summary>
	[System.Serializable]
	public class cDuelModelColorParam {
		public float	TimeRange;		// 色変える処理の時間
		public float	StartVolume;	// 色変える開始時の値に掛ける値
		public float	EndVolume;		// 色変える終了時の値に掛ける値
	}
	
}
