using Rebirth1.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ui support select.
/// </summary>
public class UI_SupportSelect : MenuContents, Rebirth1.Network.StartMissionListener.IEventListener, Rebirth1.Network.GetSupporterSkillListListener.IEventListener, Rebirth1.Network.GetSupporterListListener.IEventListener, Rebirth1.Network.GetConsumptionItemListListener.IEventListener
{
	/// <summary>
	/// The main panel.
	/// </summary>
	[SerializeField]
	private GameObject mainPanel;
	
	/// <summary>
	/// The select item panel.
	/// </summary>
	[SerializeField]
	private GameObject selectItemPanel;
	
	/// <summary>
	/// The scroll view.
	/// </summary>
	[SerializeField]
	private GameObject scrollView;
	
	/// <summary>
	/// The parent.
	/// </summary>
	[SerializeField]
	private GameObject parent;
	
	/// <summary>
	/// The sort button container.
	/// </summary>
	[SerializeField]
	private GameObject sortButtonContainer;
	
	/// <summary>
	/// The selected.
	/// </summary>
	[SerializeField]
	public SelectCharacter selected;

	/// <summary>
	/// The sort supporter window.
	/// </summary>
	[SerializeField]
	private GameObject sortSupporWindow;

	/// <summary>
	/// The sort type label.
	/// </summary>
	[SerializeField]
	private UILabel sortTypeLabel;
	
	/// <summary>
	/// The long press clip.
	/// </summary>
	[SerializeField]
	private AudioClip longPressClip;
	
	/// <summary>
	/// The execute press time.
	/// </summary>
	[SerializeField]
	private float ExecutePressTime = 0;
	
	/// <summary>
	/// The mask screen collider.
	/// </summary>
	[SerializeField]
	private GameObject maskScreenCollider;
	
	/// <summary>
	/// Gets or sets the slect supporter.
	/// </summary>
	/// <value>The slect supporter.</value>
	private Supporter SlectSupporter { get; set; }
	
	/// <summary>
	/// Gets or sets the press number.
	/// </summary>
	/// <value>The press number.</value>
	private int PressNumber { get; set; }
	
	/// <summary>
	/// Gets or sets the press start time.
	/// </summary>
	/// <value>The press start time.</value>
	private System.DateTime PressStartTime { get; set; }
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is tap.
	/// </summary>
	/// <value><c>true</c> if this instance is tap; otherwise, <c>false</c>.</value>
	private bool IsTap { get; set;}
	
	/// <summary>
	/// The sort list.
	/// </summary>
	private List<GridBase.SortType> SortList;
	
	/// <summary>
	/// The coming soon.
	/// </summary>
	[SerializeField]
	private GameObject comingSoon;
	
	/// <summary>
	/// The grid.
	/// </summary>
	private SupporterGrid Grid;
	
	/// <summary>
	/// The voice list.
	/// </summary>
	[SerializeField]
	private List<SupporterVoiceSet> voiceList;
	
	/// <summary>
	/// The initial window tickets.
	/// </summary>
	[SerializeField]
	private GameObject[] initialWindowTickets;
	
	/// <summary>
	/// The initial window ticket icons.
	/// </summary>
	[SerializeField]
	private UISprite[] initialWindowTicketIcons;
	
	/// <summary>
	/// The initial window ticket icon backgrounds.
	/// </summary>
	[SerializeField]
	private UISprite[] initialWindowTicketIconBackgrounds;
	
	/// <summary>
	/// The initial window ticket rarities.
	/// </summary>
	[SerializeField]
	private UISprite[] initialWindowTicketRarities;
	
	/// <summary>
	/// The initial window ticket count values.
	/// </summary>
	[SerializeField]
	private UILabel[] initialWindowTicketCountValues;
	
	/// <summary>
	/// The initial window ticket effect values.
	/// </summary>
	[SerializeField]
	private UILabel[] initialWindowTicketEffectValues;
	
	/// <summary>
	/// The select window tickets.
	/// </summary>
	[SerializeField]
	private GameObject[] selectWindowTickets;
	
	/// <summary>
	/// The select window ticket icons.
	/// </summary>
	[SerializeField]
	private UISprite[] selectWindowTicketIcons;
	
	/// <summary>
	/// The select window ticket icon backgrounds.
	/// </summary>
	[SerializeField]
	private UISprite[] selectWindowTicketIconBackgrounds;
	
	/// <summary>
	/// The select window ticket rarities.
	/// </summary>
	[SerializeField]
	private UISprite[] selectWindowTicketRarities;
	
	/// <summary>
	/// The select window ticket count values.
	/// </summary>
	[SerializeField]
	private UILabel[] selectWindowTicketCountValues;
	
	/// <summary>
	/// The select window ticket effect values.
	/// </summary>
	[SerializeField]
	private UILabel[] selectWindowTicketEffectValues;
	
