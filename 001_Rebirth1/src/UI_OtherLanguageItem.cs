/*
 * A language row with a label whose click only logs.
 */
using UnityEngine;


public class UI_OtherLanguageItem : MyMonoBehaviour {
	
	[SerializeField]
	private UILabel language;



	public void onClick() {
		Logger.info ("Click => LanguageItem");
	}
}
