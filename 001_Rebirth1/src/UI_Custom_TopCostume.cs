/*
 * Costume-customization screen that only fades in on entry; its favorite and sort handlers just
 * log the click and do nothing else.
 */
using UnityEngine;

/// <summary>
/// コスチュームカスタマイズ画面
/// </summary>
public class UI_Custom_TopCostume : MenuContents
{
	#region Inspector
	[SerializeField]
	private UILabel sort;
	[SerializeField]
	private GameObject sortWindow;
	#endregion

	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);
		startFadeIn ();
	}

	public void onClick_Favorite ()
	{
		Logger.info ("Click => Custom_TopCostume_Favorite");
	}

	public void onClick_Sort ()
	{
		Logger.info ("Click => Custom_TopCostume_Sort");
	}
}
