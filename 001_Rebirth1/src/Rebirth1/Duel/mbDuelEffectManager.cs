/*
 * Manages the duel's effect objects. At Awake it clones each prefab in additions under its own
 * transform. The play, stop and reload methods then walk its direct children and drive the
 * cDemoAnimNotClone component on each, chosen by label. Only direct children are searched, so
 * components nested deeper are not reached.
 */
using UnityEngine;

namespace Rebirth1.Duel {
	public class mbDuelEffectManager : MonoBehaviour {

		/// エフェクト表示の強制リロードをスキップする
		public bool SkipReload { get; set; }

		public GameObject[] additions;

		private void Awake() {
			if (additions != null) {
				for (int i = 0; i < additions.Length; i++) {
					if (additions[i] == null) {
						continue;
					}
					// Parenting the clone under this transform is what lets the child loops below
					// find it.
					GameObject addition = Instantiate(additions[i]) as GameObject;
					addition.transform.parent = transform;
				}
			}
		}

		private void Start() {
		}

		public void playEffectAnimation(eDemoLabel label) {
			// Escort labels are mapped to their mission labels and all others pass through; the
			// enum's name is the string compared with m_Label.
			switch (label) {
			// ミッションに渡すラベルを書き換える
			case eDemoLabel.mission_escort_start:	
				label = eDemoLabel.mission_start_player;
				break;
			case eDemoLabel.mission_escort_clear:
				label = eDemoLabel.mission_clear;
				break;
			case eDemoLabel.mission_escort_clear_loop:
				label = eDemoLabel.mission_clear_loop;
				break;
			}
			
			playEffectAnimationExtension(label.ToString());
		}

		public void playEffectAnimationExtension(string label) {
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tr = gameObject.transform.GetChild(i);
				if (tr == null) {
					continue;	
				}
				Effect.cDemoAnimNotClone anm = tr.GetComponent<Effect.cDemoAnimNotClone>();
				if (anm == null) {
					continue;	
				}

				if (anm.m_Label != label) {
					continue;	
				}

				anm.playAnimation();
			}
		}

		public void stopEffectAnimation(string label) {
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tr = gameObject.transform.GetChild(i);
				if (tr == null) {
					continue;	
				}
				Effect.cDemoAnimNotClone anm = tr.GetComponent<Effect.cDemoAnimNotClone>();
				if (anm == null) {
					continue;	
				}
				// An empty label matches every child, so stopEffectAnimation(string.Empty) stops
				// all labelled animations.
				if (label == string.Empty || anm.m_Label == label) {
					anm.stopAnimation();
				}
			}
		}

		public void stopEffect(string label) {
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tr = gameObject.transform.GetChild(i);
				if (tr == null) {
					continue;	
				}
				Effect.cDemoAnimNotClone anm = tr.GetComponent<Effect.cDemoAnimNotClone>();
				if (anm == null) {
					continue;	
				}
				// As above, an empty label stops the effect on every child.
				if (label == string.Empty || anm.m_Label == label) {
					anm.stopEffect();
				}
			}
		}

		public void reload() {
			// SkipReload is one-shot: it skips exactly one reload and clears itself, so the next
			// call resets again.
			if (SkipReload == true) {
				SkipReload = false;
				return;
			}
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tr = gameObject.transform.GetChild(i);
				if (tr == null) {
					continue;	
				}
				Effect.cDemoAnimNotClone anm = tr.GetComponent<Effect.cDemoAnimNotClone>();
				if (anm == null) {
					continue;	
				}
				anm.reset();
			}
		}
		
		public void destroy() {
			// Destroying this GameObject also destroys the cloned children parented under it.
			Destroy(gameObject);
		}
	}
}
