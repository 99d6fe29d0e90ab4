/*
 * On Awake, sets the back light sprite's color to white; nothing else runs.
 */
using UnityEngine;

public class UI_AntiEnemyIcon : MyMonoBehaviour {

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private UISprite backLight;

	private Color backLightEffectColor = Color.white;

	private void Awake() {
		backLight.color = backLightEffectColor;
	}
}
