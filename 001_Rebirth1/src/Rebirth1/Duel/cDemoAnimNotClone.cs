using UnityEngine;

namespace Rebirth1.Duel.Effect {
	/// <summary>
	/// Demo effect placed under mbDuelEffectManager: unlike cDemoAnim it spawns no clones and
	/// plays the animations and particles already under its own object when its label is called.
	/// </summary>
	public class cDemoAnimNotClone : MonoBehaviour {

		public string	m_Label = string.Empty;

		public void playAnimation() {
			gameObject.SetActive(true);
			foreach (Animation anim in GetComponentsInChildren<Animation>()) {
				anim.Rewind();
				anim.Play();
			}
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				ps.Play();
			}
		}

		public void stopAnimation() {
			foreach (Animation anim in GetComponentsInChildren<Animation>()) {
				anim.Stop();
			}
		}

		public void stopEffect() {
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				ps.Stop();
			}
		}

		// Back to the state before the first play: stopped, rewound and hidden.
		public void reset() {
			stopAnimation();
			stopEffect();
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				ps.Clear();
			}
			gameObject.SetActive(false);
		}
	}
}
