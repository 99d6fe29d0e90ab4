using UnityEngine;

namespace UnityLibs
{
	/// <summary>
	/// NGUIUtils
	/// </summary>
	public class NGUIUtils
	{
		/// <summary>
		/// ボタンイベントの設定
		/// </summary>
		public static void setButtonEvent(GameObject parent, MonoBehaviour target, string methodName)
		{
			// Assumes parent has a UIButton; the method is called by name on target when clicked.
			EventDelegate ed = new EventDelegate();
			ed.target = target;
			ed.methodName = methodName;
			parent.GetComponent<UIButton>().onClick.Add(ed);
		}

		/// <summary>
		/// テキストをセットします。
		/// </summary>
		public static UILabel setText(GameObject parent, string text)
		{
			// parent must hold a UILabel or the assignment throws.
			UILabel label = parent.GetComponent<UILabel>();
			label.text = text;

			return label;
		}

		public static UILabel setText(Transform parent, string text)
		{
			UILabel label = parent.GetComponent<UILabel>();
			label.text = text;

			return label;
		}

		/// <summary>
		/// テキストをセットします。
		/// </summary>
		public static UILabel setText(GameObject parent, string gameObjectName, string text)
		{
			// Find searches direct children by name (or a slash path); a missing child makes the
			// lookup throw.
			return setText(parent.transform.Find(gameObjectName), text);
		}

		/// <summary>
		/// スプライトを取得します。
		/// </summary>
		public static UISprite findSprite(GameObject parent, string gameObjectName)
		{
			return parent.transform.Find(gameObjectName).GetComponent<UISprite>();
		}

		/// <summary>
		/// スプライトをセットします。
		/// </summary>
		public static UISprite setSprite(UISprite sprite, string spriteName) {
			Logger.info("[NGUIUtils] Name; " + spriteName);
			sprite.spriteName = spriteName;

			return sprite;
		}

		/// <summary>
		/// スプライトをセットします。
		/// </summary>
		public static UISprite setSprite(GameObject parent, string gameObjectName, string spriteName) {
			return setSprite(findSprite(parent, gameObjectName), spriteName);
		}

		/// <summary>
		/// スプライトをセットします。
		/// </summary>
		public static UISprite setSprite(GameObject parent, string spriteName) {
			return setSprite(parent.GetComponent<UISprite>(), spriteName);
		}

		/// <summary>
		/// スプライト設定
		/// </summary>
		public static void setSprite(UISprite sprite, UIAtlas atlas, string spriteName) {
			// The atlas is set before the sprite name so the name is resolved against the new
			// atlas.
			setAtlas(sprite, atlas);
			setSprite(sprite, spriteName);
		}

		/// <summary>
		/// スプライト設定
		/// </summary>
		public static void setSprite(UISprite sprite, GameObject parent, string spriteName) {
			setSprite(sprite, parent.GetComponent<UIAtlas>(), spriteName);
		}

		/// <summary>
		/// スプライト設定
		/// </summary>
		public static void setSprite(UISprite sprite, string path, string spriteName) {
			setSprite(sprite, makeAtlas(path), spriteName);
		}

		/// <summary>
		/// スプライト設定
		/// </summary>
		public static void setSprite(GameObject parent, string gameObjectName, UIAtlas atlas, string spriteName) {
			setSprite(findSprite(parent, gameObjectName), atlas, spriteName);
		}

		/// <summary>
		/// アトラス設定
		/// </summary>
		public static void setAtlas(UISprite sprite, UIAtlas atlas) {
			sprite.atlas = atlas;
		}

		/// <summary>
		/// アトラス設定
		/// </summary>
		public static void setAtlas(GameObject parent, string gameObjectName, UIAtlas atlas) {
			setAtlas(findSprite(parent, gameObjectName), atlas);
		}
		
		/// <summary>
		/// 画像をスケール変更
		/// </summary>
		public static void setLocalScale(UISprite sprite, Vector3 scale) {
			// Multiplies the current scale componentwise, so calling twice applies the factor
			// twice.
			sprite.transform.localScale = Vector3.Scale(sprite.transform.localScale, scale);
		}

		/// <summary>
		/// 整列
		/// </summary>
		public static void reposition(UIGrid parent) {
			parent.Reposition();
		}
		
		/// <summary>
		/// 整列
		/// </summary>
		public static void reposition(GameObject parent) {
			reposition(parent.GetComponent<UIGrid>());
		}
		
		/// <summary>
		/// スクロールの位置を最初に戻す
		/// </summary>
		public static void resetScroll(UIScrollView parent) {
			// Zero drag amounts move the view to its top-left start.
			parent.SetDragAmount(0f, 0f, false);
		}
		
		/// <summary>
		/// スクロールの位置を最初に戻す
		/// </summary>
		public static void resetScroll(GameObject parent) {
			resetScroll(parent.GetComponent<UIScrollView>());
		}

		/// <summary>
		/// スクロールの位置を最初に戻す
		/// </summary>
		public static void resetScroll(GameObject scrollView, GameObject grid) {
			var uigrid = grid.GetComponent<UIGrid>();
			// The scroll reset runs from onReposition so it sees the grid's new layout; resetting
			// before reposition would use stale bounds.
			uigrid.onReposition = delegate {
				var uiscrollView = scrollView.GetComponent<UIScrollView>();
				resetScroll(uiscrollView);
				uiscrollView.UpdateScrollbars(true);
			};
			reposition(uigrid);
			// Also asks the grid to reposition again on its next update, which fires onReposition
			// a second time.
			uigrid.repositionNow = true;
		} 

		/// <summary>
		/// アトラスを生成します。
		/// </summary>
		public static UIAtlas makeAtlas(string path) {
			Logger.info("[NGUIUtils] Path => " + path);
			GameObject obj = PrefabFactory.create(path);
			UIAtlas atlas = obj.GetComponent<UIAtlas>();
			// The instance is kept: the returned atlas lives on it.
			
			return atlas;
		}

		/// <summary>
		/// アトラスを生成します。
		/// </summary>
		public static UIAtlas makeAtlas(GameObject prefab) {
			Logger.info("[NGUIUtils] GameObject => " + prefab.name);
			// As with the path overload, this instance is kept alive and belongs to the caller.
			GameObject obj = PrefabFactory.create(prefab);
			UIAtlas atlas = obj.GetComponent<UIAtlas>();
			
			return atlas;
		}
	}
}
