/*
 * Lists item-type filters for the gift box and forwards the chosen one to the target object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

public class UI_GiftFilterWindow : MyMonoBehaviour {

	[SerializeField]
	private GameObject filterParent = null;
	[SerializeField]
	private GameObject target = null;

	private List<GridBase.ItemFilterType> filterList;

	/// <summary>
	/// Runs each time the window is shown, so the entries are rebuilt on every opening.
	/// </summary>
	private void OnEnable() {
		this.filterList = new List<GridBase.ItemFilterType>(){
			GridBase.ItemFilterType.None,
			GridBase.ItemFilterType.Crystal,
			GridBase.ItemFilterType.Gil,
			GridBase.ItemFilterType.Weapon,
			GridBase.ItemFilterType.Bike,
			GridBase.ItemFilterType.Materia,
			GridBase.ItemFilterType.Material,
			GridBase.ItemFilterType.Supporter
		};

		this.createFilterList();
	}

	/// <summary>
	/// Old entries are deactivated and handed to DelayedDestroy before new ones are created; each
	/// new item calls back onClick_ItemTypeFilter on this object.
	/// </summary>
	public void createFilterList() {
		foreach(Transform child in this.filterParent.transform) {
			child.gameObject.SetActive( false );
			DelayedDestroy.destroy( child.gameObject, 0f );
		}

		foreach(GridBase.ItemFilterType filter in filterList) {
			UI_FilterItem.createItem( gameObject, this.filterParent, "Prefabs/UI/UI_GiftFilterItem", "onClick_ItemTypeFilter", filter );
		}

		NGUIUtils.resetScroll( this.filterParent, this.filterParent );
	}

	public void onClick_ItemTypeFilter(GridBase.ItemFilterType itemType) {
		Logger.info( "Click => GiftFilter" + (int)itemType );
		// The target handles onChangeActiveFilter, as UI_GiftBox does.
		this.target.SendMessage( "onChangeActiveFilter", itemType );
	}
}
