/*
 * Material filter panel that, on every enable, replaces its buttons with one per filter type (All,
 * General, Weapon, Bike) and forwards a clicked type to target as onChangeActiveFilter.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;

public class UI_SelectMaterialFilterWindow : MyMonoBehaviour {
	[SerializeField]
	GameObject filterParent;
	[SerializeField]
	GameObject target;
	
	List<GridBase.MaterialFilterType> filterList;
	
	void OnEnable () {
		this.filterList = new List<GridBase.MaterialFilterType>{
			GridBase.MaterialFilterType.All , 
			GridBase.MaterialFilterType.General ,
			GridBase.MaterialFilterType.Weapon ,
			GridBase.MaterialFilterType.Bike
		};
		createFilterList();
	}
	
	private void createFilterList()
	{
		// Each old button is deactivated before it goes to DelayedDestroy, so it is hidden at once
		// whenever its removal happens.
		foreach (Transform child in filterParent.transform) {
			child.gameObject.SetActive(false);
			DelayedDestroy.destroy(child.gameObject);
		}

		foreach (GridBase.MaterialFilterType filter in this.filterList) {
			UI_FilterItem.createItem(
				this.gameObject,
				this.filterParent,
				"Prefabs/UI/UI_MaterialFilterItem",
				"onClick_MaterialFilter",
				filter
				);
		}

		NGUIUtils.resetScroll(filterParent, filterParent);
	}
	
	public void onClick_MaterialFilter (GridBase.MaterialFilterType filterType)
	{
		Logger.info("Click => MaterialFilter" + filterType);
		
		target.SendMessage ("onChangeActiveFilter", filterType);
	}
}
