using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// 作画中の仮クラス
/// </summary>
public class UI_BikeStrengthenMaterialItem : MyMonoBehaviour {
	/// <summary>
	/// 素材アイコンスプライト
	/// </summary>
	[SerializeField]
	private UISprite icon;

	/// <summary>
	/// 素材アイコンの枚数ラベル
	/// </summary>
	[SerializeField]
	private UILabel count;

	/// <summary>
	/// 新しくインスタンスを生成する
	/// </summary>
	/// <param name="parent">インスタンスを登録する親の GameObject</param>
	/// <param name="target">メッセージの送信先</param>
	/// <returns>生成した GameObject インスタンス</returns>
	public static GameObject create( GameObject parent, GameObject target ) {
		GameObject o = PrefabFactory.create("Prefabs/UI/UI_HelpItem", "Help", parent, true);
		return o;
	}
}
