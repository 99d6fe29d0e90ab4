/*
 * Read-only row that shows one composition effect of a weapon or bike. The create overloads either
 * build the real prefab and fill it, or build a dummy whose added component keeps null references.
 * The row has no target or click handler. addMakoParamId picks the row that gets the "new" icon:
 * only a row whose Id equals it shows the icon. An Id of 0 shows only the "no composition" label.
 */
using UnityEngine;
using WeaponMakoCompositionParam = Rebirth1.Model.Weapon.WeaponMakoCompositionParam;
using BikeMakoCompositionParam = Rebirth1.Model.Bike.BikeMakoCompositionParam;
using GameEnum;

public class UI_MakoStatusItem : MyMonoBehaviour {
	[SerializeField]
	GameObject		compositionPanel		= null;
	[SerializeField]
	GameObject		noCompositionLabel		= null;
	[SerializeField]
	UILabel			titleLabel				= null;
	[SerializeField]
	UILabel			valueLabel				= null;
	[SerializeField]
	GameObject		newIcon					= null;
	
	[SerializeField]
	UISprite rankIcon						= null;
	[SerializeField]
	UISprite elementIcon					= null;
	[SerializeField]
	UISprite elementTextIcon				= null;

	public bool IsDummy { get; private set; }

	/// <summary>
	/// With the default addMakoParamId of 0, no row is marked new, because Id 0 takes the empty
	/// branch before the icon is set.
	/// </summary>
	public static GameObject create( GameObject parent, WeaponMakoCompositionParam makoParam, int index, long addMakoParamId = 0, bool isDummy = false )
	{
		GameObject obj;
		UI_MakoStatusItem item;
		if( isDummy == false ){
			// The name is the padded index plus an underscore, for example "002_".
			obj = PrefabFactory.create( "Prefabs/UI/UI_MakoStatusItem", string.Format( "{0:D3}", index ) + "_", parent, true );
			item = obj.GetComponent<UI_MakoStatusItem>();
			item.setMakoParam( makoParam, addMakoParamId );
		}else{
			obj = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", string.Format( "{0:D3}", index ) + "_", parent, true );
			// A dummy skips setMakoParam, so none of its panels or labels are set.
			item = obj.AddComponent<UI_MakoStatusItem>();
		}
		item.IsDummy = isDummy;

		return obj;
	}

	public static GameObject create( GameObject parent, BikeMakoCompositionParam makoParam, int index, long addMakoParamId = 0, bool isDummy = false )
	{
		GameObject obj;
		UI_MakoStatusItem item;

		if( isDummy == false ){
			obj = PrefabFactory.create( "Prefabs/UI/UI_MakoStatusItem", string.Format( "{0:D3}", index ) + "_", parent, true );
			item = obj.GetComponent<UI_MakoStatusItem>();
			item.setMakoParam( makoParam, addMakoParamId );
		}else{
			obj = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", string.Format( "{0:D3}", index ) + "_", parent, true );
			item = obj.AddComponent<UI_MakoStatusItem>();
		}
		item.IsDummy = isDummy;
		return obj;
	}
	
	void setMakoParam( WeaponMakoCompositionParam makoParam, long addMakoParamId )
	{
		// Id 0 means the slot has no composition: the detail panel is hidden and the label is
		// shown.
		if ( makoParam.Id == 0 ) {
			compositionPanel.SetActive( false );
			noCompositionLabel.SetActive( true );
		} else {
			compositionPanel.SetActive( true );
			noCompositionLabel.SetActive( false );

			titleLabel.text 					= Localization.Get( makoParam.CompositionName );

			// Weapon rows use the weapon effect template key.
			valueLabel.text						= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_WeaponEffectValue"), makoParam.EffectValue );
			
			// For example, if the caller passes the Id just added, only that row lights its new
			// icon.
			newIcon.SetActive 		( makoParam.Id == addMakoParamId ? true : false );
			
			/** ここから ***************************************************/
			rankIcon.spriteName			= MenuHelper.getMakoCompositionResultSpriteName( makoParam.CompositionRank );

			titleLabel.text				= Localization.Get( makoParam.CompositionName );
			// The element icon and the element text sprite come from the same Element value.
			elementIcon.spriteName		= MenuHelper.getElementTypeSpriteName( makoParam.Element );
			elementTextIcon.spriteName	= MenuHelper.getElementTypeTextSpriteName( makoParam.Element );
			/** ここまで ***************************************************/
			
		}
	}

	void setMakoParam( BikeMakoCompositionParam makoParam, long addMakoParamId )
	{
		// Same flow as the weapon overload; only the effect template key differs.
		if ( makoParam.Id == 0 ) {
			compositionPanel.SetActive( false );
			noCompositionLabel.SetActive( true );
		} else {
			compositionPanel.SetActive( true );
			noCompositionLabel.SetActive( false );
			
			titleLabel.text 					= Localization.Get( makoParam.CompositionName );
			
			// The bike-specific effect template key.
			valueLabel.text						= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_Bike_EffectValue"), makoParam.EffectValue );
			
			// The new icon is shown only when this row's Id matches the passed Id.
			newIcon.SetActive 		( makoParam.Id == addMakoParamId ? true : false );
			
			/** ここから ***************************************************/
			rankIcon.spriteName			= MenuHelper.getMakoCompositionResultSpriteName( makoParam.CompositionRank );
			
			titleLabel.text				= Localization.Get( makoParam.CompositionName );
			elementIcon.spriteName		= MenuHelper.getElementTypeSpriteName( makoParam.Element );
			elementTextIcon.spriteName	= MenuHelper.getElementTypeTextSpriteName( makoParam.Element );
			/** ここまで ***************************************************/
			
		}
	}

}
