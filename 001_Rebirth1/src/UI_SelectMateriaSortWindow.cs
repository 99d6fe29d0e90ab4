/*
 * Sort options panel for a materia grid. Each enable rebuilds four sort buttons wired back to
 * onClick_MateriaSort, which forwards the chosen type to target as onChangeActiveSort. The
 * favourite toggle flips FavoritePrior on the MateriaGrid of sortTarget and refreshes its label.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;

public class UI_SelectMateriaSortWindow : MyMonoBehaviour {
	[SerializeField]
	GameObject sortParent;
	[SerializeField]
	GameObject sortTarget;
	[SerializeField]
	GameObject target;
	[SerializeField]
	UILabel favoriteValue;
	
	List<GridBase.SortType> sortList;
	
	
	void OnEnable () {
		this.sortList = new List<GridBase.SortType>{
			GridBase.SortType.GetTiming ,
			GridBase.SortType.Rarity ,
			GridBase.SortType.Level  ,
			GridBase.SortType.Category
		};
		createSortList();
		setFavoriteLabel();
	}

	public void createSortList()
	{
		// Old buttons are removed first, because OnEnable runs this on every show.
		this.destroyAllChilds(sortParent);
		
		foreach (GridBase.SortType sort in this.sortList) {
			UI_FilterItem.createItem(
				this.gameObject,
				this.sortParent,
				"Prefabs/UI/UI_WeaponFilterItem",
				"onClick_MateriaSort",
				sort
			);
		}
		
		NGUIUtils.reposition(sortParent);
	}
	
	public void setFavoriteLabel()
	{
		// sortTarget must carry a MateriaGrid; otherwise GetComponent returns null and the next
		// line throws.
		MateriaGrid gird = sortTarget.GetComponent<MateriaGrid>();
		favoriteValue.text = MenuHelper.getFavoriteString(gird.FavoritePrior);
	}
	
	public void onClick_MateriaSort (GridBase.SortType sortType)
	{
		Logger.info("Click => WeaponSort" + sortType);

		target.SendMessage ("onChangeActiveSort", sortType);
	}
	
	public void onClick_Favorite ()
	{
		Logger.info("Click => FavoriteOn");
		
		MateriaGrid gird = sortTarget.GetComponent<MateriaGrid>();
		gird.FavoritePrior = !gird.FavoritePrior;

		setFavoriteLabel();
	}

}
