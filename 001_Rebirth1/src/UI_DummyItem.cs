/*
 * Creates a blank placeholder cell and, when its parent has a UIGrid, sizes the placeholder to
 * that grid's cell.
 */
using UnityEngine;

//分解ビューの下半部分に使われている。
public class UI_DummyItem : MyMonoBehaviour {
	
	[SerializeField] private UISprite dummyRect;
	
	public static GameObject create( GameObject target, GameObject parent, string name ) {
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", name, parent );
		UI_DummyItem script = obj.GetComponent<UI_DummyItem>();
		script.setSpriteSize( parent );
		
		return obj;
	}
	
	public void setSpriteSize( GameObject parent ) {
		UIGrid grid = parent.GetComponent<UIGrid> ();
		
		if ( grid != null) {
			// Cell sizes are truncated to whole pixels, so a width of 120.7 becomes 120. Without a
			// UIGrid the prefab's own size stays.
			dummyRect.width = (int)grid.cellWidth;
			dummyRect.height = (int)grid.cellHeight;
		}
	}
}
