using UnityEngine;

namespace Rebirth1.Duel {
/// <summary>
/// Sits on the QTE ring and reaction effect prefabs. Left alone the prefab loops its own
/// animation as a preview; setOfficialMode hands its scale and timing over to the QTE code.
/// </summary>
public class mbQteRing : MonoBehaviour {
	public void setOfficialMode() {
		foreach (Animation anim in GetComponentsInChildren<Animation>()) {
			anim.playAutomatically = false;
			anim.wrapMode = WrapMode.Once;
		}
	}
}
}
