/*
 * One entry in a mako stone material list. create either builds the real prefab and fills it, or
 * builds a dummy placeholder that only gets the target, data and dummy flag. Filling decides
 * IsSelect, which drives the button, the protect filter and clicks. Mako stones and crumbs are
 * selectable when the gv flag is set or the owned count meets the need; any other catalyst type is
 * not. A click on a selectable entry sends selectMateriaItem with this item to the target.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public class UI_MakoComposeMakoStoneItem : ListItemBase, MaterialGrid.IMaterial {
	[SerializeField]
	UISprite iconBg = null;
	[SerializeField]
	UISprite icon = null;
	[SerializeField]
	UILabel name = null;
	[SerializeField]
	UILabel makoEffect = null;
	[SerializeField]
	UILabel count = null;
	[SerializeField]
	GameObject newObject = null;
	[SerializeField]
	UIButton button = null;
	[SerializeField]
	UISprite rarity = null;
	
	[SerializeField]
	GameObject protectFilter = null;
		
	[SerializeField]
	GameObject needCountObject = null;
	[SerializeField]
	UILabel needCountLabel = null;

	GameObject Target = null;
	public Rebirth1.Model.Item MaterialData { get; private set; }
	bool IsSelect { get; set; }

	public bool IsDummy { get; private set; }

	public static GameObject create( GameObject parent, GameObject target, Rebirth1.Model.Item material, int index, bool isDummy = false )
	{
		GameObject obj;
		UI_MakoComposeMakoStoneItem item;
		
		if( isDummy == false ){
			// The object name is the index zero-padded to three digits plus the id. For example,
			// index 7 with id 1234 gives "007_1234".
			obj = PrefabFactory.create( "Prefabs/UI/UI_MakoComposeMakoStoneItem", string.Format( "{0:D3}", index ) + "_" + material.Id.ToString(), parent, true );
			item = obj.GetComponent<UI_MakoComposeMakoStoneItem>();
			item.setMaterialData( material );
		}else{
			obj = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", string.Format( "{0:D3}", index ) + "_" + material.Id.ToString(), parent, true );
			// The dummy gets this component added at runtime and setMaterialData never runs, so
			// its serialized references stay null.
			item = obj.AddComponent<UI_MakoComposeMakoStoneItem>();
		}
		item.Target = target;
		item.MaterialData = material;
		item.IsDummy = isDummy;
		
		return obj;
	}

	void setMaterialData( Rebirth1.Model.Item material )
	{
		Logger.info( "Material Asset: " + material.AssetName );
		
		if( material.MakoCatalystType == MakoCatalystType.MakoStone ||
			material.MakoCatalystType == MakoCatalystType.MakoStoneCrumb ){

			// When the gv flag is set, the count check is skipped. Otherwise, for example, Count 2
			// with NeedCount 3 leaves the entry unselectable.
			IsSelect = UniqueComponent<gv>.Instance.IsMakoComposeMakoStone ? true : material.Count >= material.NeedCount;

		}else{
			IsSelect = false;
		}


		button.enabled = IsSelect;
		protectFilter.SetActive( !IsSelect );
		iconBg.spriteName = MenuHelper.getIconBgSpriteName( GameEnum.Item.Material, material.Rarity, material.IconBackground );
		rarity.spriteName = MenuHelper.getRaritySpriteName( material.Rarity );

		AssetBundleHelper.Instance.loadIcon( icon.gameObject, material );
		name.text = Localization.Get( material.Name );
		
		makoEffect.text = Localization.Get( material.MakoComposeEffect );		
		
		count.text = material.Count.ToString();		// 所持数
		newObject.SetActive( material.IsNew );

		// An empty stock makes the button look disabled through its default color, even if
		// IsSelect is true.
		if( material.Count <= 0 ){
			button.defaultColor = button.disabledColor;
		}

		// Inserts NeedCount into the localized template.
		needCountLabel.text = string.Format( Localization.Get( "Label_UI_MakoComposeMakoStoneItem_NeedCount" ), material.NeedCount );
	}

	public void onClick_SelectMaterialItem()
	{
		Logger.info("Click => Custom_TopMaterial_ItemClick");

		// Ignores clicks on unselectable entries, so Target is only used when IsSelect is true.
		if( IsSelect ){
			Target.SendMessage("selectMateriaItem", this );
		}
	}
}
