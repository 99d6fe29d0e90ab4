/*
 * Rebuilds the sort buttons of the unlockable-weapon list each time the window is enabled, then
 * relays button clicks to target by Unity SendMessage. The receiver must have onChangeActiveSort,
 * onClick_SortPriorFavoriteOn and onClick_SortPriorFavoriteOff.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;

//================================================================
//解除可能武器用ソートウィンドウ
//================================================================
public class UI_UnlockWeaponSortWindow : MyMonoBehaviour {
    [SerializeField]
    private GameObject sortParent;

    [SerializeField]
    private GameObject target;

    private List<GridBase.SortType> sortList;

    private void OnEnable()
    {
        // The list is rebuilt on every enable, and its order (rarity, attack power, attacking
        // speed) is the order in which the buttons are created.
        sortList = new List<GridBase.SortType> ();
        sortList.Add (GridBase.SortType.Rarity);
        sortList.Add (GridBase.SortType.AttackPower);
        sortList.Add (GridBase.SortType.AttackingSpeed);

        createSortList ();
    }

    public void createSortList(){
        // Old buttons are deactivated at once and handed to DelayedDestroy, so enabling the window
        // again does not stack a second set beside them.
        foreach(Transform child in sortParent.transform){
            child.gameObject.SetActive (false);
            DelayedDestroy.destroy (child.gameObject);
        }

        foreach (var type in sortList) {
            // Each item gets this object, the handler name onClick_WeaponSort and its sort type.
            UI_FilterItem.createItem (gameObject, sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_WeaponSort", type);
        }

        // The layout is refreshed only after all items exist.
        NGUIUtils.reposition (sortParent);
	}

	public void onClick_WeaponSort(GridBase.SortType sortType){
        Logger.info("Click => WeaponSort" + (int)sortType);
        target.SendMessage("onChangeActiveSort", sortType);
	}

    public void onClick_FavoriteOn(){
        Logger.info("Click => FavoriteOn" );
        target.SendMessage ("onClick_SortPriorFavoriteOn");
    }

    public void onClick_FavoriteOff(){
        Logger.info("Click => FavoriteOff");
        target.SendMessage ("onClick_SortPriorFavoriteOff");
    }

}
