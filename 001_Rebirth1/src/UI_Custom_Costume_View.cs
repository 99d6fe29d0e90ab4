/*
 * Customize-menu costume screen that only fades in on entry.
 */
using UnityEngine;

public class UI_Custom_Costume_View : MenuContents
{
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel name;
	
	public override void onEnter( CompleteEventHandler handler )
	{
		base.onEnter( handler );
		
		startFadeIn();
	}
}