	/// <summary>
	/// The select enable button list.
	/// </summary>
	[SerializeField]
	private UISprite[] selectEnableButtonList;
	
	/// <summary>
	/// The select disable button list.
	/// </summary>
	[SerializeField]
	private UISprite[] selectDisableButtonList;
	
	/// <summary>
	/// The select window message.
	/// </summary>
	[SerializeField]
	private UILabel selectWindowMessage;
	
	/// <summary>
	/// The select window gem count value.
	/// </summary>
	[SerializeField]
	private UILabel selectWindowGemCountValue;
	
	/// <summary>
	/// The button2locations.
	/// </summary>
	[SerializeField]
	private Vector3[] button2Locations;
	
	/// <summary>
	/// The button3locations.
	/// </summary>
	[SerializeField]
	private Vector3[] button3Locations;
	
	/// <summary>
	/// The gasoline tickets.
	/// </summary>
	[SerializeField]
	private GameObject[] gasolineTickets;
	
	/// <summary>
	/// The gasoline ticket icons.
	/// </summary>
	[SerializeField]
	private UISprite[] gasolineTicketIcons;
	
	/// <summary>
	/// The gasoline ticket icon backgrounds.
	/// </summary>
	[SerializeField]
	private UISprite[] gasolineTicketIconBackgrounds;
	
	/// <summary>
	/// The gasoline ticket rarities.
	/// </summary>
	[SerializeField]
	private UISprite[] gasolineTicketRarities;
	
	/// <summary>
	/// The gasoline ticket count values.
	/// </summary>
	[SerializeField]
	private UILabel[] gasolineTicketCountValues;
	
	/// <summary>
	/// The gasoline ticket effect values.
	/// </summary>
	[SerializeField]
	private UILabel[] gasolineTicketEffectValues;
	
	/// <summary>
	/// Gets or sets the mission data.
	/// </summary>
	/// <value>The mission data.</value>
	private Mission MissionData { get; set; }
	
	/// <summary>
	/// Gets or sets the supporter data.
	/// </summary>
	/// <value>The supporter data.</value>
	private Supporter SupporterData { get; set; }
	
	/// <summary>
	/// Gets or sets the supporter recovery item list.
	/// </summary>
	/// <value>The supporter recovery item list.</value>
	private List<Item> SupporterRecoveryItemList { get; set; }
	
	/// <summary>
	/// Gets or sets the selected supporter.
	/// </summary>
	/// <value>The selected supporter.</value>
	private UI_SupportSelectItem SelectedSupporter { get; set; }
	
	/// <summary>
	/// Gets or sets the gasoline recovery item list.
	/// </summary>
	/// <value>The gasoline recovery item list.</value>
	private List<Item> GasolineRecoveryItemList { get; set; }

	/// <summary>
	/// Raises the enter event.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		mainPanel.SetActive(true);
		selectItemPanel.SetActive(false);

		base.destroyAllChilds(parent);
		
		// The flag is set when leaving for the character-info screen by long press, so returning
		// from there keeps the chosen supporter; any other entry clears the selection.
		if (!UniqueComponent<gv>.Instance.IsCheckSupporterData)
		{
			releaseSupporter();
		}
		
		// Reset right after use so only the one return from character info skips the clearing.
		UniqueComponent<gv>.Instance.IsCheckSupporterData = false;
		
		SortList = new List<GridBase.SortType>() {
			GridBase.SortType.RecentlyUsed,
			GridBase.SortType.WaitTime,
			GridBase.SortType.Name
		};
		
		Grid = this.parent.GetComponent<SupporterGrid>();

		// Sorting defaults to wait time in ascending order before the list request goes out.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(this.gameObject, "Supporter", GridBase.SortType.WaitTime, GridBase.OrderType.Ascending, false);

