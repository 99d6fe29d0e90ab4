/*
 * Shows only the descendants named after a map's condition and hides those named after the other
 * conditions, and limits every child Light to one layer.
 */
using UnityEngine;
using Rebirth1.Map;

namespace Rebirth1.Duel {
public class mbDuelCharacterLight : MonoBehaviour {
	// 再帰的に切り替え
	private void switchChildren(GameObject parent, string name, bool flag)
	{
		// Visits every descendant depth-first, including the children of objects it has just
		// deactivated, and switches each one whose name matches.
		for(int idx=0; idx<parent.transform.childCount; idx++) {
			Transform child = parent.transform.GetChild(idx);
			if (child != null) {
				if (child.gameObject.name == name) child.gameObject.SetActive(flag);
				switchChildren(child.gameObject, name, flag);
			}
		}
	}

	// 条件名リスト
	private static string[] s_Conditions = {
		"001_daytime",
		"002_evening",
		"003_night",
	};

	// マップの条件に合わせて切り替え
	public void changeMap(eMap map)
	{
		int cond_no = cMapDB.getCondition(map);
		// Condition numbers are 1-based: 3 becomes index 2, so only "003_night" objects stay
		// active; 0 or anything above 3 is logged and falls back to index 0.
		if (cond_no <= 0 || cond_no > s_Conditions.Length) {
			Logger.error("condition error: " + cond_no + ":" + map);
			cond_no = 0;
		}
		else {
			--cond_no; // 0 origin
		}

		for(int idx=0; idx<s_Conditions.Length; idx++) {
			bool flag = (cond_no == idx);
			switchChildren( this.gameObject, s_Conditions[idx], flag );
		}
	}

	// レイヤをセットする
	public void setLayer(int mdl_layer)
	{
		Sys.cMisc.SetLayerRecursively(this.gameObject, mdl_layer);
		
		Light[] lights = this.GetComponentsInChildren<Light>();
		if( lights != null ) {
			foreach( Light light in lights ) {
				// One bit per layer, e.g. layer 9 gives mask 512, so each light affects only that
				// layer.
				light.cullingMask = 1 << mdl_layer;
			}
		}
	}
}

}
