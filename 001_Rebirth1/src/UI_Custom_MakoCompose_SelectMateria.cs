/*
 * Lists the materia of the equipped weapon for mako composition, with sort, favorite-first and
 * evolve-only options. onEnter rebuilds the fever and materia box widgets and sets up sorting. It
 * then makes sure gv caches the equipped weapon, fetching it first when the cache is missing or
 * stale, before the materia list is requested. The response is sorted and turned into grid items.
 * Picking one stores it in gv as the selected materia and clears the mako stone. An equipped
 * materia needs confirmation in a warning window before the weapon or bike support-item menu
 * opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_MakoCompose_SelectMateria : MenuContents, GetWeaponListener.IEventListener, IGetMateriaListListener
{
	private bool					evolveFilter;
	private List<GridBase.SortType> SortList;
	private string[]				FilterList;
	private MateriaGrid				Grid;
	private List<Rebirth1.Model.Materia>	MateriaList;
	private List<UnityEngine.GameObject>	CreateList;
	[SerializeField]
	private UILabel					sort;
	[SerializeField]
	private UILabel					filter;
	[SerializeField]
	private UnityEngine.GameObject	sortWindow;
	[SerializeField]
	private UnityEngine.GameObject	scrollView;
	[SerializeField]
	private UnityEngine.GameObject	materiaParent;
	[SerializeField]
	private UnityEngine.GameObject	feverParent;
	[SerializeField]
	private Vector3					feverPosition;
	[SerializeField]
	private UnityEngine.GameObject	materiaBoxParent;
	[SerializeField]
	private Vector3					materiaBoxPosition;
	private int						InitializeListCount;
	private int						ListDeleteIndex;
	private int						ListCreateIndex;
	private UnityEngine.Vector3		CreatePosition;
	private bool					DummyIsActive;
	/// <summary>
	/// Created on the first pick of an equipped materia and reused after that; onClick_Back closes
	/// it before leaving the screen.
	/// </summary>
	private UnityEngine.GameObject	MateriaEquipWeaponWindow
	{
		get;
		set;
	}
	
	public override void onEnter( MenuContents.CompleteEventHandler handler )
	{
		base.onEnter( handler );
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		createCommonObject();
		
        SortList = new List<GridBase.SortType>
        {
            GridBase.SortType.GetTiming,
            GridBase.SortType.Sort,                
            GridBase.SortType.Rarity,
            GridBase.SortType.Price,
            GridBase.SortType.Category,
            GridBase.SortType.EffectValue,
            GridBase.SortType.Charge,
			GridBase.SortType.Element,
			GridBase.SortType.Level,
			GridBase.SortType.MaxLevel,              
			GridBase.SortType.AttackElementFire,
			GridBase.SortType.AttackElementThunder,
			GridBase.SortType.AttackElementFreeze,
			GridBase.SortType.AttackElementWater,
			GridBase.SortType.AttackElementAir,
			GridBase.SortType.AttackElementEarth,
			GridBase.SortType.AttackElementGravity,
			GridBase.SortType.AttackElementPoison,
			GridBase.SortType.AttackElementHoly,
			GridBase.SortType.AttackElementNone,
        };
        // The order matters: onSetSort reads IsFilterOn[0] as favorite-first and IsFilterOn[1] as
        // the evolve filter.
        FilterList = new string[]
        {
            "Label_SortFilterWindow_FilterFavorite",
            "Label_SortFilterWindow_FilterEvolve",
        };
		Grid = materiaParent.GetComponent<MateriaGrid>();
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "HaveMateria", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending, false);
		
        UIGrid uiGrid = materiaParent.GetComponent<UIGrid>();
		UIPanel uiPanel = scrollView.GetComponent<UIPanel>();
        // One screenful plus a row of items. For example, a 500-high panel, 120-high cells and 3
        // per line give (4 + 1) * 3 = 15; a maxPerLine of 0 counts as one column.
        InitializeListCount = ((int)(uiPanel.height / uiGrid.cellHeight) + 1) * (uiGrid.maxPerLine == 0 ? 1 : uiGrid.maxPerLine);
		
		// The weapon is fetched again when none is cached or the cached one is not the one now
		// equipped. onGetWeapon then stores it and requests the materia list, so both paths end in
		// onGetMateriaList.
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon == null ||
			UniqueComponent<gv>.Instance.CurrentEquipWeapon.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId)
		{
			RequestHelper.getWeapon(this, UniqueComponent<gv>.Instance.My.EquipWeaponId);
		}
		else
		{
			//武器のマテリアのリストをリクエストする
			RequestHelper.getMateriaList(this);
		}
	}

	public override void onLeave( MenuContents.CompleteEventHandler handler )
	{
        destroyAllChilds(materiaParent);
        SortList   = null;
        MateriaList = null;
        CreateList = null;
		base.onLeave( handler );
	}
	
	private void createCommonObject()
	{
		// Old children are destroyed first, so each entry leaves one fever widget and one box
		// widget.
		destroyAllChilds(feverParent);
		UI_Fever.create(feverParent, feverPosition);
		
		destroyAllChilds(materiaBoxParent);
		UI_CustomBox.create(materiaBoxParent, materiaBoxPosition, UI_CustomBox.CustomType.Materia);
	}
	
	public void onGetWeapon(Weapon weapon)
	{
		Logger.info("===call onGetWeapon===");
		UniqueComponent<gv>.Instance.CurrentEquipWeapon = weapon;
		RequestHelper.getMateriaList(this);
	}

	public void onGetWeaponFailed()
	{
		Logger.error("===call onGetWeaponFailed===");
		CommonErrorHelper.CompleteHandler onComplete = delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		};
		MenuHelper.processCommonError(ErrorCode.Error_Network_Connection_Failed, onComplete);
	}

    //ここでマテリアのリストを獲得し、表示する
    public void onGetMateriaList(List<Materia> list)
    {
		// A response arriving after the screen was hidden builds nothing and does not fade in.
		if (!gameObject.activeSelf)
		{
			return;
		}
		destroyAllChilds(materiaParent);
		
        list.Sort(new System.Comparison<Materia>(Grid.customSort));
        
        // With ListCreateIndex equal to InitializeListCount, the first InitializeListCount items
        // and the last item are created with false as the last argument, and the rest with true.
        // For example, 15 slots and 40 materia give false for indices 0 to 14 and 39.
        ListCreateIndex = InitializeListCount;
        ListDeleteIndex = InitializeListCount;
        CreateList = new List<UnityEngine.GameObject>();
        MateriaList = list;
		
		for( int i = 0; i < list.Count; i++ )
		{
			// With the menu debug setting on, each materia also gets nine extra copies, which are
			// not added to CreateList.
			if (Rebirth1_Debug.cDebugSetting.isMenuDebug)
			{
				const int VIEW_RATE = 9;
				for (int j = 0; j < VIEW_RATE; j++)
				{
					UI_MakoComposeMateriaItem.create( materiaParent, gameObject, list[i], i, false );
				}
			}
			
			if ( i < ListCreateIndex || i == (list.Count - 1) )
			{
				CreateList.Add( UI_MakoComposeMateriaItem.create( materiaParent, gameObject, list[i], i, false ) );
			}
			else
			{
				CreateList.Add( UI_MakoComposeMateriaItem.create( materiaParent, gameObject, list[i], i, true ) );
			}
		}
		
        UnityLibs.NGUIUtils.resetScroll(scrollView, materiaParent);
		// The list cannot be scrolled while a forced tutorial is active.
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
		startFadeIn();
    }
	
	public void onClick_Sort()
	{
		Logger.info( "Click => Custom_Materia_Sort" );
		UniqueComponent<UI_SortFilterWindow>.Instance.open( gameObject, "Label_SortFilterWindow_Title_Materia", SortList, FilterList, GridBase.SortType.AttackPower);
		UniqueComponent<MenuController>.Instance.SetActiveWindow( UniqueComponent<UI_SortFilterWindow>.Instance.gameObject );
	}

	public void onClick_Back()
	{
		Logger.info( "Click => Back Button" );
		if (MateriaEquipWeaponWindow != null && MateriaEquipWeaponWindow.activeSelf)
		{
			MateriaEquipWeaponWindow.SetActive(false);
		}
		else
		{
			UniqueComponent< MenuController >.Instance.back();
		}
	}

	public void onClick_SelectMateriaItem(Materia materia)
	{
		Logger.info( "onClick_MateriaItem() materia.Id=" + materia.Id);
		UniqueComponent< gv >.Instance.CustomSelectedMateria = materia;
		
		// Advances the tutorial by one step before opening the materia detail menu.
		UniqueComponent< UI_Tutorial >.Instance.nextStepCount(1);
		UniqueComponent< MenuController >.Instance.select("Menu_Custom_Materia_Selected", true);
	}
	
	public	void	onChangeActiveSort( GridBase.SortInfo	sortInfo )
	{
		Logger.info( "===call onChangeActiveSort===" );
		onSetSort( sortInfo );
		Grid.Reposition();
	}
	
	public	void	onSetSort(GridBase.SortInfo sortInfo)
	{
		sort.text = UI_FilterItem.getLabel(sortInfo.Type1);
		Grid.SortInfoData = sortInfo;
		// Both filter switches are reapplied on every sort change, so a sort also carries the
		// window's current favorite and evolve settings.
		Grid.FavoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1])
		{
			Grid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		}
		else
		{
			Grid.MateriaFilter = GridBase.MateriaFilterType.All;
		}
	}
	
	public void	onChangeFavoritePrior()
	{
		Logger.info( "===call onChangeFavoritePrior===" );
		// Hides the sort window and flips favorite-first directly on the grid, without going
		// through the sort window's switches.
		sortWindow.SetActive(false);
		MateriaGrid grid = materiaParent.GetComponent<MateriaGrid>();
		grid.FavoritePrior = !grid.FavoritePrior;
        grid.Reposition();
	}
	
    public void selectMateriaItem(UI_MakoComposeMateriaItem item)
    {
        Logger.info("===call selectMateriaItem===");
        
        UniqueComponent< gv >.Instance.MakoComposeSelectedMateria = item.MateriaData;
        UniqueComponent< gv >.Instance.MakoComposeSelectedMakoStone = null;
        
		// An equipped materia shows a warning with its localized name and level. Moving on then
		// waits for the window's execute button, which calls nextMenu.
		if (item.MateriaData.IsEquipped)
		{
			string message = string.Format( Localization.Get("Message_Menu_Custom_Materia_Common_WeaponEquipedWarning"), Localization.Get( item.MateriaData.Name ), item.MateriaData.Level);
			string button = Localization.Get("Label_Menu_Custom_Materia_Common_WindowButtonSelect");
			if (MateriaEquipWeaponWindow == null)
			{
				MateriaEquipWeaponWindow = UI_MateriaEquipWeaponWindow.create(gameObject, gameObject, item.MateriaData, message, button);
			}
			else
			{
				UI_MateriaEquipWeaponWindow window = MateriaEquipWeaponWindow.GetComponent<UI_MateriaEquipWeaponWindow>();
				window.setMessage(message, button);	
				window.setData(item.MateriaData);
			}
		}
		else
		{
			nextMenu();
		}
    }
	
	public void onClick_MateriaEquipWeaponWindowExecute()
	{
		nextMenu();
	}
	
	private void nextMenu()
	{
		// The weapon or bike path follows whether a weapon is selected in gv. If that menu is the
		// one reached before, back returns to it rather than selecting it anew.
		string nextMenu = UniqueComponent<gv>.Instance.CustomSelectedWeapon!=null?"Menu_Custom_Weapon_MakoComposeSupportItem":"Menu_Custom_Bike_MakoComposeSupportItem";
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