		Rebirth1.Network.RequestHelper.getSupporterList(this);
	}
	
	/// <summary>
	/// Raises the leave event.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		base.destroyAllChilds(parent);
		// The tutorial step advances on every leave, whether or not a mission was started.
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		base.onLeave(handler);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		UniqueComponent<GlobalFilter>.Instance.hide();
	}
	
	/// <summary>
	/// Releases the supporter.
	/// </summary>
	private void releaseSupporter()
	{
        // Clears both the shown supporter and the global one, so a mission started now goes out
        // with no supporter.
        selected.name.text = string.Empty;
		selected.level.text = string.Empty;
		
        UISprite imageSprite = selected.image.GetComponent<UISprite>();
		imageSprite.spriteName = null;
		
		UIButton imageButton = selected.image.GetComponent<UIButton>();
		imageButton.normalSprite = null;
		
		selected.image.gameObject.SetActive(false);
		
		// Only icons are cleared; skill names and effects keep their old text until another
		// supporter is picked.
		for (int i = 0; i < selected.skillIcons.Length; i++)
		{
			UISprite skillIconSprite = selected.skillIcons[i].GetComponent<UISprite>();
			skillIconSprite.spriteName = null;;
		}
		
        UniqueComponent<gv>.Instance.SupporterData = null;
	}
	
	/// <summary>
	/// Selects the supporter.
	/// </summary>
	/// <param name="supporter">Supporter.</param>
	private void selectSupporter(Supporter supporter)
	{
		selected.name.text = Localization.Get(supporter.Name.ToString());
		selected.level.text = string.Format(Localization.Localize("Label_Menu_Mission_Supporter_Level"), supporter.Level);
		
		// Skills come in by a separate request; onGetSupporterSkillList fills them when it
		// answers.
		Rebirth1.Network.RequestHelper.getSupporterSkillList(this, supporter.SupporterId);
		
		// A throwaway Supporter carries only the 2D asset name, so the icon loader uses the 2D
		// art.
		Supporter data = new Supporter();
		data.AssetName = supporter.AssetName2D;
		
		AssetBundleHelper.Instance.loadIcon(selected.image, data);

		UIButton imageButton = selected.image.GetComponent<UIButton>();
		imageButton.normalSprite = data.AssetName;
		
		selected.image.gameObject.SetActive(true);

		// The voice plays only when the pick differs from the stored supporter, so choosing the
		// same supporter again stays silent.
		bool isChangedSupporter = (UniqueComponent<gv>.Instance.SupporterData == null ||
		                           UniqueComponent<gv>.Instance.SupporterData.SupporterId != supporter.SupporterId);
		
		if (isChangedSupporter)
		{
			// The id is parsed into the enum with Tifa as the fallback, so an id that does not
			// parse looks up Tifa's voice set.
			Rebirth1.GM.eSupporter supporterId = Rebirth1.GM.cGM.intParse(supporter.SupporterId, Rebirth1.GM.eSupporter.Tifa);
			SupporterVoiceSet set = voiceList.Find(val => val.supporterId == supporterId);
			
			if (set != null)
			{
				AudioClip[] clips = set.voiceClips;
				
				if (clips.Length >= 1)
				{
					// The index is clamped to at least zero so it always falls within clips, which
					// holds one or more entries here.
					int voiceNum = System.Math.Max(NGUITools.RandomRange(0, clips.Length - 1), 0);
					Rebirth1.Sys.cVoice.Play(clips[voiceNum]);
				}
			}
		}
        
        // Stored after the comparison above, since that comparison needs the previous supporter.
        UniqueComponent<gv>.Instance.SupporterData = supporter;
		
		// The tutorial goes on while it is in force or the mission-select step is pending;
		// otherwise the support-select hint is hidden.
		if (UniqueComponent<gv>.Instance.My.Tutorial.ForceProgress == GameEnum.TutorialForceProgress.Start ||
		    UniqueComponent<gv>.Instance.My.Tutorial.IsShowMissionSelect)
		{
			UniqueComponent<UI_Tutorial>.Instance.showNextStep();
		}
		else
		{
			UniqueComponent<UI_Tutorial>.Instance.hideSupportSelect();
		}
	}
	
	/// <summary>
	/// Raises the get supporter list event.
	/// </summary>
	/// <param name="list">List.</param>
	public void onGetSupporterList(System.Collections.Generic.List<Rebirth1.Model.Supporter> list)
	{
		// The response can arrive after the screen has been hidden; building rows on an inactive
		// object is skipped.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		
		base.destroyAllChilds(parent);
		
		// Sorted with the grid's own comparer before the rows are created, so the rows are made in
		// display order.
		list.Sort(this.Grid.customSort);
		
		foreach(Supporter supporter in list)
		{
			UI_SupportSelectItem.create(parent, base.gameObject, supporter);
		}

		// ScrollViewをリセットしないと非ACTIVE状態からのNEXT移動を行った時に
		// GRIDを見つけることが出来ずに座標設定に不具合が生じるので戻しました
		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);
		this.Grid.Reposition();

		// チュートリアル時のみ、キャラ一覧のスクロールを禁止
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
		// The coming-soon marker sits one cell height below each row; with 5 rows and a 100 cell
		// height it lands at y = -500.
		comingSoon.transform.localPosition = Vector3.down * (list.Count * parent.GetComponent<UIGrid>().cellHeight);
		comingSoon.SetActive(false);
		// Recovery items are requested only after the list has been built, and the screen fades in
		// only when they arrive, so it never appears half filled.
		getConsumptionItemList();
	}
	
	/// <summary>
	/// Raises the get supporter list failed event.
	/// </summary>
	public void onGetSupporterListFailed()
	{
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		                              {
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}
	
	/// <summary>
	/// Gets the consumption item list.
	/// </summary>
	public void getConsumptionItemList()
	{
		Rebirth1.Network.RequestHelper.getConsumptionItemList(this);
	}
	
	/// <summary>
	/// Raises the get consumption item list event.
	/// </summary>
	/// <param name="result">Result.</param>
	public void onGetConsumptionItemList(List<Item> result)
	{
		Logger.info("===onGetConsumptionItemList===");
		
		setSupporterRecoveryItem(result);
		setGasolieRecoveryItem(result);
		
		// The fade-in waits for this response; if it fails, the common error handler runs and the
		// screen stays hidden.
		startFadeIn();
	}
	
	/// <summary>
	/// Raises the get consumption item list failed event.
	/// </summary>
	public void onGetConsumptionItemListFailed()
	{
		Logger.info("===onGetConsumptionItemListFailed===");
		
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		                              {
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}
	
	/// <summary>
	/// サポーター回復アイテムをセットする
	/// </summary>
	/// <param name="result">Result.</param>
	private void setSupporterRecoveryItem(List<Item> result)
	{
		SupporterRecoveryItemList = MenuHelper.getSupporterRecoveryItemList(result);
		UniqueComponent<gv>.Instance.SupporterRecoveryItemId = SupporterRecoveryItemList.ConvertAll((Item item) => item.Id);

		// Slots past the number of recovery items are hidden, so an empty list hides every
		// initial-window ticket.
		for (int i = 0; i < initialWindowTickets.Length; i++)
		{
			if (i < SupporterRecoveryItemList.Count)
			{
				initialWindowTickets[i].SetActive(true);

				AssetBundleHelper.Instance.loadIcon(initialWindowTicketIcons[i].gameObject, SupporterRecoveryItemList[i].AssetName);
				initialWindowTicketIconBackgrounds[i].spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material,
				                                                                                  SupporterRecoveryItemList[i].Rarity,
				                                                                                  SupporterRecoveryItemList[i].IconBackground);
				initialWindowTicketRarities[i].spriteName = MenuHelper.getRaritySpriteName(SupporterRecoveryItemList[i].Rarity);
				initialWindowTicketCountValues[i].text = SupporterRecoveryItemList[i].Count.ToString();
				// EffectValue is divided by 60 for display; an EffectValue of 1800 shows as 30.
				initialWindowTicketEffectValues[i].text = string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_InitialTicketEffectVale"), SupporterRecoveryItemList[i].EffectValue / 60);
			}
			else
			{
				initialWindowTickets[i].SetActive(false);
			}
		}

		// The last select-window slot is left out because it is the gem option: its button calls
		// the handler with null rather than an item, so it takes no ticket data here.
		for (int i = 0; i < selectWindowTickets.Length - 1; i++)
		{
			if (i < SupporterRecoveryItemList.Count)
			{
				selectWindowTickets[i].SetActive(true);
				
				AssetBundleHelper.Instance.loadIcon(selectWindowTicketIcons[i].gameObject, SupporterRecoveryItemList[i].AssetName);
				selectWindowTicketIconBackgrounds[i].spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material,
				                                                                                 SupporterRecoveryItemList[i].Rarity,
				                                                                                 SupporterRecoveryItemList[i].IconBackground);
				selectWindowTicketRarities[i].spriteName = MenuHelper.getRaritySpriteName(SupporterRecoveryItemList[i].Rarity);
				selectWindowTicketCountValues[i].text = string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_SelectItemCount_Value"), SupporterRecoveryItemList[i].Count);
				selectWindowTicketEffectValues[i].text = string.Format(Localization.Get("Label_Mneu_Mission_SupportSelect_SelectItemEffect_Value"), SupporterRecoveryItemList[i].EffectValue / 60);
				// Exactly one of the enable and disable buttons shows, depending on whether any
				// tickets are left.
				selectEnableButtonList[i].gameObject.SetActive(SupporterRecoveryItemList[i].Count > 0);
				selectDisableButtonList[i].gameObject.SetActive(SupporterRecoveryItemList[i].Count == 0);
			}
			else
			{
				selectWindowTickets[i].SetActive(false);
			}
		}

		selectWindowGemCountValue.text = string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_SelectGemCount_Value"), UniqueComponent<gv>.Instance.My.Crystal);
		
		// With two or more recovery item ids, all slots, the gem slot included, move to the
		// three-button layout; otherwise to the two-button layout. Both position arrays need at
		// least as many entries as selectWindowTickets.
		if (UniqueComponent<gv>.Instance.SupporterRecoveryItemId.Count >= 2)
		{
			for (int i = 0; i < selectWindowTickets.Length; i++)
			{
				selectWindowTickets[i].transform.localPosition = button3Locations[i];
			}
		}
		else
		{
			for (int i = 0; i < selectWindowTickets.Length; i++)
			{
				selectWindowTickets[i].transform.localPosition = button2Locations[i];
			}
		}
	}
	
	/// <summary>
	/// ガソリン回復アイテムをセットする
	/// </summary>
	/// <param name="result">Result.</param>
	private void setGasolieRecoveryItem(List<Item> result)
	{
		// Gasoline items are kept so that a start failure with code 47 can offer them without
		// another request.
		GasolineRecoveryItemList = MenuHelper.getGasolineRecoveryItemList(result);
		
		for (int i = 0; i < gasolineTickets.Length; i++)
		{
			if (i < GasolineRecoveryItemList.Count)
			{
				gasolineTickets[i].SetActive(true);
				
				AssetBundleHelper.Instance.loadIcon(gasolineTicketIcons[i].gameObject, GasolineRecoveryItemList[i].AssetName);
				gasolineTicketIconBackgrounds[i].spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material,
				                                                                                  GasolineRecoveryItemList[i].Rarity,
				                                                                                  GasolineRecoveryItemList[i].IconBackground);
				gasolineTicketRarities[i].spriteName = MenuHelper.getRaritySpriteName(GasolineRecoveryItemList[i].Rarity);
				gasolineTicketCountValues[i].text = GasolineRecoveryItemList[i].Count.ToString();
				gasolineTicketEffectValues[i].text = 
					string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_GasolineTicketEffectVale"), MenuHelper.getGasolineRecoveryItemEffectValue(GasolineRecoveryItemList[i]));
			}
			else
			{
				gasolineTickets[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Raises the get supporter skill list event.
	/// </summary>
	/// <param name="list">List.</param>
	public void onGetSupporterSkillList(List<SupporterSkill> list)
	{
		// Each skill fills the UI slot with the same index, so the slot arrays must be at least as
		// long as the list.
		for (int i = 0; i < list.Count; i++)
		{
			selected.skillName[i].text = Localization.Get(list[i].Name);
			selected.skillEffect[i].text = Localization.Get(list[i].Description);

			AssetBundleHelper.Instance.loadIcon(selected.skillIcons[i], list[i]);
		}
	}
	
	/// <summary>
	/// Raises the get supporter skill list failed event.
	/// </summary>
	public void onGetSupporterSkillListFailed()
	{
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		                              {
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}
	
	/// <summary>
	/// Raises the click supporter event.
	/// </summary>
	/// <param name="supporter">Supporter.</param>
	public void onClick_Supporter(Rebirth1.Model.Supporter supporter)
	{
		Logger.info("On Click Supporter");
		selectSupporter(supporter);
	}
	
	/// <summary>
	/// 編成不可能なサポーターをクリックした場合の処理
	/// </summary>
	/// <param name="supporterItem">Supporter item.</param>
	public void onClick_CanNoSortieSupporter(UI_SupportSelectItem supporterItem)
	{
		Logger.info("====onClick_CanNoSortieSupporter====");
		
		// Kept for the recovery handlers, which act on this row after the player picks a ticket or
		// gems.
		SelectedSupporter = supporterItem;

		// With no recovery item ids there is nothing to choose from, so the shop prompt opens at
		// once.
		if ((UniqueComponent<gv>.Instance.SupporterRecoveryItemId.Count > 0))
		{
			mainPanel.SetActive(false);
			selectItemPanel.SetActive(true);
			setSelectWindowMessage(supporterItem.SupporterData);
		}
		else
		{
			supporterItem.showShopMessageBox();
		}
	}
	
	/// <summary>
	/// 選択時メッセージ設定
	/// </summary>
	/// <param name="supporter">Supporter.</param>
	private void setSelectWindowMessage(Supporter supporter)
	{
		// Minutes left until the supporter can sortie, cut to a whole number; 90.7 minutes shows
		// as 90.
		TimeSpan diffSpan = supporter.SortieTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
		selectWindowMessage.text = string.Format(Localization.Get("Message_Menu_Mission_SupportSelect_SelectHowToRecovery"), Localization.Get(supporter.Name), (long)diffSpan.TotalMinutes);
	}

	/// <summary>
	/// ソートボタンクリック時の処理
	/// </summary>
	public void onClick_Sort()
	{
		Logger.info("Click => Custom_Weapon_Sort");

		UniqueComponent<UI_SortFilterWindow>.Instance.open(this.gameObject, "Label_SortFilterWindow_Title_Supporter", this.SortList, null, GridBase.SortType.None);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}
	
	/// <summary>
	/// Raises the change active sort event.
	/// </summary>
	/// <param name="sortInfo">ソート情報</param>
	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		
		Logger.info("===call onChangeActiveSort===");
		
		// 選択されたソートをセットする
		this.onSetSort(sortInfo);

		this.Grid.Reposition();
	}
	
	/// <summary>
	/// Sets the sort.
	/// </summary>
	/// <param name="sortInfo">Sort info.</param>
	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		this.sortTypeLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		this.Grid.SortInfoData = sortInfo;
	}
	
	/// <summary>
	/// Raises the click select supporter event.
	/// </summary>
	public void onClick_SelectSupporter()
	{
	}
	
	/// <summary>
	/// サポーター編成解除
	/// </summary>
	public void onClick_ReleaseSupporter()
	{
		releaseSupporter();
	}
	
	/// <summary>
	/// Raises the press support event.
	/// </summary>
	public void onPress_Support()
	{
		Logger.info("On Press Support");
		
		IsTap = true;
		// The press time is recorded for timing a long press; release clears IsTap.
		PressStartTime = System.DateTime.Now;
	}

    public void onRelease_Support()
    {
        Logger.info("On Release Support");

        IsTap = false;
    }
	
	/// <summary>
	/// 長押し時のサポーター情報遷移
	/// </summary>
	/// <param name="supporter">Supporter.</param>
	public void onLongPress_Support(Supporter supporter)
	{
		Rebirth1.Sys.cSe.PlayOneShot(longPressClip);		
		
		// Setting this flag makes the next onEnter keep the current selection.
		UniqueComponent<gv>.Instance.IsCheckSupporterData = true;
		UniqueComponent<gv>.Instance.CheckSupporterData = supporter;

		UniqueComponent<MenuController>.Instance.select("Menu_Address_CharacterInfo", true);
	}
	
	/// <summary>
	/// Raises the click supporterrecoveryitem1 event.
	/// </summary>
	public void onClick_SupporterRecoveryitem1()
	{
		Logger.info("====onClick_SupporterRecoveryitem1====");
		
		onClick_SupporterRecoveryitem(SupporterRecoveryItemList[0]);
	}
	
	/// <summary>
	/// Raises the click supporterrecoveryitem2 event.
	/// </summary>
	public void onClick_SupporterRecoveryitem2()
	{
		Logger.info("====onClick_SupporterRecoveryitem2====");
		
		onClick_SupporterRecoveryitem(SupporterRecoveryItemList[1]);
	}
	
	/// <summary>
	/// Raises the click supporterrecoveryitem3 event.
	/// </summary>
	public void onClick_SupporterRecoveryitem3()
	{
		Logger.info("====onClick_SupporterRecoveryitem3====");
		
		// Null stands for the gem option; the handler below goes to the shop prompt instead of
		// using a ticket.
		onClick_SupporterRecoveryitem(null);
	}
	
	/// <summary>
	/// Raises the click supporterrecoveryitem event.
	/// </summary>
	/// <param name="supporterRecoveryItem">Supporter recovery item.</param>
	private void onClick_SupporterRecoveryitem(Item supporterRecoveryItem)
	{
		// Every branch checks SortieTime against the server-side clock first, because the
		// supporter may have recovered while this panel was open.
		if (supporterRecoveryItem == null)
		{
			if (SelectedSupporter.SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow)
			{
				// The remaining wait is stored globally before the shop prompt opens, so the
				// prompt reads the current figure.
				UniqueComponent<gv>.Instance.SelectedSupporterSortieDiffSpan = SelectedSupporter.SupporterData.SortieTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
				SelectedSupporter.showShopMessageBox();
			}
			else
			{
				UniqueComponent<MessageBox>.Instance.open(string.Empty, 
				                                          string.Format(Localization.Get("Menu_Support_AlreadyRecovery_Supporter"), Localization.Get(SelectedSupporter.SupporterData.Name)), 
				                                          MessageBox.Kind.Ok, 
				                                          delegate(MessageBox.Selected selected)
				                                          {
					onClick_Back();
				});
			}
		}
		else
		{
			// A ticket with a count of zero is refused with an error, and nothing is sent.
			if (supporterRecoveryItem.Count > 0)
			{
				if (SelectedSupporter.SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow)
				{
					UniqueComponent<IconMessageBox>.Instance.open(Localization.Get("Label_Menu_Mission_SupportSelect_ItemUseConfirmation"),
					                                              string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_ItemUseConfirmation_ItemState"), supporterRecoveryItem.Count, supporterRecoveryItem.EffectValue / 60),
					                                              IconMessageBox.Kind.YesNo,
					                                              delegate(IconMessageBox.Selected selected)
					                                              {
						if (selected == IconMessageBox.Selected.Yes)
						{
							SelectedSupporter.recoverySupporter(supporterRecoveryItem);
						}
					},
					                                              IconMessageBox.Selected.No,
					                                              "Label_MessageBox_Ok", "Label_Menu_Mission_SupportSelect_ItemUseConfirmation_Decision", "Label_Menu_Cancel");

					// Icon and top message are set after open, so they fill the box that is
					// already shown.
					UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Material, supporterRecoveryItem, supporterRecoveryItem.Rarity, supporterRecoveryItem.IconBackground);
					UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
					
					TimeSpan diffSpan = SelectedSupporter.SupporterData.SortieTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
					UniqueComponent<IconMessageBox>.Instance.setTopMessage(string.Format(Localization.Get("Message_Menu_Mission_SupportSelect_ItemUseConfirmation"), Localization.Get(SelectedSupporter.SupporterData.Name), (long)diffSpan.TotalMinutes));
				}
				else
				{
					UniqueComponent<MessageBox>.Instance.open(string.Empty, 
					                                          string.Format(Localization.Get("Menu_Support_AlreadyRecovery_Supporter"), Localization.Get(SelectedSupporter.SupporterData.Name)), 
					                                          MessageBox.Kind.Ok, 
					                                          delegate(MessageBox.Selected selected)
					                                          {
						onClick_Back();
					});
				}
			}
			else
			{
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
				                                          Localization.Localize("Message_Mneu_Mission_SupportSelect_SelectGemEffect_TicketNotUsed"), 
				                                          MessageBox.Kind.Ok, 
				                                          null,
				                                          MessageBox.Selected.No,
				                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			}
		}
	}
	
	/// <summary>
	/// Raises the recovery supporter event.
	/// </summary>
	/// <param name="supporter">Supporter.</param>
	public void onRecoverySupporter(Supporter supporter)
	{
		// Once the supporter can sortie, the list panel returns; if it is still waiting, the
		// message is refreshed with the shorter time.
		if (supporter.SortieTime <= UniqueComponent<gv>.Instance.Now.DateTimeNow)
		{
			mainPanel.SetActive(true);
			selectItemPanel.SetActive(false);
		}
		else
		{
			setSelectWindowMessage(supporter);
		}
		
		// Refetched so ticket counts and gem totals show what is left after the item was used.
		getConsumptionItemList();
	}

    private void Update()
    {
       
    }

    /// <summary>
    /// 出撃クリック
    /// </summary>
	public void onClick_MissionStart()
    {
        Logger.info("On Click Mission Start");

		// While the mission-select tutorial is pending, starting is blocked and no request is
		// sent.
		if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowMissionSelect)
		{
			UniqueComponent<MessageBox>.Instance.open(string.Empty,
			                                          Localization.Get("Message_Menu_SupportSelect_NotCompleteMissionTutorial"),
			                                          MessageBox.Kind.Ok);
			return;
		}
		
		// The bridge is set up before the request, so the coroutine started on success finds it
		// ready.
		cMissionStartBridge.Setup();
		
		// Set
		MissionData = UniqueComponent<gv>.Instance.MissionData;
		SupporterData = UniqueComponent<gv>.Instance.SupporterData;
		// The failed flag is cleared before every start attempt.
		UniqueComponent<gv>.Instance.IsMissionFailed = false;
		
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		
		startMission();
    }
    
    /// <summary>
    /// 戻るボタンクリック時の処理
    /// </summary>
	public void onClick_Back()
    {
		// Back closes the item-select panel first; only from the main panel does it leave the
		// menu.
		if (mainPanel.activeSelf)
		{
			UniqueComponent<MenuController>.Instance.back();
		}
		else
		{
			mainPanel.SetActive(true);
			selectItemPanel.SetActive(false);
		}
    }
    
    /// <summary>
    /// ミッション開始
    /// </summary>
	private void startMission()
    {
        // The filter blocks input while the request is in flight; both the failure path and
        // OnDestroy hide it again.
        UniqueComponent<GlobalFilter>.Instance.show(true);

		// Event mission, running raid, rescue raid and normal mission are tried in that order, so
		// an event mission wins when more than one is set.
		if (UniqueComponent<gv>.Instance.SelectedEventMissionData != null)
		{
			Rebirth1.Network.RequestHelper.startMission(this, MissionData, UniqueComponent<gv>.Instance.SelectedEventMissionData, SupporterData);
		}
		else if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
		{
            Rebirth1.Network.RequestHelper.startMission(this, UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId, SupporterData);
		}
		else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
		{
			Rebirth1.Network.RequestHelper.startMission(this, UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserRaidId, SupporterData);
		}
		else
		{
			Rebirth1.Network.RequestHelper.startMission(this, MissionData, SupporterData);
		}
    }

    /// <summary>
    /// ミッション開始成功
    /// </summary>
    /// <param name="res"></param>
	public void onStartMission(Rebirth1.Network.StartMissionResponse res) 
    {
		Logger.info("===onStartMission===");

		// The frame rate is set to 30 before the mission sequence starts.
		Application.targetFrameRate = 30;				// ゲーム中はフレームレートを３０に設定
		UniqueComponent<NowLoading>.Instance.hide();	// ローディングを秒で閉じます
        UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = null;

        // The coroutine runs on the game manager, not on this menu, so it keeps going after this
        // screen is left.
        mbGameManager.instance.StartCoroutine(cMissionStartBridge.Sequence(res));
    }
    
    /// <summary>
    /// Raises the start mission failed event.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
	public void onStartMissionFailed(int errorCode)
    {
		Logger.warning("===onStartMissionFailed=== err=" + errorCode);
		// The filter is hidden before any message box opens, so the box can take input.
		UniqueComponent<GlobalFilter>.Instance.hide();
		
		switch (errorCode) 
		{
        case 47:
            // With gasoline items on hand, the item picker opens; otherwise the shop opens
            // instead.
            if (GasolineRecoveryItemList != null && GasolineRecoveryItemList.Count > 0)
			{
				UniqueComponent<GasolineRecoveryItemSelect>.Instance.open(GasolineRecoveryItemList);
			}
			else
			{
				UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.RecoverStamina);
			}
            break;
        case 226:
			// This error always goes back to the title scene once acknowledged.
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize("Error_Event_Time_Over"), 
			                                          MessageBox.Kind.Ok, 
			                                          delegate(MessageBox.Selected selected)
			                                          {
				MenuHelper.changeSceneTitle();
			},
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 236:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize("Error_Supporter_Unable_Sortie"), 
			                                          MessageBox.Kind.Ok, 
			                                          null,
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
            break;
        case 248:
			// The message key depends on whether the selected daily chapter is a guerrilla one;
			// this reads SelectDailyMissionChapterData, which must be set for this code.
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize(UniqueComponent<gv>.Instance.SelectDailyMissionChapterData.IsGuerrilla ? "Error_Guerrilla_Mission_Time_Over" : "Error_Daily_Mission_Time_Over"),
			                                          MessageBox.Kind.Ok, 
			                                          delegate(MessageBox.Selected selected)
			                                          {
		    	// The menu stack is popped back to home before home is selected, so back does not
		    	// return to this stale screen.
		    	UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Home");
                UniqueComponent<MenuController>.Instance.select("Menu_Home", true);
			},
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 260:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize("Error_Raid_Not_Exist"), 
			                                          MessageBox.Kind.Ok, 
			                                          delegate(MessageBox.Selected selected)
			                                          {
				UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Home");
				UniqueComponent<MenuController>.Instance.select("Menu_Home", true);
			},
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 261:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize("Error_Raid_Already_Dead"), 
			                                          MessageBox.Kind.Ok, 
			                                          delegate(MessageBox.Selected selected)
			                                          {
				// The raid entry is deleted only for the raid type that was used to start; a
				// normal or event start deletes nothing.
				if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
				{
                    Rebirth1.Network.RequestHelper.deleteRunningRaid(UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId);
				}
				else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
				{
                    Rebirth1.Network.RequestHelper.deleteRescueRaid(UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserRaidId);
				}

				UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Home");
				UniqueComponent<MenuController>.Instance.select("Menu_Home", true);
			},
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 262:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
			                                          Localization.Localize("Error_Raid_Already_Lost"), 
			                                          MessageBox.Kind.Ok, 
			                                          delegate(MessageBox.Selected selected)
			                                          {
				if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
				{
                    Rebirth1.Network.RequestHelper.deleteRunningRaid(UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId);
				}
				else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
				{
                    Rebirth1.Network.RequestHelper.deleteRescueRaid(UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserRaidId);
				}
				
				UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Home");
				UniqueComponent<MenuController>.Instance.select("Menu_Home", true);
			},
			                                          MessageBox.Selected.No,
			                                          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
        default:
            MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
			{
                if (type == CommonErrorHelper.Type.Title)
				{
                    MenuHelper.changeSceneTitle();
				}
				else if (type == CommonErrorHelper.Type.Retry)
				{
					// Retry sends the same start request again with the stored mission and
					// supporter.
					startMission();
				}
			});
            break;
		}
	}
    
    /// <summary>
    /// Raises the recovery gasoline event.
    /// </summary>
    public void onRecoveryGasoline()
    {
        getConsumptionItemList();
    }
    
    /// <summary>
    /// The select character.
    /// </summary>
    [System.Serializable]
    public class SelectCharacter
    {
        /// <summary>
        /// The name.
        /// </summary>
        public UILabel name;
		
		/// <summary>
		/// The level.
		/// </summary>
		public UILabel level;
		
        /// <summary>
        /// The image.
        /// </summary>
        public GameObject image;
		
		/// <summary>
		/// The name of the skill.
		/// </summary>
		public UILabel[] skillName;
		
		/// <summary>
		/// The skill effect.
		/// </summary>
		public UILabel[] skillEffect;
		
		/// <summary>
		/// The skill icons.
		/// </summary>
		public GameObject[] skillIcons;
    }
	
	/// <summary>
	/// The supporter voice set.
	/// </summary>
	[System.Serializable]
	public class SupporterVoiceSet
	{
		/// <summary>
		/// The supporter identifier.
		/// </summary>
		public Rebirth1.GM.eSupporter supporterId;
		
		/// <summary>
		/// The voice clips.
		/// </summary>
		public AudioClip[] voiceClips;
	}
}
