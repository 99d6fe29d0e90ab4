/*
 * Shows a bike next to the mako material chosen earlier and lets the user pick a support booster,
 * then runs the mako composition and its animation. onEnter reads the bike from the gv singleton
 * and requests the booster list. onGetMakoBoosterList orders the boosters and requests the
 * estimate, and onPreComposition fills the screen through setData and fades it in. Tapping a
 * booster toggles gv.MakoComposeSelectedSupportItem and redraws through setSupportItem. Composing
 * asks for confirmation, sends the gv selections, stores the result in gv and plays the animation
 * until Update ends it, then opens the result menu. The selected materia, mako stone and support
 * item live in gv and are shared with the menus before and after.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public partial class UI_Custom_Bike_MakoComposeSupportItem : MenuContents, Rebirth1.Network.PreCompositionListener.IEventListener, Rebirth1.Network.GetMakoBoosterListListener.IEventListener, Rebirth1.Network.MakoComposeBikeListener.IEventListener
{
	/*
	 * 変数
	 */
	[SerializeField] private UILabel name;
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject iconBackground;
	[SerializeField] private UISprite rarity;
	[SerializeField] private GameObject isEquip;
	[SerializeField] private GameObject isProtect;
	[SerializeField] private GameObject isNew;
	[SerializeField] private GameObject isAntiEnemy;

	[SerializeField] private UILabel level;
	[SerializeField] private UILabel elementDefence;
	[SerializeField] private UILabel elementCompatibility;
	[SerializeField] private UISprite elementCompatibilitySprite;
	[SerializeField] private UISprite[] elementIcon;
	[SerializeField] private UISprite[] elementTextIcon;
	[SerializeField] private UILabel[] makoRate;
	[SerializeField] private UILabel[] makoRateUpDown;
	[SerializeField] private UILabel[] makoElementAddValue;

	[SerializeField] private GameObject overLimitObject;
	[SerializeField] private UILabel overLimitLabel;
	[SerializeField] private GameObject makoCompositionObject;
	[SerializeField] private UILabel makoCompositionLabel;
	
	[SerializeField] private UILabel materialTitle;
	[SerializeField] private GameObject materialIcon;
	[SerializeField] private GameObject materialIconBackground;
	[SerializeField] private UISprite materialRarity;
	[SerializeField] private UILabel materialName;
	[SerializeField] private UILabel materialEffect;
	[SerializeField] private UILabel materialUseCount;
	
	[SerializeField] private GameObject[] supportItemIcon;
	[SerializeField] private GameObject[] supportItemIconBackground;
	[SerializeField] private GameObject[] supportItemIconEffect;
	[SerializeField] private UISprite[] supportItemRarity;
	[SerializeField] private UISprite[] supportItemRank;
	[SerializeField] private UILabel[] supportItemCount;
	[SerializeField] private UIButton[] supportItemButton;
	[SerializeField] private UILabel[] supportItemButtonLabel;
	[SerializeField] private Color enableSupportItemColor;
	[SerializeField] private Color disableSupportItemColor;
	[SerializeField] private Color selectedSupportItemButtonColor;
	
	[SerializeField] private UILabel cost;
	[SerializeField] private UIButton composeButton;
	[SerializeField] private UILabel composeLabel;
	[SerializeField] private GameObject composeHelpObject;
	[SerializeField] private UILabel composeHelpLabel;

	// 予告演出。
	[SerializeField] private float directionSecond = 10f; // 演出時間の強制終了。
	[SerializeField] private AudioClip selectSupportItem;
	[SerializeField] private AudioClip releaseSupportItem;
	private bool IsRunDirection { get; set; }
	private GameObject DirectionObject { get; set; }
	private Stopwatch DirectionStopwatch { get; set; }
	private GameEnum.Element DirectionElement { get; set; }
	private long DirectionCatalystRank { get; set; }
	
	[SerializeField] private Color[] elementColor;
	
	[SerializeField] private string rateUpColorString;
	[SerializeField] private string rateDownColorString;

	[SerializeField] private MakoComposeDirectionCreater direction;
	

	/*
	 * ゲッター
	 */
	private Bike BikeData { get; set; }
	private List<Item> MakoBooster { get; set; }
	private List<Rebirth1.Network.PreCompositionResponse.MakoCompositionParam> MakoParam { get; set; }
	

	/*
	 * イベント処理
	 */
	/// <summary>
	/// 「メニュー」が生成され有効になった時に呼ばれます.
	/// </summary>
	void Awake()
	{
		// Runs once when the component wakes, so the compose button starts in its active label
		// state; setSupportItem later switches it by the gil check.
		UI_ButtonLabelColor.setActive(this.composeButton, true, true);
	}

	/// <summary>
	/// 「メニュー」の遷移先がアクティブになったときに呼び出されます.
	/// </summary>
	override public void onEnter(MenuContents.CompleteEventHandler handler)
	{
		// Lets the MenuContents base do its enter handling before this screen starts its requests.
		base.onEnter(handler);

		
		var cimfo = UniqueComponent<CommonInformation>.Instance;
		// Routes the common back control to onClick_Back while this menu is active.
		cimfo.setClickBackHandler(this.onClick_Back);
		
		
		// 編集中の武器をセット
		this.BikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;

		// Nothing is drawn here: data arrives through the callbacks, booster list first, then the
		// estimate, and only onPreComposition fades the menu in.
		this.getMakoBoosterList();
	}

	/// <summary>
	/// 「メニュー」が破棄される時に呼ばれます.
	/// </summary>
	override public void onLeave(MenuContents.CompleteEventHandler handler)
	{
		base.onLeave(handler);
	}

	void Update()
	{
		// 予告演出中の処理。
		if (IsRunDirection)
		{
			// 予告演出強制終了処理
			if (DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= (directionSecond * 1000))
			{
				// With directionSecond at 10 the limit is 10000 ms, checked every frame, so the
				// animation ends on its own even if the user never taps.
				this.endDirection();
			}
			
			// During the animation the first tap asks the creator to skip to the end, and a tap
			// after that ends the direction, so leaving early takes two taps.
			if (Input.GetMouseButtonDown(0))
			{
				if (direction.SkippedDirection())
				{
					this.endDirection();
				}
				else
				{
					direction.SkipDirection();
				}
			}
		}
	}
	
	
	/// <summary>
	/// 魔晄合成補助アイテムリスト取得
	/// </summary>
	private void getMakoBoosterList()
	{
		// リクエスト送信
		RequestHelper.getMakoBoosterList(this);
	}

	/// <summary>
	/// 魔晄合成補助アイテムリスト取得成功時
	/// </summary>
	public void onGetMakoBoosterList(List<Item> list)
	{
		Logger.info("===call onGetMakoBoosterList===");
		
		// 補助アイテムを表示順にソートする(最低魔晄＜中魔晄＜高魔晄)
		this.MakoBooster = new List<Item>();
		// Slots follow the order of gv.MakoComposeSupportItemId, not the server list, so slot i
		// always shows the i-th configured booster; the asset name, rarity and rank lists are read
		// with the same index and must be at least as long.
		for (int i = 0; i < UniqueComponent<gv>.Instance.MakoComposeSupportItemId.Count; i++)
		{
			var item = list.Find(x => x.ItemId == UniqueComponent<gv>.Instance.MakoComposeSupportItemId[i]);
			// A booster missing from the response gets a placeholder built from the configured
			// data, so its slot still shows an icon and rank; Count is not set on it.
			if (item == null)
			{
				item = new Item
				{
					ItemId = UniqueComponent<gv>.Instance.MakoComposeSupportItemId[i],
					AssetName = UniqueComponent<gv>.Instance.MakoComposeSupportItemAssetName[i],
					Rarity = UniqueComponent<gv>.Instance.MakoComposeSupportItemRarity[i],
					MakoCatalystRank = UniqueComponent<gv>.Instance.MakoComposeSupportItemRank[i]
				};
			}
			// MakoBooster ends with one entry per configured id, and setData and setSupportItem
			// index the slot arrays by that count.
			this.MakoBooster.Add(item);
		}

		Logger.info("====魔晄ブースターの数 => " + UniqueComponent<gv>.Instance.MakoComposeSupportItemId.Count);
		
		// 魔晄概算を問い合わせる
		this.preComposition();
	}

	/// <summary>
	/// 魔晄合成補助アイテムリスト取得失敗時
	/// </summary>
	public void onGetMakoBoosterListFailed()
	{
		Logger.info("===call onGetMakoBoosterListFailed===");
		// A failed booster list sends the user to the title scene with no retry.
		MenuHelper.changeSceneTitle();
	}
	
	
	/// <summary>
	/// 魔晄概算を問い合わせ
	/// </summary>
	private void preComposition()
	{
		// The request body is {"material": {"item_type": ..., "user_item_id": ...}}; a selected
		// materia takes precedence, and only without one is the mako stone used, which must then
		// be set.
		var materialJson = new Dictionary<string, object>();
		if (UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null)
		{
			materialJson =  new Dictionary<string, object>()
			{
				{ "item_type", (long)GameEnum.Item.Materia },
				{ "user_item_id", UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Id },
			};
		}
		else
		{
			materialJson =  new Dictionary<string, object>()
			{
				{ "item_type", (long)GameEnum.Item.Material },
				{ "user_item_id", UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Id },
			};
		}
		var paramJson = new Dictionary<string, object>() { { "material", materialJson } };
		// The estimate answers for this bike and this material; its Params are kept for
		// setSupportItem, which compares the entries by support item id.
		RequestHelper.preComposition(this,
		                             this.BikeData.Id,
		                             GameEnum.CustomCategory.Weapon,
		                             GameEnum.CustomExecuteType.MakoComposition,
		                             paramJson);
	}

	/// <summary>
	/// 魔晄概算の成功時
	/// </summary>
	public void onPreComposition(Rebirth1.Network.PreCompositionResponse response)
	{
		Logger.info("===call onPreComposition===");
		
		// setData runs before startFadeIn so every label is filled before the menu becomes
		// visible.
		this.setData(response.MakoCompositionResult);
		
		// メニュー表示
		this.startFadeIn();
	}

	/// <summary>
	/// 魔晄概算の失敗時
	/// </summary>
	public void onPreCompositionFailed(int errorCode)
	{
		Logger.error("===call onPreCompositionFailed===");
		
		// Title returns to the title scene and Retry resends the same estimate; other types do
		// nothing here, so the menu stays hidden.
		MenuHelper.processCommonError(errorCode, (type)=>
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
			else if (type == CommonErrorHelper.Type.Retry)
			{
				this.preComposition();
			}
		});
	}
	
	
	/// <summary>
	/// データをメニューに渡す
	/// </summary>
	private void setData(Rebirth1.Network.PreCompositionResponse.MakoCompositionValue makoCompositionValue)
	{
		this.name.text = Localization.Get(BikeData.Name);

		AssetBundleHelper.Instance.loadIcon(this.icon, BikeData);
		NGUIUtils.setSprite(this.iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, BikeData.Rarity));
		this.rarity.spriteName = MenuHelper.getRaritySpriteName(BikeData.Rarity);
		// The equip marker shows when the bike is equipped or in a preset, and setPresetEquip gets
		// true only for a preset bike that is not the equipped one, so the two cases can look
		// different.
		this.isEquip.SetActive(BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId ||
		                       UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
		MenuHelper.setPresetEquip(this.isEquip, BikeData.Id != UniqueComponent<gv>.Instance.My.EquipBikeId &&
		                          UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
		this.isProtect.SetActive(BikeData.Protected);
		this.isNew.SetActive(BikeData.IsNew);
		this.isAntiEnemy.SetActive(BikeData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));

		// The maximum is LimitLevel plus OverLimitLevel; for example level 30 with 50 and 5 shows
		// 30 against 55.
		this.level.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), BikeData.Level, BikeData.LimitLevel + BikeData.OverLimitLevel);
		// The estimate's element, cast to int, indexes DefenceElement, MakoElementCompatibility
		// and elementColor, so those arrays must cover every element value.
		this.elementDefence.text = BikeData.DefenceElement[(int)makoCompositionValue.Element].ToString();
		this.elementCompatibility.text = MenuHelper.getMakoCompatibilityString(BikeData.MakoElementCompatibility[(int)makoCompositionValue.Element]);
		this.elementCompatibilitySprite.spriteName = MenuHelper.getMakoCompatibilitySpriteName(BikeData.MakoElementCompatibility[(int)makoCompositionValue.Element]);
		this.elementCompatibilitySprite.color = this.elementColor[(int)makoCompositionValue.Element];
		foreach (var icon in this.elementIcon)
		{
			icon.spriteName = MenuHelper.getElementTypeSpriteName(makoCompositionValue.Element);
		}
		foreach (var icon in this.elementTextIcon)
		{
			icon.spriteName = MenuHelper.getElementTypeTextSpriteName(makoCompositionValue.Element);
		}

		// 使用素材
		if (UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null)
		{
			// Same precedence as preComposition: a materia wins over the mako stone, and a materia
			// never shows a use count.
			this.materialTitle.text = Localization.Get("Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_Materia");
			AssetBundleHelper.Instance.loadIcon(this.materialIcon, UniqueComponent<gv>.Instance.MakoComposeSelectedMateria);
			NGUIUtils.setSprite(this.materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Rarity));
			this.materialRarity.spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Rarity);
			this.materialName.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Name);
			this.materialEffect.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.MakoComposeEffect);
			this.materialUseCount.gameObject.SetActive(false);
		}
		else
		{
			// Only mako stone crumbs show the needed count; the count text is still written when
			// the label is hidden.
			var isMakoStoneCrumb = UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoCatalystType == GameEnum.MakoCatalystType.MakoStoneCrumb;
			this.materialTitle.text = Localization.Get(isMakoStoneCrumb ? "Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_MakoStoneCrumb"
			                                           : "Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_Materia_MakoStone");
			AssetBundleHelper.Instance.loadIcon(this.materialIcon, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone);
			NGUIUtils.setSprite(this.materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Rarity, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.IconBackground));
			this.materialRarity.spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Rarity);
			this.materialName.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Name);
			this.materialEffect.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoComposeEffect);
			this.materialUseCount.gameObject.SetActive(isMakoStoneCrumb);
			this.materialUseCount.text = string.Format(Localization.Get("Label_UI_MakoComposeMakoStoneItem_NeedCount"), UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.NeedCount);
		}

		// 補助アイテム
		for (int i = 0; i < this.MakoBooster.Count; i++)
		{
			// The icon, rarity, rank and count arrays are indexed by booster slot and must hold at
			// least MakoBooster.Count entries.
			AssetBundleHelper.Instance.loadIcon(this.supportItemIcon[i], this.MakoBooster[i]);
			this.supportItemRarity[i].spriteName = MenuHelper.getRaritySpriteName(this.MakoBooster[i].Rarity);
			this.supportItemRank[i].spriteName = MenuHelper.getRankSpriteName(this.MakoBooster[i].MakoCatalystRank);
			this.supportItemCount[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoComposeSupportItem_SupportItemCount"), this.MakoBooster[i].Count);
		}

		// オーバーリミット数
		this.overLimitObject.SetActive(BikeData.CompositionCount > 0);
		this.overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), BikeData.CompositionCount);
		
		// 魔晄合成済み数
		this.makoCompositionObject.SetActive(BikeData.MakoCompositionFrameCount > 0);
		this.makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), BikeData.MakoCompositionFrameCount);

		// 魔晄情報
		this.MakoParam = makoCompositionValue.Params;

		// 補助アイテムの表示情報を反映
		this.setSupportItem();

		// 演出用の情報を取得
		this.DirectionElement = makoCompositionValue.Element;
		// The catalyst rank comes from the same material that was sent, materia first, and is
		// passed to the animation in startDirection.
		this.DirectionCatalystRank = UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null ? UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.MakoCatalystRank :
		                                         UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoCatalystRank;
	}

	/// <summary>
	/// 素材変更ボタン押下
	/// </summary>
	public void onClick_ChangeMaterial()
	{
		Logger.info("====Click onClick_ChangeMaterial====");
		// Returns to the menu this one was opened from, where the material is picked, keeping the
		// gv selections.
		UniqueComponent<MenuController>.Instance.select(UniqueComponent<MenuController>.Instance.BeforeMenuName, true);
	}

	/// <summary>
	/// The three button handlers map to slots 0, 1 and 2, so MakoBooster needs at least three
	/// entries for them.
	/// </summary>
	public void onClick_SupportItem01()
	{
		Logger.info("====Click onClick_SupportItem01====");
		this.onClick_SupportItem(0);
	}

	public void onClick_SupportItem02()
	{
		Logger.info("====Click onClick_SupportItem02====");
		this.onClick_SupportItem(1);
	}

	public void onClick_SupportItem03()
	{
		Logger.info("====Click onClick_SupportItem03====");
		this.onClick_SupportItem(2);
	}

	/// <summary>
	/// 補助アイテムボタン押下
	/// </summary>
	private void onClick_SupportItem(int index)
	{
		// Acts as a toggle: with slot 0 selected, tapping slot 0 clears the selection and tapping
		// slot 1 moves it there; each case plays its own sound.
		if (UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem == null ||
		    UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem.ItemId !=
		    this.MakoBooster[index].ItemId)
		{
			UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = this.MakoBooster[index];
			Rebirth1.Sys.cSe.PlayOneShot(selectSupportItem);
		}
		else
		{
			UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = null;
			Rebirth1.Sys.cSe.PlayOneShot(releaseSupportItem);
		}
		// Redraws right away so the highlight, rates and cost match the new selection.
		this.setSupportItem();
	}

	/// <summary>
	/// 補助アイテムの表示情報を反映: marks the selected booster, dims the ones not owned, and
	/// shows the rates, added values and cost of the estimate for the selected booster, each rate
	/// beside its change from the estimate without a booster.
	/// </summary>
	private void setSupportItem()
	{
		var selected = UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem;
		for (int i = 0; i < this.MakoBooster.Count; i++)
		{
			// Not-owned boosters get a disabled button, so only owned ones can be tapped and
			// selected.
			var isSelected = selected != null && selected.ItemId == this.MakoBooster[i].ItemId;
			var isOwned = this.MakoBooster[i].Count > 0;
			NGUIUtils.setSprite(this.supportItemIconBackground[i], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, this.MakoBooster[i].Rarity));
			this.supportItemIconEffect[i].SetActive(isSelected);
			this.supportItemButton[i].isEnabled = isOwned;
			if (isSelected)
			{
				// The selected slot is tinted; the others reset to their default color so an
				// earlier tint is removed.
				this.supportItemButton[i].defaultColor = this.selectedSupportItemButtonColor;
			}
			else
			{
				this.supportItemButton[i].ResetDefaultColor();
			}
			this.supportItemButtonLabel[i].color = isOwned ? this.enableSupportItemColor : this.disableSupportItemColor;
		}

		// The estimate whose support item id matches no booster is the one without a booster.
		var baseParam = this.MakoParam.Find(x => this.MakoBooster.Find(b => b.ItemId == x.SupportItemId) == null);
		var param = selected != null ? this.MakoParam.Find(x => x.SupportItemId == selected.ItemId) : baseParam;
		for (int i = 0; i < this.makoRate.Length; i++)
		{
			// The change is measured against the no-booster estimate: base 20 and booster 35 shows
			// 35% with +15%, and with nothing selected param is the base, so every change is zero
			// and its text is empty.
			var diff = param.Effects[i].Rate - baseParam.Effects[i].Rate;
			this.makoRate[i].text = param.Effects[i].Rate + "%";
			// The "+0;-0" format puts a sign on both sides, and "[-]" is NGUI's tag that ends a
			// color, so text after it returns to the label's own color.
			this.makoRateUpDown[i].text = diff == 0 ? string.Empty : (diff > 0 ? this.rateUpColorString : this.rateDownColorString) + diff.ToString("+0;-0") + "%[-]";
			this.makoElementAddValue[i].text = "+" + param.Effects[i].AddValue;
		}

		// 費用: composing needs the gil; when short, the button is off and the help tells why.
		var isGilShort = param.Cost > UniqueComponent<gv>.Instance.My.Gil;
		this.cost.text = MenuHelper.getGilString(param.Cost);
		this.cost.color = MenuHelper.getNecessaryCostTextColor(param.Cost);
		MenuHelper.setEnableCanPressButton(this.composeButton, !isGilShort);
		this.composeHelpObject.SetActive(isGilShort);
		this.composeHelpLabel.text = Localization.Get("Error_Gil_Not_Enough");
	}

	/// <summary>
	/// 合成実行ボタン押下
	/// </summary>
	public void onClick_Compose()
	{
		Logger.info("====Click onClick_Compose====");
		
		// Composition is sent only when Yes is chosen, and No is the default selection.
		UniqueComponent<IconMessageBox>.Instance.open(
		          string.Empty, string.Format(
			                                  Localization.Get("Message_Menu_Custom_Weapon_MakoComposeSupportItem_CheckMessage"),
			                                  Localization.Get(this.BikeData.Name), this.BikeData.Level),
		          IconMessageBox.Kind.YesNo, delegate(IconMessageBox.Selected selected)
		          {
			          if (selected == IconMessageBox.Selected.Yes)
			          {
				          this.makoCompose();
			          }
		          }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Menu_Custom_Weapon_MakoComposeSupportItem_Compose", "Label_Menu_Cancel");
		// The bike icon and its equip, protect, new and preset markers are set on the box after it
		// opens.
		UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Bike, this.BikeData, this.BikeData.Rarity);
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(this.BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId,
		                                                     this.BikeData.Protected,
		                                                     this.BikeData.IsNew,
		                                                     UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
	}
	
	/// <summary>
	/// 魔晄合成実行
	/// </summary>
	private void makoCompose()
	{
		// Sends all three gv selections; either material may be null, and the support item is null
		// when none is picked.
		RequestHelper.makoComposeBike(this,
		                              this.BikeData,
		                              UniqueComponent<gv>.Instance.MakoComposeSelectedMateria,
		                              UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone,
		                              UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem);
	}

	/// <summary>
	/// 魔晄合成成功時
	/// </summary>
	public void onMakoComposeBike(Rebirth1.Network.MakoComposeBikeResponse response)
	{
		Logger.info("===call onMakoComposeBike===");
		// The result is kept in gv because both startDirection and the result menu read it from
		// there.
		UniqueComponent<gv>.Instance.MakoComposeBikeResult = response.Result;

		//  演出スタート。
		this.startDirection(response);
	}

	/// <summary>
	/// 魔晄合成成功演出スタート。
	/// </summary>
	private void startDirection(Rebirth1.Network.MakoComposeBikeResponse response)
	{
		// 魔晄合成のランクを決める。
		var rank = GameEnum.MakoCompositionRank.None;
		// The rank comes from the first result param with an id above zero that the bike did not
		// already have, i.e. the newly filled frame; if none qualifies the rank stays None. This
		// relies on BikeData still holding the params from before the request.
		foreach (var param in UniqueComponent<gv>.Instance.MakoComposeBikeResult.MakoCompositionParams)
		{
			if (param.Id > 0 &&
			    this.BikeData.MakoCompositionParams.Find(x => x.Id == param.Id) == null)
			{
				rank = param.CompositionRank;
				break;
			}
		}

		// 演出スタート。
		this.IsRunDirection = true;

		// The camera is turned off and the global filter shown for the animation; endDirection
		// reverses both.
		MenuHelper.setCameraEnable(false);
		UniqueComponent<GlobalFilter>.Instance.show(true);

		this.DirectionObject = this.direction.Create(
		                                             true,
		                                             this.DirectionElement,
		                                             this.BikeData.BikeId,
		                                             (int)this.DirectionCatalystRank,
		                                             UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem,
		                                             rank);

		// 演出の時間を計る。
		this.DirectionStopwatch = new System.Diagnostics.Stopwatch();
		// The stopwatch starts after Create, so the timeout in Update counts from the start of the
		// animation.
		this.DirectionStopwatch.Start();
	}

	/// <summary>
	/// 魔晄合成成功演出エンド。
	/// </summary>
	private void endDirection()
	{
		// The menu is made transparent before switching, and IsRunDirection is cleared before the
		// next frame so Update does not end the direction a second time.
		this.Alpha = 0;
		this.direction.Destroy();
		this.DirectionStopwatch.Stop();
		UniqueComponent<GlobalFilter>.Instance.hide();
		MenuHelper.setCameraEnable(true);
		this.IsRunDirection = false;

		// Opens the result menu, which reads the result stored in gv.
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoComposeResult", true);
		return;
	}
	
	/// <summary>
	/// 魔晄合成失敗時
	/// </summary>
	public void onMakoComposeBikeFailed(int errorCode)
	{
		Logger.error("===call onMakoComposeBikeFailed===");
		
		// Known composition errors each show their localized message and leave the user on this
		// screen with no retry.
		switch (errorCode)
		{
			case ErrorCode.Error_Gil_Not_Enough:
				// This case alone uses a fixed "Failed" title instead of the localized error
				// title.
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Bike_Not_Exist:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Bike_Not_Exist"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Materia_Not_Exist:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Materia_Not_Exist"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Protected_Item:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Protected_Item"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Material_Not_Enough:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Material_Not_Enough"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Mako_Material_Not_Exists:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Mako_Material_Not_Exists"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Mako_Compose_Not_Selected_Material:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Mako_Compose_Not_Selected_Material"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Mako_Composie_Count_Limited:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Mako_Composie_Count_Limited"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Mako_Composie_Frame_Count_Limited:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Mako_Composie_Frame_Count_Limited"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Not_Target_Mako_Material:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Not_Target_Mako_Material"),
				                                          MessageBox.Kind.Ok, null);
				break;
			case ErrorCode.Error_Not_Target_Mako_Materia:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"),
				                                          Localization.Get("Error_Not_Target_Mako_Materia"),
				                                          MessageBox.Kind.Ok, null);
				break;
			default:
				// 共通エラー
				MenuHelper.processCommonError(errorCode, (type)=>
				{
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						this.makoCompose();
					}
				});
				break;
		}
	}

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("====Click onClick_Back====");
		// Removes the compose menu's stack entry and then selects that menu, returning to it from
		// this screen.
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_MakoCompose");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", false);
	}
}
