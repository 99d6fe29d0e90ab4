/*
 * Lists the player's mako stones or mako stone crumbs for mako composition, depending on a flag in
 * gv, with sort and filter controls. onEnter sets up sorting and the size of the first screenful,
 * then requests the list. Either response builds the items through createMaterialList and fades
 * in. Picking an item stores it in gv as the selected mako stone, clears any selected materia, and
 * moves on to the weapon or bike support-item menu, depending on which of the two is selected in
 * gv.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_MakoCompose_SelectMakoStone : MenuContents, GetMakoStoneListListener.IEventListener, GetMakoStoneCrumbListListener.IEventListener
{
	[SerializeField]
	private GameObject scrollView;
	[SerializeField]
	private GameObject materialParent;
	[SerializeField]
	private GameObject filterWindow;
	[SerializeField]
	private UILabel filter;
	[SerializeField]
	private GameObject  sortWindow;
	[SerializeField]
	private UILabel sortLabel;
	[SerializeField]
	private UILabel helpLabel;
	
	private List<GridBase.SortType> SortList;
    private MaterialGrid Grid;

    private List<Item> ItemList;
    private List<GameObject> CreateList;
	
    int						InitializeListCount;
    private int				ListDeleteIndex;
    private int				ListCreateIndex;
    private Vector3         CreatePosition;
	private bool DummyIsActive;

	public override void onEnter( CompleteEventHandler handler )
	{
		base.onEnter( handler );

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		
		SortList = new List<GridBase.SortType>
		{
			GridBase.SortType.GetTiming,
			GridBase.SortType.Rarity,
			GridBase.SortType.Name,
			GridBase.SortType.Price,
			GridBase.SortType.Category,
			GridBase.SortType.Count,
		};
		Grid = materialParent.GetComponent<MaterialGrid>();
		// The grid is limited to the InPossession filter before any list arrives.
		Grid.MaterialAllFilter = GridBase.MaterialAllFilterType.InPossession;
		//ソートの初期設定を送る
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "HaveMaterial", GridBase.SortType.Rarity, GridBase.OrderType.Ascending, false);
		
        UIGrid uiGrid = materialParent.GetComponent<UIGrid>();
		UIPanel uiPanel = scrollView.GetComponent<UIPanel>();
        // The number of items in one screenful plus one row: the visible rows rounded down, plus
        // one, times the items per row, with a maxPerLine of 0 counted as one column. A 500-high
        // panel with 120-high cells and 3 per line gives (4 + 1) * 3 = 15.
        InitializeListCount = ((int)(uiPanel.height / uiGrid.cellHeight) + 1) * (uiGrid.maxPerLine == 0 ? 1 : uiGrid.maxPerLine);
		
		if (UniqueComponent<gv>.Instance.IsMakoComposeMakoStone)
		{
			//マコストーンのリストをリクエストする
			helpLabel.text = Localization.Get("Label_Menu_Custom_MakoCompose_HelpSelectMakoStone");
			RequestHelper.getMakoStoneList(this);
		}
		else
		{
			//マコストーンクラムのリストをリクエストする
			helpLabel.text = Localization.Get("Label_Menu_Custom_MakoCompose_HelpSelectMakoStoneCrumb");
			RequestHelper.getMakoStoneCrumbList(this);
		}
		
		
	}

	public override	void	onLeave( CompleteEventHandler handler )
	{
        destroyAllChilds(materialParent);
		SortList = null;
        ItemList = null;
        CreateList = null;
		base.onLeave( handler );
	}

	public void onGetMakoStoneList(List<Item> list)
	{
		Logger.info( "===call onGetMakoStoneList===" );
        createMaterialList(list);
		startFadeIn();
	}
	public	void	onGetMakoStoneListFailed()
	{
		Logger.error( "===call onGetMakoStoneListFailed===" );
		CommonErrorHelper.CompleteHandler onComplete = (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		};
		MenuHelper.processCommonError(ErrorCode.Error_Network_Connection_Failed, onComplete);
	}
	
	public void onGetMakoStoneCrumbList(List<Item> list)
	{
		Logger.info( "===call onGetMakoStoneCrumbList===" );
        createMaterialList(list);
		startFadeIn();
	}
	public	void	onGetMakoStoneCrumbListFailed()
	{
		Logger.error( "===call onGetMakoStoneCrumbListFailed===" );
		CommonErrorHelper.CompleteHandler onComplete = (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
			return;
		};
		MenuHelper.processCommonError(ErrorCode.Error_Network_Connection_Failed, onComplete);
	}
	
    private void createMaterialList(List<Item> list)
    {
		// A response that arrives after this screen was hidden builds nothing.
		if (!gameObject.activeSelf)
		{
			return;
		}
		destroyAllChilds(materialParent);
		
        // Sorted with the grid's own comparison, so the first order follows the grid's current
        // sort settings.
        list.Sort(new System.Comparison<Item>(Grid.customSort));
		
        ListCreateIndex = 0;
        ListDeleteIndex = InitializeListCount;
        CreateList      = new List<GameObject>();
        ItemList        = list;
		
		{
			for( int i = 0; i < list.Count; i++ )
			{
				// ListCreateIndex counts up to InitializeListCount and then stops. So the first
				// InitializeListCount items and the last item are created with false as the last
				// argument, and all others with true.
				if ( ListCreateIndex < InitializeListCount || i == (list.Count - 1) )
				{
					CreateList.Add( UI_MakoComposeMakoStoneItem.create( materialParent, gameObject, list[i], i, false ) );
				}
				else
				{
					CreateList.Add( UI_MakoComposeMakoStoneItem.create( materialParent, gameObject, list[i], i, true ) );
				}
				if (ListCreateIndex < InitializeListCount)
				{
					ListCreateIndex++;
				}
			}
					
		}
        UnityLibs.NGUIUtils.resetScroll(scrollView, materialParent);
        // Resets the filter to All, which also hides the filter window and updates its label, then
        // repositions the grid once the new items are in.
        onChangeActiveFilter( GridBase.MaterialFilterType.All );
        Grid.Reposition();
    }
	
	public void onClick_Filter()
	{
		Logger.info( "Click => Custom_Material_Filter" );
		filterWindow.gameObject.SetActive( true );
		UniqueComponent<MenuController>.Instance.SetActiveWindow( filterWindow );
	}

	public void onChangeActiveFilter( GridBase.MaterialFilterType filterType )
	{
		filterWindow.gameObject.SetActive( false );
		filter.text = UI_FilterItem.getLabel( filterType );
		MaterialGrid grid = materialParent.GetComponent<MaterialGrid>();
        grid.MaterialFilter = filterType;
        grid.Reposition();
    }

	public void onClick_Back()
	{
		// Back first closes an open filter window; only when that window is closed does it leave
		// the screen.
		if (!filterWindow.gameObject.activeSelf)
		{
			UniqueComponent< MenuController >.Instance.back();
        }
        else
        {
            filterWindow.gameObject.SetActive(false);
        }
	}

	public void onClick_Sort()
	{
		Logger.info( "Click => Custom_Material_Sort" );
		UniqueComponent<UI_SortFilterWindow>.Instance.open( gameObject, "Label_SortFilterWindow_Title_Material", SortList, null, GridBase.SortType.None);
		UniqueComponent<MenuController>.Instance.SetActiveWindow( UniqueComponent<UI_SortFilterWindow>.Instance.gameObject );
	}

	public void onChangeActiveSort( GridBase.SortInfo sortInfo )
	{
		Logger.info( "===call onChangeActiveSort===" );
		onSetSort( sortInfo );
		Grid.Reposition();
	}
	
	/// <summary>
	/// Only stores the sort and its label; onChangeActiveSort adds the grid repositioning.
	/// </summary>
	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
	}
    public void selectMateriaItem(UI_MakoComposeMakoStoneItem item)
    {
        Logger.info("===call selectMateriaItem===");
        
        UniqueComponent<gv>.Instance.MakoComposeSelectedMateria = null;
        UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone = item.MaterialData;
		string nextMenu = UniqueComponent<gv>.Instance.CustomSelectedWeapon!=null?"Menu_Custom_Weapon_MakoComposeSupportItem":"Menu_Custom_Bike_MakoComposeSupportItem";
		// When the support-item menu is the one this screen was reached from, back returns to it
		// instead of selecting it again.
		if (UniqueComponent<MenuController>.Instance.BeforeMenuName == nextMenu)
		{
			UniqueComponent<MenuController>.Instance.back();
		}
		else
		{
	        UniqueComponent<MenuController>.Instance.select(nextMenu, true);
		}
    }
}
