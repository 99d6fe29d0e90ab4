/*
 * Full-screen overlay turned on by show and off by hide, starting hidden.
 */
using UnityEngine;

public class GlobalFilter : UniqueComponent<GlobalFilter> {
	#region serialized members

	[SerializeField]
	private GameObject		filter;

	/// <summary>
	/// フィルターの見た目
	/// </summary>
	[SerializeField]
	private UISprite spriteGlay;
	#endregion


	protected override void initialize() {
		filter.SetActive( false );
	}

	/// 表示フィルター
	public void show( bool enableSprite = true) {
		Logger.info( "<color=blue>GlobalFilter::show</color>" );
		filter.SetActive( true );
		// Alpha 0.8 gives a dark tint; 0.005 leaves the active overlay almost invisible.
		spriteGlay.color = new Color (0f, 0f, 0f, enableSprite ? 0.8f : 0.005f);
	}

	/// 非表示フィルター
	public void hide() {
		Logger.info( "<color=blue>GlobalFilter::hide</color>" );

		if (filter != null) {
			filter.SetActive (false);
		}
	}

	public bool isShowing() {
		return filter.activeSelf;
	}

}
