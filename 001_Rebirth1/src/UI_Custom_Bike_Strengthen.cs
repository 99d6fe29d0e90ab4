/*
 * Runs the bike strengthening menu: it shows a strengthen preview, checks gil, materials and
 * ticket counts, and sends the strengthen request. Entering the menu calls preComposition, which
 * fetches or reuses a cached preview for single or bulk mode; onPreComposition then builds the
 * status panel and material icons. Update fetches each material's item data one request at a time,
 * and coroutineGetConsumptionItemList waits for that walk to finish before asking for ticket
 * counts. onGetConsumptionItemList computes the shortage flags that the execute and process-select
 * buttons check. A confirmed request plays a timed effect in Update before the menu switches to
 * the result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Rebirth1.Model;
using Rebirth1.Network;

public partial class UI_Custom_Bike_Strengthen : MenuContents
	, GetItemListener.IEventListener
	, StrengthenBikeListener.IEventListener
	, PreCompositionListener.IEventListener
	, GetConsumptionItemListListener.IEventListener
{
	private enum WindowKind{
		Initial,
		ProcessSelect
	};

	/// <summary>
	/// Shows only the window of the given kind; windowList is indexed by WindowKind.
	/// </summary>
	private void changeWindow(WindowKind kind)
	{
		for (int i = 0; i < windowList.Length; i++)
		{
			if (windowList[i] != null)
			{
				windowList[i].SetActive(i == (int)kind);
			}
		}
	}

	/// <summary>
	/// The three ways a strengthen can be paid for; the chosen value is kept in SelectedProcess so
	/// a retried request uses the same way.
	/// </summary>
	private enum ProcessSelectType{
		NeedMaterial,
		StrengthenTicket,
		StrengthenMaterialTicket
	};

	/// <summary>
	/// Positions in the initial-window ticket arrays; setInitialWindow fills slots 0, 1 and 2 in
	/// this same order.
	/// </summary>
	private enum TicketKind{
		StrengthenMaterialTicket,
		BikeStrengthenTicket,
		StrengthenTicket
	}

	[SerializeField] private GameObject		bikeStatusParent;
	/// <summary>
	/// Status panel built by setBikeData; each rebuild destroys the old one under bikeStatusParent
	/// first.
	/// </summary>
	private UI_BikeStatus	bikeStatus;
	
	[SerializeField] private UILabel		successValue;
	[SerializeField] private UILabel		costValue;
	[SerializeField] private GameObject		materialScrollView;
	[SerializeField] private GameObject		materialParent;
	[SerializeField] private UI_ScrollSign 	scrollsign;

	[SerializeField] private UIToggle	    bulkComposition;

	[SerializeField] private GameObject		feverParent;
	/// <summary>
	/// Local position at which the fever gauge is created under feverParent.
	/// </summary>
	[SerializeField] private Vector3		feverPosition;

	[SerializeField] private	GameObject		direction;
	/// <summary>
	/// Length of the strengthen effect in seconds; Update compares it, multiplied by 1000, with the
	/// stopwatch's milliseconds, so the default 10 ends the effect after 10000 ms.
	/// </summary>
	[SerializeField] private	float			directionSecond = 10;
	
	[SerializeField] UISprite[] 	initialWindowTicketIcons;
	[SerializeField] UISprite[]	 	initialWindowTicketIconBackgrounds;
	[SerializeField] UISprite[]	 	initialWindowTicketRarities;
	[SerializeField] UILabel[]		initialWindowTicketCountValues;

	[SerializeField] UILabel buttonLabel;
	[SerializeField] UISprite[] buttonSpriteList;

	[SerializeField] private UIButton	bulkButton;
	[SerializeField] private UILabel	bulkLabel;

	[SerializeField] GameObject[]	windowList;

	[SerializeField] UISprite[] processSelectWindowTicketIcons;
	[SerializeField] UISprite[] processSelectWindowTicketIconBackgrounds;
	[SerializeField] UISprite[] processSelectWindowTicketRarities;
	[SerializeField] UILabel[] processSelectWindowTicketCountValues;

	[SerializeField] UILabel processSelectWindowStrengthenMaterialTicketNeedCountValue;

	[SerializeField] UIGrid shortageGrid;
	[SerializeField] GameObject[] shortageItemList;
	[SerializeField] UILabel[] shortageItemNames;
	[SerializeField] UILabel[] shortageItemCounts;
	[SerializeField] UILabel shortageItemGil;
	[SerializeField] GameObject notShortageDescription;
	[SerializeField] UILabel descriptionStrengthenMaterialTicket;
	[SerializeField] UILabel descriptionNotUseTicket;

	[SerializeField] UISprite[] strengthenMaterialTicketButtonSpriteList;
	[SerializeField] UISprite[] strengthenTicketButtonSpriteList;
	[SerializeField] UISprite[] notUseTicketButtonSpriteList;

	private Rebirth1.Model.Bike	BikeData{get; set;}
	private Item Ticket{get; set;}

	private bool IsFadeIn{get; set;}

	private List<GameObject> MaterialObjectList{get; set;}
	/// <summary>
	/// Item data cached by material item id for the whole visit to this menu; onEnter replaces it,
	/// while setBikeData keeps it, so a mode switch reuses fetched items.
	/// </summary>
	private Dictionary<string, Item> MaterialDataDictionary{get; set;}
	/// <summary>
	/// Cursor into MaterialObjectList for the sequential item fetch in Update; it reaching the
	/// list's Count means every icon has been handled.
	/// </summary>
	private int	GetMaterialIndex{get; set;}
	/// <summary>
	/// True while a getItem reply is outstanding, so Update never starts a second request at the
	/// same time.
	/// </summary>
	private bool IsMaterialDataGetting{get; set;}
	/// <summary>
	/// Item id of the outstanding request, used as the cache key when onGetItem stores the reply.
	/// </summary>
	private string GetItemRequestId{get; set;}
	private bool IsRunDirection{get; set;}
	private GameObject DirectionObject{get; set;}
	private Stopwatch DirectionStopwatch{get; set;}

	private long BikeStrengthenTicket{get; set;}
	private long StrengthenTicket{get; set;}
	private long StrengthenMaterialTicket{get; set;}
	/// <summary>
	/// Sum over all short materials of (needed minus owned), computed in onGetConsumptionItemList.
	/// </summary>
	private long StrengthenMaterialTicketUseCount{get; set;}

	private bool IsGilShort{get; set;}
	private bool IsMaterialShort{get; set;}
	private bool IsStrengthenMaterialTicketShort{get; set;}
	private long StrengthenMaterialTicketNeedCount{get; set;}

	/// <summary>
	/// Chooses the NowLoading overlay (fresh server request) or the lighter GlobalFilter (cached
	/// preview) while ticket counts load.
	/// </summary>
	private bool IsDispNowLoading{get; set;}

	private ProcessSelectType SelectedProcess{get; set;}

	void Awake()
	{
		// Sets up the bulk button's label colour once when the component wakes;
		// onGetConsumptionItemList later enables or disables the button.
		UI_ButtonLabelColor.setActive(this.bulkButton, true, false);
	}

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

		// The bike chosen on the previous menu; every request and message on this screen refers to
		// it.
		this.BikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
		this.Ticket = null;

		// A fresh cache on each entry means item counts are re-fetched every time the menu is
		// opened.
		this.MaterialObjectList = new List<GameObject>();
		this.MaterialDataDictionary = new Dictionary<string, Item>();
		this.GetMaterialIndex = 0;
		this.IsMaterialDataGetting = false;

		this.IsFadeIn = false;

		this.setExecuteButtonLabel( UniqueComponent<gv>.Instance.IsBulkStrengthen );

		// Keeps the toggle in step with the stored mode, so the screen reopens in the mode last
		// used.
		this.bulkComposition.isChecked =  UniqueComponent<gv>.Instance.IsBulkStrengthen;
		this.preComposition( UniqueComponent<gv>.Instance.IsBulkStrengthen );

		this.changeWindow(WindowKind.Initial);
	}

	void setExecuteButtonLabel( bool isChecked )
	{
		this.buttonLabel.text = Localization.Get( isChecked ? "Label_Menu_Custom_Bike_Strengthen_Execute_Bulk" : "Label_Menu_Custom_Bike_Strengthen_Execute");
	}

	void preComposition( bool isBulk )
	{
		// Storing the mode first matters: onPreComposition and getPreCompositionResponse read
		// IsBulkStrengthen to pick the cache slot.
		UniqueComponent<gv>.Instance.IsBulkStrengthen = isBulk;

		// Slot 0 caches the single preview and slot 1 the bulk preview; a null slot means that
		// mode has not been fetched yet.
		if( UniqueComponent<gv>.Instance.PreCompositionResult[ isBulk ? 1 : 0 ] == null )
		{
			Dictionary<string, object> option = null;
			if( isBulk )
			{
				option = new Dictionary<string, object>();
				option["is_bulk"] = 1;
			}

			// Only a real server request gets the full loading overlay; the cached path below sets
			// false, and the coroutine then shows GlobalFilter instead.
			this.IsDispNowLoading = true;

			RequestHelper.preComposition(this, this.BikeData.Id, GameEnum.CustomCategory.Bike, GameEnum.CustomExecuteType.Strengthen, option);
		}
		else
		{
			this.IsDispNowLoading = false;
			// Replays the cached preview through the normal success path, so both paths rebuild
			// the screen in the same way.
			onPreComposition( UniqueComponent<gv>.Instance.PreCompositionResult[ isBulk ? 1 : 0 ] );
		}
	}

	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		// Material icons and the fever gauge are created on each preview, so they are cleared on
		// leave.
		this.destroyAllChilds(this.materialParent);
		this.destroyAllChilds(this.feverParent);
		base.onLeave(handler);
	}

	private void createCommonObject()
	{
		this.destroyAllChilds(this.feverParent);
		UI_Fever.create(this.feverParent, this.feverPosition, this.gameObject);
	}

	private void setInitialWindow()
	{
		if (!string.IsNullOrEmpty( UniqueComponent<gv>.Instance.StrengthenMaterialTicketAssetName ) )
		{
			// Icons load only when an asset name is known, but the background and rarity sprites
			// are set either way.
			AssetBundleHelper.Instance.loadIcon( this.initialWindowTicketIcons[0].gameObject, UniqueComponent<gv>.Instance.StrengthenMaterialTicketAssetName,null, null);
		}
		UnityLibs.NGUIUtils.setSprite( this.initialWindowTicketIconBackgrounds[0], global::MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.StrengthenMaterialTicketRarity, UniqueComponent<gv>.Instance.StrengthenMaterialTicketIconBackground ) );
		this.initialWindowTicketRarities[0].spriteName = global::MenuHelper.getRaritySpriteName( UniqueComponent<gv>.Instance.StrengthenMaterialTicketRarity );

		if (!string.IsNullOrEmpty( UniqueComponent<gv>.Instance.BikeStrengthenTicketAssetName ) )
		{
			AssetBundleHelper.Instance.loadIcon( this.initialWindowTicketIcons[1].gameObject, UniqueComponent<gv>.Instance.BikeStrengthenTicketAssetName,null, null);
		}
		UnityLibs.NGUIUtils.setSprite( this.initialWindowTicketIconBackgrounds[1], global::MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.BikeStrengthenTicketRarity, UniqueComponent<gv>.Instance.BikeStrengthenTicketIconBackground ) );
		this.initialWindowTicketRarities[1].spriteName = global::MenuHelper.getRaritySpriteName( UniqueComponent<gv>.Instance.BikeStrengthenTicketRarity );

		if (!string.IsNullOrEmpty( UniqueComponent<gv>.Instance.StrengthenTicketAssetName ) )
		{
			AssetBundleHelper.Instance.loadIcon( this.initialWindowTicketIcons[2].gameObject, UniqueComponent<gv>.Instance.StrengthenTicketAssetName,null, null);
		}
		UnityLibs.NGUIUtils.setSprite( this.initialWindowTicketIconBackgrounds[2], global::MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.StrengthenTicketRarity, UniqueComponent<gv>.Instance.StrengthenTicketIconBackground ) );
		this.initialWindowTicketRarities[2].spriteName = global::MenuHelper.getRaritySpriteName( UniqueComponent<gv>.Instance.StrengthenTicketRarity );
	}

	private PreCompositionResponse getPreCompositionResponse()
	{
		// Picks the cache slot for the current mode: 1 for bulk, 0 for single.
		var index = UniqueComponent<gv>.Instance.IsBulkStrengthen ? 1 : 0;

		// A bulk preview whose resulting level is 0 is replaced by the single preview; for
		// example, bulk on with PreBikeResult.Level 0 makes cost, materials and the requested
		// level come from slot 0.
		if( (index == 1) && (UniqueComponent<gv>.Instance.PreCompositionResult[index].PreBikeResult.Level == 0) )
		{
			index = 0;
		}

		return UniqueComponent<gv>.Instance.PreCompositionResult[index];
	}

	// 錬成前情報取得成功
	public void onPreComposition(PreCompositionResponse response)
	{
		Logger.info( "===call onPreComposition===" );

		if(UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial())
		{
			// 【チュートリアルログ】カスタマイズ錬成画面に遷移
			RequestHelper.logging(GameEnum.TutorialLogValue.SelectStrengthenBike);
		}

		// Stores the reply in the current mode's slot before getPreCompositionResponse reads the
		// slots, which may fall back to slot 0.
		UniqueComponent<gv>.Instance.PreCompositionResult[ UniqueComponent<gv>.Instance.IsBulkStrengthen ? 1 : 0 ] = response;

		this.setInitialWindow();
		this.setBikeData(this.getPreCompositionResponse());
		this.createCommonObject();

		this.startFadeInCustom();
	}

	private void setBikeData(PreCompositionResponse response)
	{
		// Published for other menus through gv; it is always the resolved preview's PreBikeResult.
		UniqueComponent<gv>.Instance.CustomBikeAddValue = response.PreBikeResult;

		this.destroyAllChilds(this.bikeStatusParent);
		var go = UI_BikeStatus.create( this.gameObject, this.bikeStatusParent, this.BikeData, response.PreBikeResult, false, false, false, UI_BikeStatus.DefaultTab.BaseStatus, 0, 0 );
		this.bikeStatus = go.GetComponent<UI_BikeStatus>();
		go.transform.localPosition = Vector3.zero;

		// The great-success chance from the preview; onChargeFeverGauge later overwrites this
		// text.
		this.successValue.text = string.Format( "{0}%", response.GreatSuccessProb );

		costValue.text = global::MenuHelper.getGilString(response.PreBikeResult.StrengthenCost);
		// The cost colour comes from the helper given only the cost.
		costValue.color = global::MenuHelper.getNecessaryCostTextColor(response.PreBikeResult.StrengthenCost);


		// Rebuilding the icons restarts the fetch walk at index 0; ids already cached are applied
		// at once here, and Update answers them from the cache without a request.
		this.destroyAllChilds(this.materialParent);
		this.MaterialObjectList = new List<GameObject>();
		this.GetMaterialIndex = 0;
		this.IsMaterialDataGetting = false;
		foreach(var material in response.PreBikeResult.StrengthenMaterials)
		{
			// Entries with an empty ItemId get no icon, so MaterialObjectList can be shorter than
			// StrengthenMaterials.
			if(!string.IsNullOrEmpty(material.ItemId))
			{
				var obj = UI_StrengthenMaterialItem.create(this.materialParent, this.gameObject, material);
				if (this.MaterialDataDictionary.ContainsKey(material.ItemId))
				{
					obj.GetComponent<UI_StrengthenMaterialItem>().setItemData(this.MaterialDataDictionary[material.ItemId]);
				}
				this.MaterialObjectList.Add(obj);
			}
		}

		UnityLibs.NGUIUtils.resetScroll(this.materialScrollView,this.materialParent);

		this.scrollsign.startDisp();

		// Ticket counts are requested only after the material walk ends, because the shortage
		// maths needs every material's count in the cache.
		this.StartCoroutine( coroutineGetConsumptionItemList() );
	}

	private void Update()
	{
		// Advances the material walk one icon per step: it starts only when no request is
		// outstanding and unvisited icons remain.
		if( this.MaterialObjectList != null && this.MaterialObjectList.Count > this.GetMaterialIndex && !this.IsMaterialDataGetting )
		{
			this.IsMaterialDataGetting = true;
			this.GetItemRequestId = this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_StrengthenMaterialItem>().MaterialId;
			if (!this.MaterialDataDictionary.ContainsKey(this.GetItemRequestId))
			{
				RequestHelper.getItem( this, this.GetItemRequestId);
			}
			else
			{
				// A cache hit calls onGetItem synchronously, which advances the cursor, so cached
				// items cost one frame each.
				this.onGetItem(this.MaterialDataDictionary[this.GetItemRequestId]);
			}
		}

		if( this.IsRunDirection )
		{
			// The effect ends when the stopwatch passes directionSecond or on any left-button or
			// touch press, whichever comes first.
			if( ( ( this.DirectionStopwatch != null ) && ( this.DirectionStopwatch.ElapsedMilliseconds >= this.directionSecond * 1000 ) ) || Input.GetMouseButtonDown( 0 ) )
			{
				this.endDirection();
			}
		}
	}

	public void onGetItem(Item response)
	{
		Logger.info( "===onGetitem===" );
		// A reply whose icon no longer exists is ignored.
		if( this.MaterialObjectList == null || this.GetMaterialIndex >= this.MaterialObjectList.Count
			|| this.MaterialObjectList[ this.GetMaterialIndex ] == null )
		{
			return;
		}

		// The reply fills the icon at the cursor and the cache under the requested id, then the
		// cursor moves on and the next request is allowed.
		this.MaterialObjectList[ this.GetMaterialIndex ].GetComponent<UI_StrengthenMaterialItem>().setItemData(response);
		this.MaterialDataDictionary[ this.GetItemRequestId ] = response;

		this.GetMaterialIndex++;
		this.IsMaterialDataGetting = false;
	}

	public void onGetItemFailed()
	{
		Logger.info( "===onGetItemFailed===" );

		// A failed fetch still advances the cursor but stores nothing, so that id stays out of the
		// cache and the shortage check counts its whole required amount as missing.
		this.GetMaterialIndex++;
		this.IsMaterialDataGetting = false;
	}

	private string getAddValueText(long value)
	{
		if (value > 0)
		{
			return "+" + value;
		}
		else if (value < 0)
		{
			return value.ToString();
		}

		return string.Empty;
	}

	// 錬成前情報取得失敗
	public void onPreCompositionFailed(int errorCode)
	{
		Logger.info( "===call onPreCompositionFailed===" );

		// A Retry choice repeats the preview request in the current mode; a Title choice returns
		// to the title scene.
		MenuHelper.processCommonError(
			errorCode,
			delegate(CommonErrorHelper.Type type){
				if(type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
				else if(type == CommonErrorHelper.Type.Retry)
				{
					this.preComposition( UniqueComponent<gv>.Instance.IsBulkStrengthen );
				}
			}
		);
	}

	// 錬成実行ボタン押下
	public void onClick_Execute()
	{
		Logger.info( "Click => Custom_Bike_Strengthen" );

		UniqueComponent<UI_Tutorial>.Instance.showNextStep();
		UniqueComponent<IconMessageBox>.Instance.IsTutorialNotHide = true;

		// While this tutorial flag is set, the click goes straight to the material confirmation,
		// skipping the gil and material checks.
		if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomBikeStrengthen)
		{
			//素材を消費してバイクを強化するか確認
			this.strengthenBikeConfirm(ProcessSelectType.NeedMaterial);

			return;
		}

		// The process-select window opens only when at least one ticket is owned and the mode is
		// single; bulk mode always pays with materials, so it checks gil first and then materials.
		if( ( this.BikeStrengthenTicket <= 0 && this.StrengthenTicket <= 0 && this.StrengthenMaterialTicket <= 0 ) || UniqueComponent<gv>.Instance.IsBulkStrengthen )
		{
			if (this.IsGilShort)
			{
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"));
			}
			else if (this.IsMaterialShort)
			{
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"));
			}
			else
			{
				this.strengthenBikeConfirm(ProcessSelectType.NeedMaterial);
			}
		}
		else
		{
			this.changeWindow(WindowKind.ProcessSelect);
		}
	}

	// 画面表示に必要な素材ID以外の情報を取得する
	private IEnumerator coroutineGetConsumptionItemList()
	{
		// The indicator chosen here is hidden again in onGetConsumptionItemList or
		// onGetConsumptionItemListFailed.
		if( this.IsDispNowLoading )
		{
			UniqueComponent<NowLoading>.Instance.show();
		}
		else
		{
			UniqueComponent<GlobalFilter>.Instance.show(false);
		}

		// 素材情報が全て取得できるまで待つ
		while( ( this.MaterialObjectList != null ) && ( this.MaterialObjectList.Count > this.GetMaterialIndex ) )
		{
			yield return null;
		}

		// 画面表示に必要な素材ID以外の情報を取得する
		RequestHelper.getConsumptionItemList( this );
		yield break;
	}

	// 画面表示に必要な素材ID以外の情報を取得成功
	public void onGetConsumptionItemList( List<Item> result )
	{
		Logger.info( "===onGetConsumptionItemList===" );

		if( this.IsDispNowLoading )
		{
			UniqueComponent<NowLoading>.Instance.hide();
		}
		else
		{
			UniqueComponent<GlobalFilter>.Instance.hide();
		}

		// 素材情報取得
		this.BikeStrengthenTicket = 0;
		this.StrengthenTicket = 0;
		this.StrengthenMaterialTicket = 0;
		foreach( var singleResult in result )
		{
			if( singleResult.TicketType == GameEnum.MaterialType.BikeStrengthenTicket )
			{
				this.BikeStrengthenTicket = singleResult.Count;
			}
			else if( singleResult.TicketType == GameEnum.MaterialType.StrengthenTicket )
			{
				this.StrengthenTicket = singleResult.Count;
			}
			else if( singleResult.TicketType == GameEnum.MaterialType.StrengthenMaterialTicket )
			{
				this.StrengthenMaterialTicket = singleResult.Count;
			}
		}

		this.initialWindowTicketCountValues[ (int)TicketKind.StrengthenMaterialTicket ].text = StrengthenMaterialTicket.ToString();
		this.initialWindowTicketCountValues[ (int)TicketKind.BikeStrengthenTicket     ].text = BikeStrengthenTicket.ToString();
		this.initialWindowTicketCountValues[ (int)TicketKind.StrengthenTicket         ].text = StrengthenTicket.ToString();

		var response = this.getPreCompositionResponse().PreBikeResult;

		// バイク強化で必要なギルを所持してるか
		this.IsGilShort = response.StrengthenCost > UniqueComponent<gv>.Instance.My.Gil;

		// バイク強化で必要な素材をすべて持ってるか
		this.IsMaterialShort = false;
		StrengthenMaterialTicketNeedCount = 0;
		for( int i = 0; i < response.StrengthenMaterials.Count; i++ )
		{
			var id = response.StrengthenMaterials[i].ItemId;
			if(!string.IsNullOrEmpty(id))
			{
				var count = 0L;
				if( this.MaterialDataDictionary.ContainsKey(id) && ( this.MaterialDataDictionary[id] != null ) )
				{
					count = this.MaterialDataDictionary[id].Count;
				}

				// Example: a material needing 5 with 2 owned adds 3; one needing 4 that is not
				// cached adds 4; the total need is 7, so owning 6 material tickets makes
				// IsStrengthenMaterialTicketShort true.
				if (!this.MaterialDataDictionary.ContainsKey(id) || (response.StrengthenMaterials[i].Count > count))
				{
					this.IsMaterialShort = true;
					StrengthenMaterialTicketNeedCount += response.StrengthenMaterials[i].Count - count;
				}
			}
		}

		// 素材強化チケットが足りているか
		this.IsStrengthenMaterialTicketShort = ( this.StrengthenMaterialTicket < StrengthenMaterialTicketNeedCount );

		var index = 0;
		// Chooses which execute-button sprite is shown: 0 when nothing is short, 1 when something
		// is short but a strengthen ticket or enough material tickets exist, 2 when something is
		// short and no ticket option covers it.
		if( this.IsGilShort || this.IsMaterialShort )
		{
			if( ( this.BikeStrengthenTicket > 0 || this.StrengthenTicket > 0 || !this.IsStrengthenMaterialTicketShort ))
			{
				index = 1;
			}
			else
			{
				index = 2;
			}

			// Bulk mode is blocked whenever gil or materials are short, since bulk always pays
			// with materials.
			this.bulkButton.isEnabled = false;
			this.bulkLabel.color = Color.gray;
		}
		else
		{
			index = 0;

			// With nothing short, the bulk button is still disabled while the tutorial is playing.
			this.bulkButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
			this.bulkLabel.color = Color.white;
		}

		for( int i = 0; i < this.buttonSpriteList.Length; i++ )
		{
			this.buttonSpriteList[i].gameObject.SetActive( ( index == i ) ? true : false );
		}

		// The second fade call on entry; with IsFadeIn already set, this is the one that runs
		// startFadeIn.
		this.startFadeInCustom();
	}

	// 画面表示に必要な素材ID以外の情報を取得失敗
	public void onGetConsumptionItemListFailed()
	{
		Logger.info( "===onGetConsumptionItemListFailed===" );
		if( this.IsDispNowLoading )
		{
			UniqueComponent<NowLoading>.Instance.hide();
		}
		else
		{
			UniqueComponent<GlobalFilter>.Instance.hide();
		}

		// This failure always goes through the common handler with the fixed code shown, and
		// offers no retry; only a Title choice acts.
		MenuHelper.processCommonError(
			218,
			delegate(CommonErrorHelper.Type type){
				if(type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
			}
		);
	}

	private void startFadeInCustom()
	{
		// On a first entry the call from onPreComposition only sets the flag, so the fade runs
		// when ticket counts arrive; after that, every call fades in.
		if (this.IsFadeIn)
		{
			this.startFadeIn();
		}

		this.IsFadeIn = true;
	}

	// 不足素材、ギルのリストを表示
	private IEnumerator setShortageItemList()
	{
		var shortageItemListIndex = 0;

		var preBikeValue = this.getPreCompositionResponse().PreBikeResult;

		for( int i = 0; i < (this.shortageItemList.Length - 1); i++ )
		{
			if( ( preBikeValue.StrengthenMaterials.Count > i ) && !string.IsNullOrEmpty( preBikeValue.StrengthenMaterials[i].ItemId ) )
			{
				var id = preBikeValue.StrengthenMaterials[i].ItemId;

				while(!this.MaterialDataDictionary.ContainsKey(id))
				{
					yield return null;
				}

				long count = 0;
				if( this.MaterialDataDictionary.ContainsKey(id) && ( this.MaterialDataDictionary[id] != null ) )
				{
					count = this.MaterialDataDictionary[id].Count;
				}

				// 現在バイク強化で必要な素材の所持数と、消費量を比べて不足しているものだけリストに追加
				if (!this.MaterialDataDictionary.ContainsKey(id) || preBikeValue.StrengthenMaterials[i].Count > count)
				{
					this.shortageItemList[shortageItemListIndex].SetActive(true);
					if( this.MaterialDataDictionary[id] != null )
					{
						this.shortageItemNames[shortageItemListIndex].text = Localization.Get( preBikeValue.StrengthenMaterials[i].Name.ToString() );
					}
					else
					{
						this.shortageItemNames[shortageItemListIndex].text = Localization.Get( "Label_Common_UnacquiredItemName" );
					}
					this.shortageItemCounts[shortageItemListIndex].text = ( preBikeValue.StrengthenMaterials[i].Count - count ).ToString();
					shortageItemListIndex++;
				}
			}
		}

		// リストの追加していない残りの要素を非表示
		for( int i = shortageItemListIndex; i < (this.shortageItemList.Length - 1); i++ )
		{
			this.shortageItemList[i].SetActive( false );
		}

		if (this.IsGilShort)
		{
			this.shortageItemList[this.shortageItemList.Length - 1].gameObject.SetActive(true);
			this.shortageItemGil.text = global::MenuHelper.getGilString(preBikeValue.StrengthenCost - UniqueComponent<gv>.Instance.My.Gil);
		}
		else
		{
			this.shortageItemList[this.shortageItemList.Length - 1].gameObject.SetActive(false);
		}

		UnityLibs.NGUIUtils.reposition(this.shortageGrid);
	}

	// 錬成実行確認
	private void strengthenBikeConfirm( ProcessSelectType type )
	{
		// Stored so that a Retry in onStrengthenBikeFailed resends the same kind of request.
		this.SelectedProcess = type;

		var message = string.Empty;
		var bikeInformationMessage = string.Empty;

		switch( type )
		{
			case ProcessSelectType.NeedMaterial:
			{
				message = "Message_Menu_Custom_Bike_Strengthen_Check";
				bikeInformationMessage = string.Format( Localization.Get( message ), Localization.Get( this.BikeData.Name ), this.BikeData.Level );

				break;
			}

			case ProcessSelectType.StrengthenTicket:
			{
				// A bike strengthen ticket takes priority over a general strengthen ticket;
				// StrengthenBikeRequest applies the same rule, so the message and the ticket sent
				// match.
				if( this.BikeStrengthenTicket > 0 )
				{
					message = "Message_Menu_Custom_Bike_Strengthen_Check_BikeStrengthenTicket";
				}
				else
				{
					message = "Message_Menu_Custom_Weapon_Strengthen_Check_StrengthenTicket";
				}
				bikeInformationMessage = string.Format( Localization.Get( message ), Localization.Get( this.BikeData.Name ), this.BikeData.Level );

				break;
			}

			case ProcessSelectType.StrengthenMaterialTicket:
			{
				message = "Message_Menu_Custom_Weapon_Strengthen_Check_StrengthenMaterialTicket";
				// Only the material-ticket message gets a third format argument: the total missing
				// material count.
				bikeInformationMessage = string.Format( Localization.Get( message ), Localization.Get( this.BikeData.Name ), this.BikeData.Level, StrengthenMaterialTicketNeedCount );

				break;
			}
		}

		UniqueComponent<IconMessageBox>.Instance.open(
			string.Format(Localization.Get( "Caption_Menu_Custom_Bike_Strengthen_Check" ))
			, bikeInformationMessage
			, IconMessageBox.Kind.YesNo
			, delegate(IconMessageBox.Selected selected){
				if (selected == IconMessageBox.Selected.Yes)
				{
					this.StrengthenBikeRequest( type );
				}
			}
			, IconMessageBox.Selected.No
			, "Label_MessageBox_Ok"
			, "Label_Menu_Custom_Bike_Strengthen_Confirm_Yes"
			, "Label_Menu_Cancel"
		);
		UniqueComponent<IconMessageBox>.Instance.setIcon( GameEnum.Item.Bike
			, this.BikeData
			, this.BikeData.Rarity
		);
		// Marks the icon as equipped when this bike's id matches the player's equipped bike id.
		UniqueComponent<IconMessageBox>.Instance.setIconInfo( this.BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId
			, this.BikeData.Protected
			, this.BikeData.IsNew
			, UniqueComponent<gv>.Instance.My.isPresetBike(this.BikeData.Id)
		);
	}

	// 錬成実行
	private void StrengthenBikeRequest( ProcessSelectType type )
	{
		switch( type )
		{
			case ProcessSelectType.NeedMaterial:
			{
				// A null ticket asks for a strengthen paid with materials and gil.
				this.Ticket = null;
				break;
			}

			case ProcessSelectType.StrengthenTicket:
			{
				this.Ticket = new Item();

				if( this.BikeStrengthenTicket > 0 )
				{
					this.Ticket.TicketType = GameEnum.MaterialType.BikeStrengthenTicket;
					this.Ticket.AssetName = UniqueComponent<gv>.Instance.BikeStrengthenTicketAssetName;
					this.Ticket.Rarity = UniqueComponent<gv>.Instance.BikeStrengthenTicketRarity;
				}
				else
				{
					this.Ticket.TicketType = GameEnum.MaterialType.StrengthenTicket;
					this.Ticket.AssetName = UniqueComponent<gv>.Instance.StrengthenTicketAssetName;
					this.Ticket.Rarity = UniqueComponent<gv>.Instance.StrengthenTicketRarity;
				}

				break;
			}

			case ProcessSelectType.StrengthenMaterialTicket:
			{
				this.Ticket = new Item();
				this.Ticket.TicketType = GameEnum.MaterialType.StrengthenMaterialTicket;
				this.Ticket.AssetName = UniqueComponent<gv>.Instance.StrengthenMaterialTicketAssetName;
				this.Ticket.Rarity = UniqueComponent<gv>.Instance.StrengthenMaterialTicketRarity;

				break;
			}
		}

		// The target level comes from the resolved preview, so bulk mode asks for the bulk level
		// unless getPreCompositionResponse fell back to the single preview.
		RequestHelper.strengthenBike(this, this.BikeData, this.getPreCompositionResponse().PreBikeResult.Level, null, this.Ticket);
	}

	// 素材アイコンタップ
	public void onClick_MaterialIcon(Item selectedMaterial)
	{
		Logger.info( "Click => Material_Icon" );
		UniqueComponent<gv>.Instance.CustomSelectedMaterial = selectedMaterial;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected");
	}

	// 錬成実行成功
	public void onStrengthenBike(StrengthenBikeResponse response)
	{
		Logger.info( "===call onStrengthenBike===" );

		// 【チュートリアル】バイク強化でExecuteボタン
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

		// Stored so the result menu opened by endDirection can show the strengthened bike.
		UniqueComponent<gv>.Instance.StrengthenBikeResult = response.StrengthenedBike;

		this.startDirection(response);
	}

	private void startDirection(StrengthenBikeResponse response)
	{
		if(UniqueComponent<gv>.Instance.IsShowedCustomBikeStrengthen == true)
		{
			// 【チュートリアルログ】カスタマイズ錬成(バイク)演出画面に遷移
			Rebirth1.Network.RequestHelper.logging(GameEnum.TutorialLogValue.StartStrengthenBikeMovie);
		}

		this.IsRunDirection = true;

		// The menu camera is turned off and the filter shown while the effect plays; endDirection
		// turns both back.
		global::MenuHelper.setCameraEnable(false);
		UniqueComponent<GlobalFilter>.Instance.show(true);

		this.DirectionObject = DirectionStrengthenBike.create(this.direction, response);

		this.DirectionStopwatch = new Stopwatch();
		this.DirectionStopwatch.Start();
	}

	private void endDirection()
	{
		// The menu is made transparent before the switch to the result menu.
		this.Alpha = 0;
		this.DirectionStopwatch.Stop();

		GameObject.Destroy(this.DirectionObject);

		UniqueComponent<GlobalFilter>.Instance.hide();
		global::MenuHelper.setCameraEnable(true);

		this.IsRunDirection = false;
		// Selecting the result menu leaves this one, so the effect runs at most once per
		// successful request.
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_ResultStrengthen");
	}

	// 錬成実行失敗
	public void onStrengthenBikeFailed(int errorCode)
	{
		Logger.info( "===call onStrengthenBikeFailed===" );

		// Each code listed maps to a fixed error message with no retry; any other code goes to the
		// common handler, whose Retry resends SelectedProcess.
		switch(errorCode)
		{
		case 40:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"));
			break;
		case 192:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Strengthen_Bike_Limited"));
			break;
		case 167:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Material_Not_Exists"));
			break;
		case 203:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"));
			break;
		case 45:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Not_Exist"));
			break;
		case 244:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenMaterialTicket_Not_Enough"));
			break;
		case 245:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenTicket_Not_Enough"));
			break;
		default:
			MenuHelper.processCommonError(
				errorCode,
				delegate(CommonErrorHelper.Type type){
					if(type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if(type == CommonErrorHelper.Type.Retry)
					{
						this.StrengthenBikeRequest( this.SelectedProcess );
					}
				}
			);

			break;
		}
	}

	// 戻るボタン押下
	public void onClick_Back()
	{
		Logger.info( "Click => Back Button" );

		// Checked before any branch: icons are destroyed unless the process-select window is open,
		// so backing out of that window keeps them.
		if( !this.windowList[1].activeInHierarchy )
		{
			this.destroyAllChilds(this.materialParent);
		}

		// 【チュートリアル】バイク強化タイミング(戻る)
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

		// The back button first ends a running effect, then closes the process-select window, and
		// only otherwise leaves the menu.
		if( this.IsRunDirection )
		{
			this.endDirection();
		}
		else if( this.windowList[1].activeInHierarchy )
		{
			this.changeWindow(WindowKind.Initial);
		}
		else
		{
			UniqueComponent<MenuController>.Instance.back();
		}
	}

	public void onClick_StrengthenMaterialItem(int materialIndex)
	{
		Logger.info( "===call onClick_StrengthenMaterialItem===" );
	}

	public void onChargeFeverGauge(int greatSuccessProb)
	{
		this.successValue.text = string.Format( "{0}%", greatSuccessProb );
	}

	// 強化チケット使用押下
	public void onClick_SelectStrengthenTicket()
	{
		Logger.info( "Click => SelectStrengthenTicket" );

		// Blocked only when both strengthen ticket kinds are zero; owning either one is enough to
		// reach the confirmation.
		if( ( this.StrengthenTicket == 0 ) && ( this.BikeStrengthenTicket == 0 ) )
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenTicket_Not_Enough"));
			return;
		}

		this.strengthenBikeConfirm(ProcessSelectType.StrengthenTicket);
	}
	
	// 素材強化チケット使用押下
	public void onClick_SelectStrengthenMaterialTicket()
	{
		Logger.info( "Click => SelectStrengthenMaterialTicket" );

		// ギルが不足していればエラーダイアログ
		if ( this.IsGilShort )
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"));
			return;
		}

		if ( this.IsStrengthenMaterialTicketShort )
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenMaterialTicket_Not_Enough"));
			return;
		}

		// A need count of 0 means nothing is missing, so a material ticket would cover nothing and
		// the request is refused.
		if ( this.StrengthenMaterialTicketNeedCount == 0 )
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Shortage"));
			return;
		}

		this.strengthenBikeConfirm(ProcessSelectType.StrengthenMaterialTicket);
	}
	
	// 素材消費錬成押下
	public void onClick_SelectNeedMaterial()
	{
		Logger.info( "Click => SelectNeedMaterial" );
		// ギルが不足していればエラーダイアログ
		if (this.IsGilShort)
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"));
			return;
		}

		// 錬成必要素材が不足していればエラーダイアログ
		if (this.IsMaterialShort)
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"));
			return;
		}

		this.strengthenBikeConfirm(ProcessSelectType.NeedMaterial);
	}

	public void onClick_BulkComposition()
	{
		// Flips the mode; preComposition stores the new value in gv and fetches or reuses that
		// mode's preview, which rebuilds the whole screen.
		this.setExecuteButtonLabel( !UniqueComponent<gv>.Instance.IsBulkStrengthen );

		this.preComposition( !UniqueComponent<gv>.Instance.IsBulkStrengthen );
	}
}
