/*
 * Entry in a list of materia used as evolve material. create instantiates the prefab, stores the
 * target and data, then fills the icons, flags, name, level and effect texts. Protected materia
 * get the filter overlay and their clicks are ignored. Any other click sends
 * onClick_MateriaEvolveMaterialItem with the Materia to the target.
 */
using UnityEngine;
using GameEnum;
using Rebirth1.Model;

public partial class UI_MateriaEvolveMaterialItem : MyMonoBehaviour, MateriaGrid.IMateria {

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
	UILabel name = null;
	[SerializeField]
	UILabel level = null;
	[SerializeField]
	UILabel effectType = null;
	[SerializeField]
	UILabel effectValue = null;
	[SerializeField]
	GameObject filter = null;
	
	GameObject Target { get; set; }
	public Materia MateriaData { get; set; }
	bool IsFilter { get; set; }
	

	public static GameObject create( GameObject parent, GameObject target, Rebirth1.Model.Materia materia )
	{
		GameObject obj;
		UI_MateriaEvolveMaterialItem item;
		obj = PrefabFactory.create( "Prefabs/UI/UI_MateriaEvolveMaterialItem", null, parent, true );
		item = obj.GetComponent<UI_MateriaEvolveMaterialItem>();
		item.Target = target;
		item.MateriaData = materia;
		item.setData( materia );
		
		return obj;
	}

	void setData( Materia materia )
	{
		iconBg.spriteName = MenuHelper.getIconBgSpriteName( GameEnum.Item.Materia, materia.Rarity );
		AssetBundleHelper.Instance.loadIcon( icon, materia );

		// The equipped, protected and new markers each mirror one flag of the materia.
		isEquip.SetActive( materia.IsEquipped );
		isProtect.SetActive( materia.Protected );
		isNew.SetActive( materia.IsNew );

		rarity.spriteName = MenuHelper.getRaritySpriteName( materia.Rarity );
		name.text = Localization.Get( materia.Name );
		level.text = materia.Level.ToString();
		// The effect type is shown through the enum-to-string helper, and the value is shown as a
		// plain number.
		effectType.text = MenuHelper.getEnumString( materia.EffectType );
		effectValue.text = materia.EffectValue.ToString();

		// A protected gem cannot be used up as evolve material.
		IsFilter = materia.Protected;
		filter.SetActive( IsFilter );
	}

	public void onClick_MateriaEvolveMaterialItem()
	{
		Logger.info("Click => Custom_MateriaEvolveMaterial_ItemClick");

		// Filtered entries return before Target is used.
		if( IsFilter ){
			return;
		}
		
		// Sends the Materia itself rather than this component.
		Target.SendMessage( "onClick_MateriaEvolveMaterialItem", MateriaData );
	}
}
