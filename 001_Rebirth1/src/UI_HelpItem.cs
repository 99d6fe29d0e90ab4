/*
 * A help entry button whose label comes from its index and whose click sends that index to the
 * target.
 */
using UnityEngine;

public class UI_HelpItem : MyMonoBehaviour {

	[SerializeField]
	private GameObject label = null;
	[SerializeField]
	private GameObject sprite = null;

	private GameObject targets = null;
	private int helpIndex = 0;

	public static GameObject create( GameObject parent, GameObject target, int index ) {
		GameObject instance = PrefabFactory.create( "Prefabs/UI/UI_HelpItem", "Help" + string.Format( "{0:D2}", index ), parent, true );

		var help = instance.GetComponent<UI_HelpItem>();
		help.targets = target;
		help.helpIndex = index;
		help.setHelpInfo( index );

		return instance;
	}

	public void setHelpInfo( int index ) {
		// The key uses a two-digit index: 5 gives Help_Item_05.
		this.label.GetComponent<UILabel>().text = Localization.Localize( "Help_Item_" + string.Format("{0:D2}", index ) );
	}

	/// <summary>
	/// Logs the target, then sends onClick_HelpItem with the stored index.
	/// </summary>
	public void onClick_HelpItem() {
		Logger.info( string.Format("target is {0}", this.targets) );
		this.targets.SendMessage( "onClick_HelpItem", this.helpIndex );
	}
}
