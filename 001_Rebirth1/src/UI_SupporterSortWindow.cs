/*
 * Lists the supporter sort options as buttons and forwards the chosen sort type to a target
 * object. The list is rebuilt each time the window is enabled, and closing only deactivates it.
 */
using System.Collections.Generic;
using static GridBase;
using UnityEngine;

public class UI_SupporterSortWindow : MyMonoBehaviour
{
	[SerializeField]
	private GameObject filterParent;
	
	[SerializeField]
	private GameObject target;

	private List<SortType> sortList;

	private void OnEnable() {
		this.sortList = new List<SortType>
			{
				// ソートリスト
				SortType.RecentlyUsed,
				SortType.WaitTime
			};
		createFilterList();
	}
	
	/// <summary>
	/// ソートリスト作成
	/// </summary>
	public void createFilterList ()
	{
		// 削除
		foreach (Transform child in this.filterParent.transform)
		{
			child.gameObject.SetActive (false); // 非アクティブにしないとボタンをクリックしてしまう
			DelayedDestroy.destroy (child.gameObject);
		}
		
		// 追加
		foreach (SortType sortList in this.sortList)
		{
			// Each item calls onClick_SupporterSort on this window with its own sort type.
			UI_FilterItem.createItem (this.gameObject, this.filterParent, "Prefabs/UI/UI_SupporterSortItem", "onClick_SupporterSort", sortList);
		}
		UnityLibs.NGUIUtils.resetScroll (this.filterParent, this.filterParent);
	}
	
	// ソートボタンクリック
	public void onClick_SupporterSort (SortType sortType)
	{
		Logger.info ("Click => SupporterSort" + (int)sortType);
		// The target receives the sort type by SendMessage, so it needs an onChangeActiveSort
		// method.
		target.SendMessage ("onChangeActiveSort", sortType);
	}
	
	// ウィンドウ：閉じるボタン
	public void onClick_BackButton ()
	{
		Logger.info ("Click => Sort BackButton");
		gameObject.SetActive (false);
	}
}
