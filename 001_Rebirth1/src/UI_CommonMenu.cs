/*
 * Shows or hides the menu title object.
 */
using UnityEngine;

public class UI_CommonMenu : UniqueComponent<UI_CommonMenu>
{
	#region 属性

	[SerializeField]
	private GameObject title;
	#endregion


	public void showMenuTitle()
	{
		title.SetActive(true);
	}

	public void hideMenuTitle()
	{
		title.SetActive(false);
	}
}
