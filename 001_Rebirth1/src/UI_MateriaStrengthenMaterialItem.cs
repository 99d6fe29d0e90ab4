/*
 * Icon entry for one materia in the strengthen material view. create instantiates the prefab,
 * stores the target and fills the icon, flags, rarity and level. There is no filter or
 * selectability check: every click sends onSelectMateria with the Materia to the target.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public class UI_MateriaStrengthenMaterialItem : MyMonoBehaviour {	
	[SerializeField]
	UISprite iconBg = null;
	[SerializeField]
	GameObject icon = null;
	[SerializeField]
	GameObject isEquip = null;
	[SerializeField]
	GameObject isProtect = null;
	[SerializeField]
	GameObject isNew = null;
	[SerializeField]
	UISprite rarity = null;
	[SerializeField]
	UILabel level = null;
	
	GameObject Target { get; set; }
	Materia MateriaData { get; set; }

	public static GameObject create( GameObject parent, GameObject target, Materia materia )
	{
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_MateriaStrengthenMaterialItem", "UI_MateriaStrengthenMaterialItem", parent, true );
		UI_MateriaStrengthenMaterialItem item = obj.GetComponent<UI_MateriaStrengthenMaterialItem>();
		item.Target = target;
		item.setData( materia );
		return obj;
	}
	
	void setData( Materia materia )
	{
		// The data is stored here, and the click handler sends it.
		MateriaData = materia;
		
		iconBg.spriteName = MenuHelper.getIconBgSpriteName( GameEnum.Item.Materia, materia.Rarity );
		
		AssetBundleHelper.Instance.loadIcon( icon, materia );
		
		isEquip.SetActive( materia.IsEquipped );
		// The preset-equip marker is updated only when a weapon is equipped. Its second argument
		// is true when that weapon does not hold this materia.
		if(UniqueComponent<gv>.Instance.CurrentEquipWeapon!=null)
		{
			MenuHelper.setPresetEquip( isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria( materia.Id ));
		}
		
		isProtect.SetActive( materia.Protected );
		isNew.SetActive( materia.IsNew );
		rarity.spriteName = MenuHelper.getRaritySpriteName( materia.Rarity );
		// The level is shown as current/max, for example "3/10".
		level.text = string.Format( "{0}/{1}", materia.Level, materia.MaxLevel );
	}
	
	public void onClick_MateriaItem()
	{
		Logger.info("Click => MateriaItem");
		
		Target.SendMessage( "onSelectMateria", MateriaData );
	}
}
