/*
 * Fills a sort panel with one filter button per materia sort type each time the panel is enabled.
 * Each button calls back onClick_MateriaSort, which forwards the chosen type to target as
 * "onChangeActiveSort". The favorite button flips FavoritePrior on the MateriaGrid attached to
 * sortTarget and refreshes the label showing it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

public class UI_StrengthenMateriaSortWindow : MyMonoBehaviour
{
  [SerializeField]
  private GameObject sortParent;
  [SerializeField]
  private GameObject sortTarget;
  [SerializeField]
  private GameObject target;
  [SerializeField]
  private UILabel favoriteValue;
  private List<GridBase.SortType> sortList;

  private void OnEnable()
  {
    // The list is rebuilt on every enable, and the buttons are created in this order.
    this.sortList = new List<GridBase.SortType>()
    {
      GridBase.SortType.GetTiming,
      GridBase.SortType.Rarity,
      GridBase.SortType.Level,
      GridBase.SortType.Category
    };
    this.createSortList();
    this.setFavoriteLabel();
  }

  public void createSortList()
  {
    // Removing the old buttons first keeps repeated enables from stacking duplicates.
    this.destroyAllChilds(this.sortParent);
    using (List<GridBase.SortType>.Enumerator enumerator = this.sortList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        GridBase.SortType current = enumerator.Current;
        UI_FilterItem.createItem(this.gameObject, this.sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_MateriaSort", current);
      }
    }
    NGUIUtils.reposition(this.sortParent);
  }

  public void setFavoriteLabel()
  {
    this.favoriteValue.text = MenuHelper.getFavoriteString(this.sortTarget.GetComponent<MateriaGrid>().FavoritePrior);
  }

  public void onClick_MateriaSort(GridBase.SortType sortType)
  {
    Logger.info("Click => WeaponSort" + (int) sortType);
    this.target.SendMessage("onChangeActiveSort", sortType);
  }

  public void onClick_Favorite()
  {
    Logger.info("Click => FavoriteOn");
    MateriaGrid component = this.sortTarget.GetComponent<MateriaGrid>();
    // The grid holds the only copy of this flag, so the label is re-read from it right after the
    // toggle.
    component.FavoritePrior = !component.FavoritePrior;
    this.setFavoriteLabel();
  }
}
