/*
 * Draws a link effect between a source and a destination transform from three prefab instances: a
 * root node fixed at the source's position at construction, a tip node and a stretched link mesh.
 * The constructor spawns the pieces and hides them; LinkOn and LinkOff toggle them, and update
 * must run each frame while on to aim, stretch and place the pieces and fade their alpha. A
 * started link grows from zero to full length over LINK_TIME seconds.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	/// <summary>
	/// ボスゲージ(鍵)とプレーヤーを繋ぐリンク。
	/// </summary>
	public class cLimitLink {
		const string PREFAB_DIR = "Assets/Fixdata/Alfa/GUIEffect/Prefab/Eff_LimitBurstBreak_Link";
		const string PREFAB1_NAME = "eff_LimitBurstBreak_Link_01.prefab";
		const string PREFAB2_NAME = "eff_LimitBurstBreak_Link_00.prefab";

		const float LINK_TIME = 1f;

		/// <summary>
		/// Radius in GUI units that is taken off the source-to-destination distance, so the tip
		/// stops short of the destination.
		/// </summary>
		const float TARGET_R = 115f;

		const float FADE_STEP = 0.2f;

		Transform m_src;			// リンク元
		Transform m_dst;			// リンク先
		GameObject m_root;			// ルートノード
		GameObject m_target;		// リンク先ノード
		GameObject m_link;			// リンクノード
		Transform t_root;
		Transform t_target;
		Transform t_link;
		bool m_linkOn;				// リンクON
		float m_linkTime;			// リンク開始からの時間
		float m_LastRate = 1f;
		float m_Rate = 1f;

		/// <summary>
		/// constructor
		/// </summary>
		public cLimitLink( GameObject src, GameObject dst ) {
			m_src = src.transform;
			m_dst = dst.transform;
			
			m_root = genObj(PREFAB1_NAME);
			t_root = m_root.transform;

			mbAnimMaterial.ChangeToAnimMeshColor(m_root);
			
			m_target = genObj(PREFAB1_NAME);
			t_target = m_target.transform;

			mbAnimMaterial.ChangeToAnimMeshColor(m_target);

			m_link = genObj(PREFAB2_NAME);
			t_link = m_link.transform;

			t_root.position = m_src.position;
			t_link.position = m_src.position;

			cLayout.SetScale(t_root);
			cLayout.SetScale(t_target);
			cLayout.SetScale(t_link);

			setVisible(false);

			m_linkOn = false;
		}

		/// <summary>
		/// Only materials with a _Color property are changed; reading Renderer.materials gives the
		/// renderer its own material instances.
		/// </summary>
		void SetMeshAlpha(GameObject obj, float a) {
			if(obj == null) {
				return;
			}

			MeshRenderer[] mr = obj.GetComponentsInChildren<MeshRenderer>();

			foreach(MeshRenderer r in mr) {
				for(int i=0; i<r.materials.Length; i++) {
					Material m = r.materials[i];
					if(m.HasProperty("_Color")) {
						Color c = m.GetColor("_Color");
						c.a = a;
						m.SetColor("_Color", c);
					}
				}
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy() {
			cMisc.DestroyObj(ref m_root);
			cMisc.DestroyObj(ref m_target);
			cMisc.DestroyObj(ref m_link);
		}

		/// <summary>
		/// ON
		/// </summary>
		public void LinkOn(bool start) {
			if(!m_linkOn) {
				m_linkOn = true;
				// A non-start call sets the timer to LINK_TIME, so update skips the grow phase and
				// uses full length at once.
				m_linkTime = (start) ? 0f : 1f;
				setVisible(true);
			}
		}

		/// <summary>
		/// OFF
		/// </summary>
		public void LinkOff() {
			if(m_linkOn) {
				m_linkOn = false;
				setVisible(false);
			}
		}

		/// <summary>
		/// 毎フレーム更新
		/// </summary>
		public void update() {
			if(m_linkOn) {
				Vector3 vec = m_dst.position - m_src.position;

				// 向きを求める
				float r = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
				// Atan2 measures from the x axis, so subtracting 90 degrees turns the link's local
				// up axis toward the destination.
				t_link.eulerAngles = new Vector3(0f, 0f, r-90f);

				// 伸び具合
				float rate = 1f;
				if(m_linkTime < LINK_TIME) {
					m_linkTime += Time.deltaTime;
					rate = Mathf.Clamp01(m_linkTime / LINK_TIME);
				}
				
				float s = cLayout.instance.guiScale;

				float dist = vec.magnitude / s;
				// Example: 515 GUI units at rate 0.5 gives (515 - 115) * 0.5 = 200, and the Y
				// scale is 200 / 320 = 0.625.
				dist = (dist - TARGET_R) * rate;
				
				float linkY = (dist / 320f);
				t_link.localScale = new Vector3(1.0f, linkY, 1.0f);
				cLayout.SetScale(t_link);
				
				// 先端のポジション調整
				t_target.position = t_root.position + t_link.up * dist * s;

				// Ｚに飛んだら消す
				if(Mathf.Abs(m_dst.position.z) >= 9000f) {
					setVisible(false);
				} else {
					setVisible(true);
				}

				// ボス消灯
				GameObject mapRoot = cMakeMap.MapRoot;
				cMakeMap mm = mapRoot.GetComponent<cMakeMap>();
				// Without a cMakeMap component the alpha is left unchanged.
				if(mm != null) {
					if(cBattleParam.instance.enemy.hp <= 0 || !mm.IsBossVisible()) {
						m_Rate = 0f;
					} else {
						m_Rate = (cChasePlayer.ParalyzeCount > 0f) ? 0.3f : 1f;
					}

					// Materials are rewritten only while the shown alpha differs from the target,
					// so a finished fade costs nothing.
					if(m_Rate != m_LastRate) {
						cMakeMap.ApproximateValue(ref m_LastRate, m_Rate, FADE_STEP);
						SetMeshAlpha(m_root,	 m_LastRate);
						SetMeshAlpha(m_target,	 m_LastRate);
						SetMeshAlpha(m_link,	 m_LastRate);	
					}
				}
			}
		}

		void setVisible(bool f) {
			m_root.SetActive(f);
			m_target.SetActive(f);
			m_link.SetActive(f);
		}

		/// <summary>
		/// リンク用プレハブ生成
		/// </summary>
		GameObject genObj(string fname) {
			string path = PREFAB_DIR + "/" + fname;
			GameObject obj = cMisc.CreateObj(path);
			return obj;
		}
		
		/// <summary>
		/// Builds a new array on each call, in the order root, tip, link.
		/// </summary>
		public GameObject[] obj{
			get{
				return new GameObject[] { m_root, m_target, m_link };
			}
		}
	} // class cLimitLink
} // namespace Rebirth1.Chase
