/*
 * Builds a bike material icon: create instantiates the prefab under the parent, fills it from the
 * bike through setData and returns the game object.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_BikeOverLimitMaterialItem : MyMonoBehaviour
{
	[SerializeField]
	private UISprite	iconBg;
	[SerializeField]
	private GameObject	icon;
	[SerializeField]
	private GameObject	isEquip;
	[SerializeField]
	private GameObject	isProtect;
	[SerializeField]
	private GameObject	isNew;
	[SerializeField]
	private UISprite	rarity;
	[SerializeField]
	private UILabel		count;

	public static GameObject create(GameObject parent,Bike baseBike)
	{
		var itemObject = PrefabFactory.create ("Prefabs/UI/UI_BikeOverLimitMaterialItem", null, parent);
		var itemController = itemObject.GetComponent<UI_BikeOverLimitMaterialItem>();
		itemController.setData (baseBike);
		
		return itemObject;
	}

	private void setData(Bike baseBike)
	{
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, baseBike.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, baseBike);
		// Equip, protect and new markers are always hidden on this icon.
		isEquip.SetActive (false);
		isProtect.SetActive (false);
		isNew.SetActive (false);
		rarity.spriteName = MenuHelper.getRaritySpriteName (baseBike.Rarity);
		// Both placeholders read CurrentLimitLevel, so a limit of 40 shows LV:40/40.
		count.text = string.Format ("LV:{0}/{0}", baseBike.CurrentLimitLevel);
	}
}
