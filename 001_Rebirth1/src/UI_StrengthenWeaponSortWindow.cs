/*
 * Fills a sort panel with five weapon sort buttons each time it is enabled and forwards each
 * choice to target as "onChangeActiveSort". Unlike the materia sort window, it holds no favorite
 * state, and its two favorite handlers only write a log line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

public class UI_StrengthenWeaponSortWindow : MyMonoBehaviour
{
  [SerializeField]
  private GameObject sortParent;
  [SerializeField]
  private GameObject target;
  [SerializeField]
  private GameObject weaponParent;
  [SerializeField]
  private UILabel favoriteOnOff;
  private List<GridBase.SortType> sortList;

  private void OnEnable()
  {
    this.sortList = new List<GridBase.SortType>()
    {
      GridBase.SortType.GetTiming,
      GridBase.SortType.Rarity,
      GridBase.SortType.Level,
      GridBase.SortType.AttackPower,
      GridBase.SortType.AttackingSpeed
    };
    this.createSortList();
  }

  public void createSortList()
  {
    // Each old button is hidden immediately because its destruction is deferred. Without this,
    // stale buttons would still be visible next to the new ones.
    foreach (Transform child in this.sortParent.transform)
    {
      child.gameObject.SetActive(false);
      DelayedDestroy.destroy(child.gameObject, 0.0f);
    }
    using (List<GridBase.SortType>.Enumerator enumerator = this.sortList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        GridBase.SortType current = enumerator.Current;
        UI_FilterItem.createItem(this.gameObject, this.sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_WeaponSort", current);
      }
    }
    // Repositioning after creation lays the fresh buttons out in list order.
    NGUIUtils.reposition(this.sortParent);
  }

  public void onClick_WeaponSort(GridBase.SortType sortType)
  {
    Logger.info("Click => WeaponSort" + (int) sortType);
    this.target.SendMessage("onChangeActiveSort", sortType);
  }

  public void onClick_FavoriteOn()
  {
    Logger.info("Click => FavoriteOn");
  }

  public void onClick_FavoriteOff()
  {
    Logger.info("Click => FavoriteOff");
  }
}
