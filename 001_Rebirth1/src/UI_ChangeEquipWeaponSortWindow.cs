/*
 * Sort and favourite panel for the weapon equip screen. Each time it is enabled, it rebuilds one
 * UI_FilterItem per sort type under sortParent, and its button handlers forward the player's
 * choices to target through SendMessage. target is expected to handle onChangeActiveSort,
 * onClick_SortPriorFavoriteOn and onClick_SortPriorFavoriteOff.
 */
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

/// <summary>
/// 武器の装備変更画面。ソート＆フィルタ
/// </summary>
public class UI_ChangeEquipWeaponSortWindow : MyMonoBehaviour {
	/// <summary>
	/// ソートの親オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject sortParent;
	
	/// <summary>
	/// 変化させるオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject target;
	
	/// <summary>
	/// 武器
	/// </summary>
	[SerializeField]
	private GameObject weaponParent;

	/// <summary>
	/// お気に入り表示後ON,OFF
	/// </summary>
	[SerializeField]
	private UILabel favoriteOnOff;
	
	/// <summary>
	/// ソートの候補
	/// </summary>
	private List<GridBase.SortType> sortList;

	/// <summary>初期化処理</summary>
	private void OnEnable() {
		// ソート
		this.sortList = new List<GridBase.SortType>(){
			GridBase.SortType.GetTiming,
			GridBase.SortType.Rarity,
			GridBase.SortType.Level,
			GridBase.SortType.AttackPower,
			GridBase.SortType.AttackingSpeed
		};
		// Runs on every enable, so the items match sortList each time the window opens.
		this.createSortList ();
	}
	
	/// <summary>
	/// ソート表示をリセットして再度追加する
	/// </summary>
	public void createSortList() {
		// 候補をリセットする
		// Deleteじゃ間に合わないが...
		foreach (Transform child in this.sortParent.transform) {
			// UIは即呼ばれるので一応呼んでおく
			child.gameObject.SetActive(false);
			// 遅延させて呼ぶ
			DelayedDestroy.destroy(child.gameObject, 0.0f);
		}
		
		// Old children are only deactivated and queued for destruction, so the new items are
		// created alongside them until the queued destroys run.
		foreach (GridBase.SortType types in this.sortList) {
			// Each item calls onClick_WeaponSort on this object with its own sort type.
			UI_FilterItem.createItem(this.gameObject, this.sortParent, "Prefabs/UI/UI_WeaponFilterItem", "onClick_WeaponSort", types);
		}
		
		// ウィンドウのリポジション
		UnityLibs.NGUIUtils.reposition(this.sortParent);
	}

	/// <summary>
	/// 武器ソート
	/// </summary>
	public void
	onClick_WeaponSort(GridBase.SortType sortType)
	{
		Logger.info ("Click => WeaponSort" + (int)sortType);
		this.target.SendMessage("onChangeActiveSort", sortType);
	}
	
	/// <summary>
	/// お気に入りを優先表示する
	/// </summary>
	public void
	onClick_FavoriteOn()
	{
		Logger.info ("Click => FavoriteOn");
		this.target.SendMessage("onClick_SortPriorFavoriteOn");
	}
	
	/// <summary>
	/// お気に入りの区別をしない
	/// </summary>
	public void
	onClick_FavoriteOff()
	{
		Logger.info ("Click => FavoriteOff");
		this.target.SendMessage("onClick_SortPriorFavoriteOff");
	}
}
