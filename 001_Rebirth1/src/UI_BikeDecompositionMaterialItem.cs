/*
 * Builds a decomposition material entry by instantiating the help-item prefab under the given
 * parent as an object named Help and returning the new game object.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_BikeDecompositionMaterialItem : MyMonoBehaviour
{
	[SerializeField]
	private UISprite	icon;
	[SerializeField]
	private UILabel		count;

	public static GameObject create(GameObject parent, GameObject target)
	{

		GameObject	itemObject = PrefabFactory.create ("Prefabs/UI/UI_HelpItem", "Help", parent);

		return itemObject;
	}
}
