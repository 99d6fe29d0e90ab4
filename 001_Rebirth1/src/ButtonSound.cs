/*
 * Plays its clip once on click, only when this object's UIButton is enabled or, lacking one, its
 * UIPopupList is active.
 */
using UnityEngine;

public class ButtonSound : MyMonoBehaviour
{
	public AudioClip clip;

	private bool canPlay()
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null) {
			return button.isEnabled;
		}

		UIPopupList popup = GetComponent<UIPopupList>();
		if (popup != null) {
			return popup.isActiveAndEnabled;
		}

		return false;
	}

	void OnClick()
	{
		if (canPlay()) {
			Rebirth1.Sys.cSe.PlayOneShot(this.clip);
		}
	}
}
