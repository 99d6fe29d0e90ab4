/*
 * Window that lists the weapons currently holding a given materia. create sets the target and
 * texts, then setData shows the window, sets up the sort/filter window and requests the weapon
 * list. The list arrives in onGetWeaponList, which builds the rows. The WeaponGrid found in
 * setData holds the sort settings from onSetSort, sorts the list and applies filters to each row
 * through onCreate_Item. Execute and Cancel both clear the rows and hide the window; only Execute
 * notifies the target.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using GameEnum;

public class UI_MateriaEquipWeaponWindow : MyMonoBehaviour, Rebirth1.Network.GetWeaponListListener.IEventListener {

	[SerializeField]
	GameObject scrollView = null;
	[SerializeField]
	GameObject weaponParent = null;
	[SerializeField]
	UILabel message = null;
	[SerializeField]
	UILabel executeButton = null;

	GameObject Target { get; set; }
	Materia MateriaData { get; set; }
	
	WeaponGrid Grid;

	public static UnityEngine.GameObject create( GameObject target, GameObject parent, Materia materiaData, string message, string executeButtonText  )
	{
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_MateriaEquipWeaponWindow", "UI_MateriaEquipWeaponWindow", parent, true );
		UI_MateriaEquipWeaponWindow item = obj.GetComponent<UI_MateriaEquipWeaponWindow>();
		item.Target = target;
		item.setMessage( message, executeButtonText );
		item.setData( materiaData );
		return obj;
	}

	void close()
	{
		// Clears the rows before hiding, so the next request starts with an empty parent.
		destroyAllChilds( weaponParent );
		gameObject.SetActive( false );
	}

	public void setMessage( string message, string executeButtonText )
	{
		this.message.text = message;
		this.executeButton.text = executeButtonText;
	}

	public void setData( Materia materiaData )
	{
		gameObject.SetActive( true );
		
		this.MateriaData = materiaData;
		// Grid is fetched here and used by onSetSort, createWeaponList and onCreate_Item, so
		// setData must run before any of them.
		Grid = weaponParent.GetComponent<WeaponGrid>();

		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting( gameObject, "HaveWeapon", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending, false );
		RequestHelper.getWeaponList( this );
	}
	
	public void onSetSort( GridBase.SortInfo sortInfo )
	{
		Grid.SortInfoData = sortInfo;
		// Filter slot 0 sets favorite priority, and slot 1 switches the weapon filter to
		// EnableStrengthen.
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if( UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1] ){
			Grid.WeaponFilter = GridBase.WeaponFilterType.EnableStrengthen;
		}else{
			Grid.WeaponFilter = GridBase.WeaponFilterType.None;
		}
	}

	public void onGetWeaponList( List<Weapon> list )
	{
		Logger.info( "===call onGetWeaponList===" );
		
		// Unity's overloaded equality treats a destroyed component as null, so a response that
		// arrives after the window is destroyed is dropped.
		if ( this == null ) {
			return;
		}
		
		createWeaponList( list );
	}
	
	public void onGetWeaponListFailed()
	{
		Logger.error( "===call onGetWeaponListFailed===" );
		// The scene changes to title only when the common error handler reports the Title type.
		MenuHelper.processCommonError( 218, ( CommonErrorHelper.Type type ) => {
			if ( type == CommonErrorHelper.Type.Title ) {
				MenuHelper.changeSceneTitle();
			}
		} );
	}
	
	void createWeaponList( List<Weapon> list )
	{
		// A window closed before the response arrived keeps its rows unbuilt.
		if ( !gameObject.activeSelf ) {
			return;
		}

		destroyAllChilds( weaponParent );

		// Sorts the passed list in place, using the grid's comparison.
		list.Sort( Grid.customSort );

		for (int i = 0 ; i < list.Count; i++) {
			// A weapon is listed when any of its four materia slots holds this materia's Id.
			if( list[i].EquippedMateriaId1 == MateriaData.Id ||list[i].EquippedMateriaId2 == MateriaData.Id ||list[i].EquippedMateriaId3 == MateriaData.Id ||list[i].EquippedMateriaId4 == MateriaData.Id ){
				// Each new row calls back onCreate_Item on this window, where the grid applies its
				// filter.
				UI_WeaponItem item = UI_WeaponItem.create( weaponParent, gameObject, list[i], "onCreate_Item", null, UI_WeaponItem.DispType.TotalAttackPower, true, null );
				// The row's display type follows the first sort key.
				item.setDispType( Grid.SortInfoData.Type1 );
			}
		}
		UnityLibs.NGUIUtils.resetScroll( scrollView, weaponParent );
	}
	
	/// <summary>
	/// Lets the grid apply its current weapon filter to the new row.
	/// </summary>
	public void onCreate_Item( UI_WeaponItem item )
	{
		Grid.setEnableFilter( item.WeaponData, item );
	}
	
	public void onClick_Execute ()
	{
		close();
		
		Target.SendMessage( "onClick_MateriaEquipWeaponWindowExecute" );
	}

	public void onClick_Cancel()
	{
		close();
	}
}
