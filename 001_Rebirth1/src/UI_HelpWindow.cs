/*
 * Shows the help text keyed Help_Info_ plus a two-digit index, so 7 gives Help_Info_07.
 */
using UnityEngine;

public class UI_HelpWindow : MyMonoBehaviour {
	
	[SerializeField]
	private GameObject label;
	
	public void setHelpWindowInfo( int index ) {
		this.label.GetComponent<UILabel>().text = Localization.Localize( "Help_Info_" + string.Format("{0:D2}", index ));
	}
}
