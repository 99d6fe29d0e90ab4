/*
 * Shows ListItemObject only while its world y position lies between enableBottom and enableTop,
 * and hides it once it moves outside that band.
 */
using UnityEngine;

/// <summary>
/// リストアイテムの表示、非表示を制御するコンポーネント
/// coordinatorは制御対象のUIRootを参照しなくないので、これでつぎはぎ実装してる
/// </summary>
public class ListItemRoot : MonoBehaviour {
	/// <summary>
	/// リストアイテムのおおきさを規定するためのダミーアイテム(これをいじって調整する)
	/// </summary>
	[SerializeField]
	private GameObject ListItemDummyRect;

	/// <summary>
	/// リストアイテムのObject郡がアタッチされたから子オブジェクトたち こいつのアクティブを制御する(上下左右のInviewをチェックして制御)
	/// </summary>
	[SerializeField]
	private GameObject ListItemObject;

	// 強制的に表示するフラグ
	private bool forceEnable = false;

	/// <summary>
	/// 有効フラグ(上)
	/// </summary>
	[SerializeField]
	private float enableTop = 1.125f;

	/// <summary>
	/// 有効フラグ(下)
	/// </summary>
	[SerializeField]
	private float enableBottom = -1.125f;

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(!forceEnable){
			if(ListItemObject.activeSelf == true){
				// With the defaults, y 1.2 hides the object and y 1.0 shows it again. At exactly
				// 1.125 neither branch fires, so the object keeps its current state.
				if(ListItemObject.transform.position.y > enableTop || ListItemObject.transform.position.y < enableBottom){
					ListItemObject.SetActive(false);
				}
			}else{
				if(ListItemObject.transform.position.y < enableTop)
				{
					if(ListItemObject.transform.position.y > enableBottom){
						ListItemObject.SetActive(true);
					}
				}
			}
		}else{
			// While forceEnable is set, the position is ignored and the object is kept active.
			if(ListItemObject.activeSelf == false){
				ListItemObject.SetActive(true);
			}

		}


	}
}
