/*
 * Shows what a bike decomposition produced. On entry it reads the decomposed bike and the material
 * list held in gv. It fills a message with the bike's localized name and level and builds one row
 * per material in a scroll view. Confirm or back returns to the top bike menu.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using System.Collections.Generic;

public class UI_Custom_Bike_ResultDecomposition : MenuContents
{
	[SerializeField] private GameObject success = null;
	[SerializeField] private UILabel resultMessage = null;
	[SerializeField] private GameObject scrollView = null;
	[SerializeField] private GameObject materialParent = null;

	private Bike DecomposedBike { get; set; }
	private List<Item> ResultMaterials { get; set; }

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);

		DecomposedBike = UniqueComponent<gv>.Instance.CustomSelectedBike;
		ResultMaterials = UniqueComponent<gv>.Instance.DecomposeMaterials;
		
		success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
		resultMessage.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_ResultComposition_ResultMessage"), Localization.Get(DecomposedBike.Name), DecomposedBike.Level);
		
		createDecomposeMaterialList(ResultMaterials);
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
		startFadeIn();
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		destroyAllChilds(materialParent);
		base.onLeave(handler);
	}

	private void createDecomposeMaterialList(List<Item> list)
	{
		// Cleared first so rows from an earlier entry are not kept; an empty list leaves the view
		// empty.
		destroyAllChilds(materialParent);
		foreach (Item item in list)
		{
			UI_DecomposeResultItem.create(materialParent, item);
		}
		// Called after every row exists, so the scroll is reset against the full list.
		NGUIUtils.resetScroll(scrollView, materialParent);
	}

	public void onClick_Confirm()
	{
		Logger.info("Click => Custom_Bike_ResultDecomposition");
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_TopBike");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopBike", false);
	}
}
