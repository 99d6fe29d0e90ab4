/*
 * Each frame, shows the icon while IsAllReceipt on the gv singleton is false and hides it while it
 * is true.
 */
using UnityEngine;

public class UI_AchievementIcon : MyMonoBehaviour {

	//--------------------------------------------------
	// インスペクタ
	//--------------------------------------------------
	[SerializeField]
	public GameObject icon;

	//--------------------------------------------------
	// Update
	//--------------------------------------------------
	public void Update()
	{
		icon.SetActive (! UniqueComponent<gv>.Instance.IsAllReceipt);
	}
}
