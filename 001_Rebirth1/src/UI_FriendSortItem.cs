/*
 * Builds one sort-choice row from a prefab and reports taps on it to a target object by message.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

public class UI_FriendSortItem : MyMonoBehaviour
{
	#region SerializeField
	[SerializeField]
	GameObject label;
	[SerializeField]
	GameObject sprite;
	#endregion

	#region non SerializeField
	GameObject targets;
	int friendSrotIndex;
	#endregion

	public static GameObject create(GameObject parent, GameObject target, int index)
	{
		// The instance name and the localization key share the two-digit index: index 3 gives the
		// name Sort03 and the key FriendSort_Item_03.
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_FriendSortItem", "Sort"+string.Format("{0:D2}",index), parent, true);
        var item = obj.GetComponent<UI_FriendSortItem>();
		item.targets = target;
		item.friendSrotIndex = index;
		item.setFriendSortInfo(index);
		return obj;
	}

	public void setFriendSortInfo(int index)
	{
		//表示名の設定
		label.GetComponent<UILabel>().text = Localization.Localize("FriendSort_Item_" + string.Format("{0:D2}",index));
	}

	public void onClick_FriendSortItem(){
		// Sends the stored int index, not a sort type, to the target's onClick_FriendSort.
		targets.SendMessage("onClick_FriendSort", friendSrotIndex);
	}

}
