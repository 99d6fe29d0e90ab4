/*
 * Each time this object is enabled, it rebuilds buttons for a fixed list of seven bike sort types.
 * A tap on a button forwards that single SortType to the target object.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

public class UI_StrengthenBikeSortWindow : MyMonoBehaviour
{
    [SerializeField]
    private GameObject sortParent;

    [SerializeField]
    private GameObject target;

    [SerializeField]
    private GameObject bikeParent;

    [SerializeField]
    private UILabel favoriteOnOff;

    private List<GridBase.SortType> sortList;

    private void OnEnable()
    {
        // The list is rebuilt on every enable, so its contents always match this fixed set.
        this.sortList = new List<GridBase.SortType>
    {
        GridBase.SortType.GetTiming,
        GridBase.SortType.Rarity,
        GridBase.SortType.Level,
        GridBase.SortType.HitPoint,
        GridBase.SortType.Handling,
        GridBase.SortType.Acceleration,
        GridBase.SortType.Defence
    };
        this.createSortList();
    }

    public void createSortList()
    {
        // Existing buttons are removed first, so enabling the object again does not duplicate
        // them.
        this.destroyAllChilds(this.sortParent);
        foreach (GridBase.SortType current in this.sortList)
        {
            UI_FilterItem.createItem(base.gameObject, this.sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_Sort", current);
        }
        UnityLibs.NGUIUtils.reposition(this.sortParent);
    }

    public void onClick_Sort(GridBase.SortType sortType)
    {
        Logger.info("Click => Sort" + (int)sortType);
        // The target's onChangeActiveSort gets a bare SortType here, not a SortInfo, so the
        // receiving method must accept that type.
        this.target.SendMessage("onChangeActiveSort", sortType);
    }
}
