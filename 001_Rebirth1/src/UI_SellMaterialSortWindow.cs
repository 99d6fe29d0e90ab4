/*
 * Material counterpart of the materia sort window. Each enable rebuilds three sort entries
 * (rarity, category, price) under sortParent and relays a chosen type to target through
 * onChangeActiveSort. It has no favorite toggle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

public class UI_SellMaterialSortWindow : MyMonoBehaviour
{

    #region Serialize Attribute
    [SerializeField] private GameObject sortParent = null;
    [SerializeField] private GameObject sortTarget;
    [SerializeField] private GameObject target;

    #endregion


    #region Member Variable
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
        Logger.info("ソートウィンドウ表示");
    }

    public void createSortList()
    {
        // Clearing first keeps exactly one entry per sort type across repeated enables.
        destroyAllChilds(sortParent);
        foreach (GridBase.SortType sortType in sortList)
        {
            // Each entry refers back to this GameObject by the method name onClick_MaterialSort.
            UI_FilterItem.createItem(gameObject, sortParent, "Prefabs/UI/UI_MaterialFilterItem", "onClick_MaterialSort", sortType);
        }
        NGUIUtils.reposition(sortParent);
    }

    public void onClick_MaterialSort(GridBase.SortType sortType)
    {
        Logger.info("Click => MaterialSort" + (int)sortType);
        target.SendMessage("onChangeActiveSort", sortType);
    }
    #endregion
}
