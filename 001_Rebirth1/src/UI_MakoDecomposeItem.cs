/*
 * One row in a mako decomposition list, built from either a weapon or a bike composition
 * parameter. Each create overload instantiates the prefab, stores the target and fills the row
 * with the matching setMakoParam. The two fill methods differ only in the effect-value template
 * key. An Id of 0 shows the empty panel instead of the details. A click sends
 * onClick_MakoCompositionItem with the stored Id to the target.
 */
using UnityEngine;
using WeaponMakoCompositionParam = Rebirth1.Model.Weapon.WeaponMakoCompositionParam;
using BikeMakoCompositionParam = Rebirth1.Model.Bike.BikeMakoCompositionParam;
using GameEnum;

public class UI_MakoDecomposeItem : MyMonoBehaviour {
	[SerializeField]
	GameObject	compositionPanel			= null;
	[SerializeField]
	GameObject	noCompositionPanel			= null;
	[SerializeField]
	UILabel		title						= null;
	[SerializeField]
	UISprite	elementIcon					= null;
	[SerializeField]
	UISprite	elementTextIcon				= null;
	[SerializeField]
	UILabel		effectValue					= null;
	[SerializeField]
	UISprite	composeRankIcon				= null;
	[SerializeField]
	UILabel		composeRankLabel			= null;

	GameObject Target { get; set; }
	long MakoCompositionParamId { get; set; }

	public static GameObject create( GameObject target,GameObject parent, WeaponMakoCompositionParam makoParam, int index )
	{
		// The object name is only the padded index and an underscore, for example "004_", so rows
		// are told apart by position.
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_MakoDecomposeItem", string.Format( "{0:D3}", index ) + "_", parent, true );
		UI_MakoDecomposeItem item = obj.GetComponent<UI_MakoDecomposeItem>();
		// Target is set before filling and is what onClick_Decompose sends to.
		item.Target = target;
		item.setMakoParam( makoParam );
		
		return obj;
	}

	public static GameObject create( GameObject target,GameObject parent, BikeMakoCompositionParam makoParam, int index )
	{
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_MakoDecomposeItem", string.Format( "{0:D3}", index ) + "_", parent, true );
		UI_MakoDecomposeItem item = obj.GetComponent<UI_MakoDecomposeItem>();
		item.Target = target;
		item.setMakoParam( makoParam );
		
		return obj;
	}

	void setMakoParam( WeaponMakoCompositionParam makoParam )
	{
		// The Id is stored before the branch, so clicking an empty row still reports its Id, which
		// is 0.
		MakoCompositionParamId = makoParam.Id;
		if ( makoParam.Id == 0 ) {
			compositionPanel.SetActive( false );
			noCompositionPanel.SetActive( true );
		} else {
			compositionPanel.SetActive( true );
			noCompositionPanel.SetActive( false );
			
			title.text						= Localization.Get( makoParam.CompositionName );
			// The element icon and the element text sprite both come from the same Element value.
			elementIcon.spriteName			= MenuHelper.getElementTypeSpriteName( makoParam.Element );
			elementTextIcon.spriteName		= MenuHelper.getElementTypeTextSpriteName( makoParam.Element );
			// Weapon rows use the weapon effect template; the bike overload below uses its own
			// key.
			effectValue.text				= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_WeaponEffectValue"), makoParam.EffectValue );
			composeRankIcon.spriteName		= MenuHelper.getMakoCompositionResultSpriteName( makoParam.CompositionRank );
			// The composition rank is shown twice: as an icon and as localized text inside a
			// prefix template.
			composeRankLabel.text			= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_ComposeRankPrefix"), MenuHelper.getMakoCompositionResultString( makoParam.CompositionRank ) );
		}
	}

	void setMakoParam( BikeMakoCompositionParam makoParam )
	{
		// Same flow as the weapon overload; only the effect template key differs.
		MakoCompositionParamId = makoParam.Id;
		if ( makoParam.Id == 0 ) {
			compositionPanel.SetActive( false );
			noCompositionPanel.SetActive( true );
		} else {
			compositionPanel.SetActive( true );
			noCompositionPanel.SetActive( false );
			
			title.text						= Localization.Get( makoParam.CompositionName );
			elementIcon.spriteName			= MenuHelper.getElementTypeSpriteName( makoParam.Element );
			elementTextIcon.spriteName		= MenuHelper.getElementTypeTextSpriteName( makoParam.Element );
			// The bike-specific template key is the only difference from the weapon overload.
			effectValue.text				= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_Bike_EffectValue"), makoParam.EffectValue );
			composeRankIcon.spriteName		= MenuHelper.getMakoCompositionResultSpriteName( makoParam.CompositionRank );
			composeRankLabel.text			= string.Format( Localization.Get("Label_UI_MakoDecomposeItem_ComposeRankPrefix"), MenuHelper.getMakoCompositionResultString( makoParam.CompositionRank ) );
		}
	}

	public void onClick_Decompose()
	{
		// Sends MakoCompositionParamId as the message argument, so the receiver gets a long.
		Logger.info("====onClick_Decompose====");

		// 親に通知
		Target.SendMessage( "onClick_MakoCompositionItem", MakoCompositionParamId );
	}

}
