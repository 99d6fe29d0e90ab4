/*
 * Keeps a small sort picker whose rows are rebuilt each time it is enabled, and forwards the
 * chosen sort type to a target screen by message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

public class UI_FriendSortWindow : MyMonoBehaviour {
	[SerializeField]
	GameObject filterParent;
	[SerializeField]
	GameObject target;
	List<GridBase.SortType> sortList;
	void OnEnable(){
		sortList = new List<GridBase.SortType> {
            GridBase.SortType.Entry,
            GridBase.SortType.Login,
            GridBase.SortType.Level
        };

        createFilterList();
	}

	public void createFilterList(){
        // Each old row is deactivated at once and then handed to DelayedDestroy, so it stops
        // showing before the new rows are added.
        foreach (Transform obj in this.filterParent.transform)
        {
            obj.gameObject.SetActive(false);
            DelayedDestroy.destroy(obj.gameObject);
        }
        foreach (GridBase.SortType sortType in sortList)
        {
            // Each row gets this window's object and the message name onClick_FriendSort, and rows
            // are created in list order: Entry, Login, Level.
            UI_FilterItem.createItem(this.gameObject, filterParent, "Prefabs/UI/UI_FriendSortItem", "onClick_FriendSort", sortType);
        }
        NGUIUtils.resetScroll(this.filterParent, filterParent);
	}

	public void onClick_FriendSort(GridBase.SortType sortType){
        Logger.info("Click => FriendSort" + (int)sortType);
        target.SendMessage("onChangeActiveSort", sortType);
	}

	public void onClick_BackButton(){
        Logger.info("Click => Sort BackButton");
		// Only hides the window; because OnEnable rebuilds the rows, the next time it is shown the
		// rows are built again.
		gameObject.SetActive(false);
	}
}
