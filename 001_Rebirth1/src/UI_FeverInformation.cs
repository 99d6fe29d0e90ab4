/*
 * Creates the fever notice under the parent; when tapped, the notice hands itself to the base
 * class's suicide.
 */
using UnityEngine;
using GameEnum;
using Rebirth1.Network;
using Rebirth1.Model;

//フィーバースキルを発動すると画面左上にフィーバー発動を告げる案内が出現する。そのメソッドを呼び出すと現れる案内の部品
public class UI_FeverInformation : MyMonoBehaviour {
	[SerializeField] private UILabel information;
	
	//生成と、案内の表示メソッド
	public static bool notify (GameObject parent) {
		GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_FeverInformation", "UI_FeverInformation", parent);
		// Returns true after creating the notice.
		return true;
	}
	
	//クリックする事で案内が消える処理
	public void onClick () {
		suicide();
	}
}
