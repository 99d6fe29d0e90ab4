/*
 * A costume list entry whose create instantiates a prefab under parent and returns it, and whose
 * click only writes a log line.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_SelectCostumeItem : MyMonoBehaviour
{
	[SerializeField]
	UISprite icon;
	[SerializeField]
	UILabel name;

	[SerializeField]
	GameObject newObject;

	public static GameObject create (GameObject parent, GameObject target)
	{
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_HelpItem", "Help", parent, true);
		return obj;
	}

	public void onClick_SelectCostumeItem ()
	{
		Logger.info("Click => Custom_TopCostume_ItemClick");
	}
}
