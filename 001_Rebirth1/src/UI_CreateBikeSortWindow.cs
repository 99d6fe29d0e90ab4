/*
 * Rebuilds a bike sort menu on each enable. Each of the five stat sort types becomes a filter item
 * under sortParent. A click comes back to onClick_Sort, which passes the type to the target's
 * onChangeActiveSort.
 */
using Rebirth1.Model;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

public class UI_CreateBikeSortWindow : MyMonoBehaviour
{
	#region 属性
	[SerializeField]
	private GameObject sortParent;	

	[SerializeField]
	private GameObject target;

	private List<GridBase.SortType> sortList;

	#endregion

	#region 初始化
	private void OnEnable()
	{
		#region Sort
		
		sortList = new List<GridBase.SortType>(){
			GridBase.SortType.Rarity,
			GridBase.SortType.HitPoint,
			GridBase.SortType.Handling,
            GridBase.SortType.Acceleration,
            GridBase.SortType.Defence
		};

		
		#endregion
		createSortList ();
	}

	public void createSortList()
	{
		#region 生成列表

		// Earlier items are cleared first, so a repeated enable shows only the new set.
		destroyAllChilds (sortParent);

        foreach (GridBase.SortType type in sortList)
        {
            UI_FilterItem.createItem(gameObject, sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_Sort", type);
        }

		NGUIUtils.reposition (sortParent);

		#endregion
    }

    public void onClick_Sort(GridBase.SortType sortType)
	{
        Logger.info("Click => Sort" + (int)sortType);

        target.SendMessage("onChangeActiveSort", sortType);
    }


    /// <summary>
    /// The favorite handlers only log the click.
    /// </summary>
    public void onClick_FavoriteOn()
    {
		Logger.info ("Click => FavoriteOn");
    }

    public void onClick_FavoriteOff()
    {
        Logger.info("Click => FavoriteOff");
    }
	#endregion
}
