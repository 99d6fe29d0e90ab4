/*
 * Builds a sort-choice panel for the sell-materia screen each time it is enabled, and passes the
 * chosen sort type on to another object. OnEnable fills the sort list, rebuilds one filter item
 * per type under sortParent, and shows the favorite-first setting read from the MateriaGrid on
 * sortTarget. The favorite button flips that setting on the grid itself and then refreshes the
 * label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

public class UI_SellMateriaSortWindow : MyMonoBehaviour
{

    #region Serialize Attribute
    [SerializeField] private GameObject sortParent = null;
    [SerializeField] private GameObject sortTarget;
    [SerializeField] private GameObject target;

    [SerializeField] UILabel favoriteValue;
    #endregion


    #region Member Variable
    /// <summary>
    /// Filled in OnEnable; createSortList iterates it, so calling that before the first enable
    /// meets a null list.
    /// </summary>
    private List<GridBase.SortType> sortList;
    #endregion

    #region New method
    void OnEnable()
    {
        sortList = new List<GridBase.SortType>()
        {
            GridBase.SortType.Rarity,
            GridBase.SortType.Category,
            GridBase.SortType.Price,
        };

        createSortList();
        setFavoriteLabel();
        Logger.info("ソートウィンドウ表示");
    }

    public void createSortList()
    {
        // Old entries are cleared first so repeated enables do not stack duplicate items.
        destroyAllChilds(sortParent);
        foreach (GridBase.SortType sortType in sortList)
        {
            // The method name passed here matches onClick_MateriaSort below, on this same
            // GameObject.
            UI_FilterItem.createItem(gameObject, sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_MateriaSort", sortType);
        }
        NGUIUtils.reposition(sortParent);
    }

    public void setFavoriteLabel()
    {
        MateriaGrid grid = sortTarget.GetComponent<MateriaGrid>();
        favoriteValue.text = MenuHelper.getFavoriteString(grid.FavoritePrior);
    }

    public void onClick_MateriaSort(GridBase.SortType sortType)
    {
        Logger.info("Click => WeaponSort" + (int)sortType);
        // SendMessage calls onChangeActiveSort on the components of target; this window does no
        // sorting itself.
        target.SendMessage("onChangeActiveSort", sortType);
    }

    public void onClick_Favorite()
    {

        Logger.info("Click => FavoriteOn");
        MateriaGrid grid = sortTarget.GetComponent<MateriaGrid>();
        // The flag lives on the grid, so the label is reread from it right after the flip.
        grid.FavoritePrior = !grid.FavoritePrior;
        setFavoriteLabel();

    }

    #endregion
}
