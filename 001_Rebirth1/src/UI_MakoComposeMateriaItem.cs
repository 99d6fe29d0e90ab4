/*
 * One entry in a materia list used for mako composition. create builds the real prefab and fills
 * it, or builds a dummy whose added component only gets target, data and dummy flag. A materia is
 * selectable only when it is unprotected and its catalyst type is Materia. Selectability drives
 * the button, the protect filter and whether a click sends selectMateriaItem with this item to the
 * target.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public class UI_MakoComposeMateriaItem : ListItemBase, MateriaGrid.IMateria {
	[SerializeField]
	UIButton button = null;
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
	UILabel makoEffect = null;

	[SerializeField]
	GameObject protectFilter = null;
	
	[SerializeField]	
	UISprite selectNumberSprite = null;
	
	GameObject Target { get; set; }
	public Materia MateriaData { get; set; }
	int SelectNumber { get; set; }
	bool IsSelect { get; set; }
	public bool IsDummy { get; private set; }

	public static GameObject create( GameObject parent, GameObject target, Rebirth1.Model.Materia materia, int index, bool isDummy = false )
	{
		GameObject obj;
		UI_MakoComposeMateriaItem item;
		if( isDummy == false ){
			// Same naming scheme as the other list items: a three-digit index, an underscore and
			// the id.
			obj = PrefabFactory.create( "Prefabs/UI/UI_MakoComposeMateriaItem", string.Format( "{0:D3}", index ) + "_" + materia.Id.ToString(), parent, true );
			item = obj.GetComponent<UI_MakoComposeMateriaItem>();
			item.SetMateriaData( materia );
		}else{
			obj = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", string.Format( "{0:D3}", index ) + "_" + materia.Id.ToString(), parent, true );
			item = obj.AddComponent<UI_MakoComposeMateriaItem>();
		}
		item.Target = target;
		item.MateriaData = materia;
		item.IsDummy = isDummy;
		
		return obj;
	}

	void SetMateriaData( Materia materia )
	{
		// For example, a protected materia, or one with a non-Materia catalyst type, is greyed out
		// by the filter and ignores clicks.
		IsSelect = (!materia.Protected && materia.MakoCatalystType == MakoCatalystType.Materia);
		button.enabled = IsSelect;

		iconBg.spriteName = MenuHelper.getIconBgSpriteName( GameEnum.Item.Materia, materia.Rarity );
		
		AssetBundleHelper.Instance.loadIcon( icon, materia );

		isEquip.SetActive( materia.IsEquipped );
		// The preset-equip marker is only touched when a weapon is currently equipped. Its second
		// argument is true when that weapon does not hold this materia.
		if(UniqueComponent<gv>.Instance.CurrentEquipWeapon!=null)
		{
			MenuHelper.setPresetEquip( isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria( materia.Id ));
		}
		
		isProtect.SetActive( materia.Protected );
		isNew.SetActive( materia.IsNew );
		rarity.spriteName = MenuHelper.getRaritySpriteName( materia.Rarity );
		name.text = Localization.Get( materia.Name );
		// Fills current and max level into the localized level template.
		level.text = string.Format( Localization.Get("Label_Menu_Coustom_Materia_SellList_Level"), materia.Level, materia.MaxLevel );
		makoEffect.text = Localization.Get( materia.MakoComposeEffect ); 
		protectFilter.SetActive( !IsSelect );

		SelectNumber = 0;
	}

	public void onClick_SelectMateriaItem()
	{
		Logger.info("Click => onClick_SelectMateriaItem");
		// Target is only reached for selectable entries.
		if( IsSelect ){
			Target.SendMessage( "selectMateriaItem", this );
		}
	}
}
