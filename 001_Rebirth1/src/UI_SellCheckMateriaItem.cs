/*
 * A compact materia tile built fully on create, with no placeholder stage. It shows rarity, equip,
 * protect, new and level state. A click forwards the materia to Target with the same
 * onClick_SelectMateriaItem message that the selection rows send.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_SellCheckMateriaItem : MyMonoBehaviour, MateriaGrid.IMateria
{
	[SerializeField]
	UISprite iconBg;
	[SerializeField]
	GameObject icon;
	[SerializeField]
	GameObject isEquip;
	[SerializeField]
	GameObject isProtect;
	[SerializeField]
	GameObject isNew;
	[SerializeField]
	UISprite rarity;
	[SerializeField]
	UILabel level;

	GameObject Target;
	public Materia MateriaData { get; set; }

	public static GameObject create (GameObject parent, GameObject target, Materia materia)
	{
		// Every tile gets the same object name, unlike the index-prefixed rows.
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_SellCheckMateriaItem", "UI_SellCheckMateriaItem", parent, true);
		
		UI_SellCheckMateriaItem comp = obj.GetComponent<UI_SellCheckMateriaItem>();

		comp.Target       = target;
		comp.SetMateriaData(materia);
		return obj;
	}
	
	private void SetMateriaData (Materia materia)
	{
		MateriaData = materia;
		Logger.info("Material Asset: " + materia.AssetBundleName);
		
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, materia);
		
		isEquip.SetActive (materia.IsEquipped);
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null) {
			MenuHelper.setPresetEquip (isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria (materia.Id));
		}
		
		isProtect.SetActive(materia.Protected);
		isNew.SetActive(materia.IsNew);
		
		rarity.spriteName    = MenuHelper.getRaritySpriteName(materia.Rarity);
		
		// The localized format receives Level as {0} and MaxLevel as {1}.
		level.text           = string.Format(Localization.Get("Label_UI_SellCheckMateriaItem_Level"), materia.Level, materia.MaxLevel);
	}
	
	public void onClick_SelectMateriaItem ()
	{
		Logger.info("Click => Custom_TopMateria_ItemClick");
		
		Target.SendMessage ("onClick_SelectMateriaItem", MateriaData);
	}
}
