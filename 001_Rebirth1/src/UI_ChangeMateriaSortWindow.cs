/*
 * Rebuilds a sort menu each time the window is enabled. Each of the four sort types becomes a
 * filter item under sortParent. A click on an item comes back to onClick_ChangeMateriaSort, which
 * passes the chosen type on to the target object's onChangeActiveSort.
 */
using Rebirth1.Model;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

public class UI_ChangeMateriaSortWindow  : MyMonoBehaviour {
	[SerializeField]
	private GameObject sortParent;	
    [SerializeField]
    private GameObject target;
	[SerializeField]
	private GameObject materiaParent;
	[SerializeField]
	private UILabel favoriteOnOff;

	private List<GridBase.SortType> sortList;

	private void OnEnable()
	{
		sortList = new List<GridBase.SortType>(){
			GridBase.SortType.GetTiming,
			GridBase.SortType.Rarity,
			GridBase.SortType.Level,
			GridBase.SortType.Category
		};

		createSortList ();
	}

	public void createSortList()
	{
		// リストの生成
		foreach (Transform child in sortParent.transform) {
			// Old items are hidden at once and then handed to DelayedDestroy, so a repeated enable
			// shows only the new set and never stacks a second one.
			child.gameObject.SetActive (false);
			DelayedDestroy.destroy (child.gameObject, 0f);
		}

        foreach (GridBase.SortType type in sortList)
        {
            UI_FilterItem.createItem(gameObject, sortParent, "Prefabs/UI/UI_ChangeWeaponMateriaFilterItem", "onClick_ChangeMateriaSort", type);
        }

		NGUIUtils.reposition (sortParent);
    }

    public void onClick_ChangeMateriaSort(GridBase.SortType sortType)
	{
        Logger.info("Click => ChangeMateriaSort" + (int)sortType);
        target.SendMessage("onChangeActiveSort", sortType);
    }
}
