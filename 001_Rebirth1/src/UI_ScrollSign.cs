/*
 * Shows a scroll hint sprite when a list opens scrolled to the top with content taller than the
 * view, and hides it for good once the list is scrolled or the content fits. Awake creates the
 * sprite, and startDisp, which also runs on disable, lets the next Update decide again.
 */
using UnityEngine;

public class UI_ScrollSign : MyMonoBehaviour {

	[SerializeField] GameObject target;
	[SerializeField] UIScrollBar verticalScrollBar;

	protected bool isCanStart;

	private static GameObject create (GameObject parent)
	{
		GameObject target = PrefabFactory.create("Prefabs/UI/UI_ScrollSign", "sprite_ScrollSign", parent, true);
		UI_ScrollSign comp = parent.GetComponent<UI_ScrollSign>();
		comp.target = target;
		target.transform.localPosition = new Vector3(0, 0, 0);		
		return target;
	}

	private void Awake () {
		create(this.gameObject);
	}

	void Update () {
		float scrollPosition = (this.verticalScrollBar != null ? this.verticalScrollBar.value : 0);
		float barSize = (this.verticalScrollBar != null ? this.verticalScrollBar.barSize : 0);

		if ( target.activeSelf && ! isSignDisp() ) {
			Logger.info ( "====カーソル表示終了====" );
			target.SetActive( false );
		} else if ( ! isCanStart ) {
			target.SetActive( isSignDisp() );
			isCanStart = true;
		}
	}
	
	void OnDisable()
	{
		this.startDisp();
	}
	
	public void startDisp ()
	{
		isCanStart = false;
	}

	/// <summary>
	/// Example: with barSize 0.4 the sign shows only while value is under 0.04, and with barSize
	/// 0.99 or more it never shows.
	/// </summary>
	private bool isSignDisp() {
		float scrollPosition = (this.verticalScrollBar != null ? this.verticalScrollBar.value : 0);
		float barSize = (this.verticalScrollBar != null ? this.verticalScrollBar.barSize : 0);
		return ( scrollPosition < barSize / 10 && barSize < 0.99f );
	}
}
