/*
 * A help category button that shows a localized label and sends its index to a target when
 * clicked.
 */
using UnityEngine;

public class UI_HelpCategory : MyMonoBehaviour {
	
	[SerializeField]
	private GameObject label = null;

	private GameObject targets = null;
	private int HelpCategoryIndex = 0;

	/// <summary>
	/// The object name pads the index to two digits but the label key does not: prefix "Cat" with
	/// index 3 gives HelpCategory03 and the key Cat3.
	/// </summary>
	public static GameObject create( GameObject parent, GameObject target, string prefix, int index ) {
		GameObject instance = PrefabFactory.create( "Prefabs/UI/UI_HelpCategory", "HelpCategory" + string.Format( "{0:D2}", index ), parent, true );

		var help = instance.GetComponent<UI_HelpCategory>();
		help.targets = target;
		help.HelpCategoryIndex = index;
		help.setHelpCategoryInfo( ( prefix + index ));

		return instance;
	}

	public void setHelpCategoryInfo( string key ) {
		this.label.GetComponent<UILabel>().text = Localization.Localize( key );
	}

	public void onClick_HelpCategory() {
		this.targets.SendMessage( "onClick_HelpCategory", this.HelpCategoryIndex );
	}
}
