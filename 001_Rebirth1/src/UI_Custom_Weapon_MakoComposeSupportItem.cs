/*
 * Runs the screen where a booster is picked for refining the selected weapon with a chosen materia
 * or mako stone. onEnter reads the weapon from the shared gv singleton and asks the server for the
 * booster list. onGetMakoBoosterList lines that list up with gv's configured booster slots, then
 * preComposition asks the server for an estimate, whose reply drives setData and the fade-in.
 * Booster clicks toggle gv.MakoComposeSelectedSupportItem and redraw the estimate through
 * setSupportItem. A confirmed compose sends the request, plays the refining effect while Update
 * watches a timer and clicks, and then opens the result menu.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// 武器強化メニュー.
/// </summary>
public partial class UI_Custom_Weapon_MakoComposeSupportItem : MenuContents,
	PreCompositionListener.IEventListener,
    GetMakoBoosterListListener.IEventListener,
    MakoComposeWeaponListener.IEventListener
{

    [SerializeField]
    private UILabel name;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject iconBackground;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private GameObject isEquip;
    [SerializeField]
    private GameObject isProtect;
    [SerializeField]
    private GameObject isNew;
    [SerializeField]
    private GameObject isAntiEnemy;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel elementPower;
    [SerializeField]
    private UILabel elementCompatibility;
    [SerializeField]
    private UISprite elementCompatibilitySprite;
    /// <summary>
    /// All sprites in this array get the same element sprite in setData, so any number of them can
    /// be placed.
    /// </summary>
    [SerializeField]
    private UISprite[] elementIcon;
    [SerializeField]
    private UISprite[] elementTextIcon;
    /// <summary>
    /// makoRate, makoRateUpDown and makoElementAddValue are parallel per-effect slots;
    /// setSupportItem loops over makoRate.Length and indexes the other two and both estimates'
    /// Effects lists with the same index, so none of them may be shorter than makoRate.
    /// </summary>
    [SerializeField]
    private UILabel[] makoRate;
    [SerializeField]
    private UILabel[] makoRateUpDown;
    [SerializeField]
    private UILabel[] makoElementAddValue;
    [SerializeField]
    private GameObject overLimitObject;
    [SerializeField]
    private UILabel overLimitLabel;
    [SerializeField]
    private GameObject makoCompositionObject;
    [SerializeField]
    private UILabel makoCompositionLabel;
	[SerializeField]
	private UILabel materialTitle;
	[SerializeField]
	private GameObject materialIcon;
	[SerializeField]
	private GameObject materialIconBackground;
	[SerializeField]
	private UISprite materialRarity;
	[SerializeField]
	private UILabel materialName;
	[SerializeField]
	private UILabel materialEffect;
    [SerializeField]
    private UILabel materialUseCount;
    /// <summary>
    /// The supportItem arrays are parallel per-booster slots indexed like MakoBooster, so each
    /// needs at least as many entries as gv configures booster ids.
    /// </summary>
    [SerializeField]
    private GameObject[] supportItemIcon;
    [SerializeField]
    private GameObject[] supportItemIconBackground;
    [SerializeField]
    private GameObject[] supportItemIconEffect;
    [SerializeField]
    private UISprite[] supportItemRarity;
    [SerializeField]
    private UISprite[] supportItemRank;
    [SerializeField]
    private UILabel[] supportItemCount;
    [SerializeField]
    private UIButton[] supportItemButton;
    [SerializeField]
    private UILabel[] supportItemButtonLabel;
    [SerializeField]
    private Color enableSupportItemColor;
    [SerializeField]
    private Color disableSupportItemColor;
    [SerializeField]
    private Color selectedSupportItemButtonColor;
    [SerializeField]
    private UILabel cost;
    [SerializeField]
    private UIButton composeButton;
    [SerializeField]
    private UILabel composeLabel;
    [SerializeField]
    private GameObject composeHelpObject;
    [SerializeField]
    private UILabel composeHelpLabel;
    [SerializeField]
    private AudioClip selectSupportItem;
    [SerializeField]
    private AudioClip releaseSupportItem;
    /// <summary>
    /// Indexed by the integer value of the estimate's element in setData, so it needs an entry for
    /// every element value the server can return.
    /// </summary>
    [SerializeField]
    private Color[] elementColor;
    /// <summary>
    /// Prepended to a positive rate change, whose text is closed with "[-]", the NGUI tag that ends
    /// a colored span; rateDownColorString plays the same part for negative changes.
    /// </summary>
    [SerializeField]
    private string rateUpColorString;
    [SerializeField]
    private string rateDownColorString;
    /// <summary>
    /// Length of the refining effect in seconds; Update compares it against the stopwatch in
    /// milliseconds, so 10.0 ends the effect after 10000 ms.
    /// </summary>
    [SerializeField]
    private float directionSecond = 10.0f;
    [SerializeField]
    private MakoComposeDirectionCreater direction;

	/// <summary>
	/// Set in onEnter from gv and read by every later step, including the request payloads.
	/// </summary>
	private Weapon WeaponData { get; set; }
	/// <summary>
	/// Built in onGetMakoBoosterList in the order of gv's configured ids, so entry i belongs to
	/// button slot i.
	/// </summary>
	private List<Item> MakoBooster { get; set; }
    /// <summary>
    /// Estimate entries from the pre-composition reply, one per booster choice including the
    /// no-booster case; set in setData and read by setSupportItem.
    /// </summary>
    private List<PreCompositionResponse.MakoCompositionParam> MakoParam { get; set; }
    /// <summary>
    /// Gates Update; true only between startDirection and endDirection.
    /// </summary>
    private bool IsRunDirection { get; set; }
    private GameObject DirectionObject { get; set; }
    private Stopwatch DirectionStopwatch { get; set; }
    /// <summary>
    /// Element and catalyst rank are captured in setData so startDirection can build the effect
    /// without the estimate reply.
    /// </summary>
    private GameEnum.Element DirectionElement { get; set; }
    private long DirectionCatalystRank { get; set; }

    /// <summary>
    /// Sets the compose button's starting color state; setSupportItem switches it later according
    /// to gil.
    /// </summary>
    void Awake()
    {
        // ボタンの色を初期化
        UI_ButtonLabelColor.setActive(composeButton, true, true);
    }

    /// <summary>
    /// The weapon must be read before the booster request, because the request chain ends in
    /// preComposition and setData, which both use WeaponData.
    /// </summary>
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // 戻るボタンの設定
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // 選択中の武器を取得
        WeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;

        // 魔晄ブースターリストの取得
        getMakoBoosterList();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }

    void Update()
    {
        // Nothing happens between effects; during one, a timeout and screen clicks can both end
        // it.
        if (IsRunDirection)
        {
            // With directionSecond at 10.0, the effect ends once 10000 ms have elapsed, whether or
            // not the player clicked.
            if (DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000.0f)
            {
                endDirection();
            }

            // The first click only skips the effect's animation; a click after it has been skipped
            // ends the effect and leaves the screen.
            if (Input.GetMouseButtonDown(0))
            {
                if (direction.SkippedDirection())
                {
                    endDirection();
                }
                else
                {
                    direction.SkipDirection();
                }
            } 
        }
    }

    /// <summary>
    /// 魔晄ブースターリストを取得
    /// </summary>
    private void getMakoBoosterList()
    {
        // The reply arrives through onGetMakoBoosterList or onGetMakoBoosterListFailed on this
        // object.
        RequestHelper.getMakoBoosterList(this);
    }

    /// <summary>
    /// 魔晄ブースターリスト取得成功
    /// </summary>
    /// <param name="list"></param>
    public void onGetMakoBoosterList(List<Item> list)
    {
        Logger.info("===call onGetMakoBoosterList===");

        // 魔晄ブースターリストを格納
        MakoBooster = new List<Item>();
        // The loop follows gv's configured ids, not the server list, so booster order and count
        // match the button slots; ids the server returns that are not configured are ignored.
        for (int i = 0; i < UniqueComponent<gv>.Instance.MakoComposeSupportItemId.Count; ++i)
        {
            // サーバから取得した魔晄ブースターリスト内から見つからなかった場合、初期データを作成し格納
            Item item = list.Find(x => x.ItemId == UniqueComponent<gv>.Instance.MakoComposeSupportItemId[i]);
            if (item == null)
            {
                // The placeholder copies asset name, rarity and rank from gv's parallel arrays at
                // the same index, so those arrays need at least as many entries as the id list.
                item = new Item()
                {
                    ItemId = UniqueComponent<gv>.Instance.MakoComposeSupportItemId[i],
                    AssetName = UniqueComponent<gv>.Instance.MakoComposeSupportItemAssetName[i],
                    Rarity = UniqueComponent<gv>.Instance.MakoComposeSupportItemRarity[i],
                    MakoCatalystRank = UniqueComponent<gv>.Instance.MakoComposeSupportItemRank[i]
                };
            }
            MakoBooster.Add(item);
        }
        // This logs the configured slot count, not the size of the server list.
        Logger.info("====魔晄ブースターの数 => " + UniqueComponent<gv>.Instance.MakoComposeSupportItemId.Count);

        // 精錬事前実行
        preComposition();
    }

    /// <summary>
    /// 魔晄ブースターリスト取得失敗
    /// </summary>
    public void onGetMakoBoosterListFailed()
    {
        Logger.info("===call onGetMakoBoosterListFailed===");

        // Losing the booster list takes the player back to the title scene instead of showing the
        // screen half filled.
        MenuHelper.changeSceneTitle();
    }

    /// <summary>
    /// 事前実行
    /// </summary>
    private void preComposition()
    {
        // The server receives one "material" entry naming the item type and the user's item id.
        Dictionary<string, object> material = new Dictionary<string, object>();

        // マテリアを素材に指定する場合
        if (UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null)
        {
            material["material"] = new Dictionary<string, object>()
            {
                { "item_type", (long)GameEnum.Item.Materia },
                { "user_item_id", UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Id }
            };
        }
        // 魔晄石を素材に指定する場合
        else
        {
            material["material"] = new Dictionary<string, object>()
            {
                { "item_type", (long)GameEnum.Item.Material },
                { "user_item_id", UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Id }
            };
        }

        // The reply arrives through onPreComposition or onPreCompositionFailed.
        RequestHelper.preComposition(this, WeaponData.Id, GameEnum.CustomCategory.Weapon, GameEnum.CustomExecuteType.MakoComposition, material);
    }

    /// <summary>
    /// 事前実行成功
    /// </summary>
    /// <param name="response"></param>
    public void onPreComposition(PreCompositionResponse response)
    {
        Logger.info("===call onPreComposition===");

        // データ設定
        setData(response.MakoCompositionResult);

        // フェードイン開始
        startFadeIn();
    }

    /// <summary>
    /// 精錬事前実行失敗
    /// </summary>
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");

        // Title goes to the title scene and Retry sends the same estimate request again; any other
        // type leaves the screen as it is.
        MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
            else if (type == CommonErrorHelper.Type.Retry)
            {
                preComposition();
            }
        });
    }

    /// <summary>
    /// データ設定
    /// </summary>
    private void setData(PreCompositionResponse.MakoCompositionValue makoCompositionValue)
    {
        // 名前
        name.text = Localization.Get(WeaponData.Name);

        // アイコン
        AssetBundleHelper.Instance.loadIcon(icon, WeaponData);
        NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, WeaponData.Rarity));

        // レアリティ
        rarity.spriteName = MenuHelper.getRaritySpriteName(WeaponData.Rarity);

        // 装備中
        isEquip.SetActive(WeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id));
        // The preset look applies only when the weapon is in a preset but is not the weapon
        // equipped now.
        MenuHelper.setPresetEquip(isEquip,
            WeaponData.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId
            && UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id));

        // 保護中
        isProtect.SetActive(WeaponData.Protected);
        isNew.SetActive(WeaponData.IsNew);
        isAntiEnemy.SetActive(WeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));

        // レベル
        level.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);

        // 属性
        elementPower.text = WeaponData.AttackElement[(int)makoCompositionValue.Element].ToString();
        elementCompatibility.text = MenuHelper.getMakoCompatibilityString(WeaponData.MakoElementCompatibility[(int)makoCompositionValue.Element]);
        elementCompatibilitySprite.spriteName = MenuHelper.getMakoCompatibilitySpriteName(WeaponData.MakoElementCompatibility[(int)makoCompositionValue.Element]);
        elementCompatibilitySprite.color = elementColor[(int)makoCompositionValue.Element];
        // 属性アイコン
        foreach (var sprite in elementIcon)
        {
            sprite.spriteName = MenuHelper.getElementTypeSpriteName(makoCompositionValue.Element);
        }
		// 属性テキストアイコン
		foreach (var sprite in elementTextIcon)
		{
			sprite.spriteName = MenuHelper.getElementTypeTextSpriteName(makoCompositionValue.Element);
		}

		// 素材
		// マテリア
		if (UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null)
		{
			materialTitle.text = Localization.Get("Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_Materia");
			AssetBundleHelper.Instance.loadIcon(materialIcon, UniqueComponent<gv>.Instance.MakoComposeSelectedMateria);
			NGUIUtils.setSprite(materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Rarity));
			materialRarity.spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Rarity);
			materialName.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.Name);
            materialEffect.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.MakoComposeEffect);
            // A materia has no use count, so the label is hidden in this branch.
            materialUseCount.gameObject.SetActive(false);
        }
        // 魔晄石
        else
		{
            // Only mako stone crumbs pick a different title and show the needed count; the count
            // text is still filled for other stones but stays hidden.
            bool isCrumb = UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoCatalystType == GameEnum.MakoCatalystType.MakoStoneCrumb;
			materialTitle.text = Localization.Get(isCrumb ? "Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_MakoStoneCrumb" : "Label_Menu_Custom_Weapon_MakoComposeSupportItem_UseMaterial_Materia_MakoStone");
			AssetBundleHelper.Instance.loadIcon(materialIcon, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone);
			NGUIUtils.setSprite(materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Rarity, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.IconBackground));
			materialRarity.spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Rarity);
			materialName.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.Name);
            materialEffect.text = Localization.Get(UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoComposeEffect);
            materialUseCount.gameObject.SetActive(isCrumb);
            materialUseCount.text = string.Format(Localization.Get("Label_UI_MakoComposeMakoStoneItem_NeedCount"), UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.NeedCount);
        }

        // 魔晄ブースター
        for (int i = 0; i < MakoBooster.Count; ++i)
        {
            AssetBundleHelper.Instance.loadIcon(supportItemIcon[i], MakoBooster[i]);
            supportItemRarity[i].spriteName = MenuHelper.getRaritySpriteName( MakoBooster[i].Rarity);
            supportItemRank[i].spriteName = MenuHelper.getRankSpriteName(MakoBooster[i].MakoCatalystRank);

            supportItemCount[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoComposeSupportItem_SupportItemCount"), MakoBooster[i].Count);
        }

        // 限界突破回数
        overLimitObject.SetActive(WeaponData.CompositionCount > 0);
        overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), WeaponData.CompositionCount);

        // 魔晄精錬回数
        makoCompositionObject.SetActive(WeaponData.MakoCompositionFrameCount > 0);
        makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), WeaponData.MakoCompositionFrameCount);

        // 精錬効果リスト
        MakoParam = makoCompositionValue.Params;

        // 魔晄ブースター欄設定 
        setSupportItem();

        // 演出用属性設定
        DirectionElement = makoCompositionValue.Element;

        // 演出用魔晄カタリストランク設定
        DirectionCatalystRank = UniqueComponent<gv>.Instance.MakoComposeSelectedMateria != null ? UniqueComponent<gv>.Instance.MakoComposeSelectedMateria.MakoCatalystRank : UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone.MakoCatalystRank;
    }

    /// <summary>
    /// 素材変更ボタン押下.
    /// </summary>
    public void onClick_ChangeMaterial()
    {
        Logger.info("====Click onClick_ChangeMaterial====");

        // Selections stay in gv, so the previous menu can show the current choice when the player
        // changes material.
        UniqueComponent<MenuController>.Instance.select(UniqueComponent<MenuController>.Instance.BeforeMenuName, true);
    }

    /// <summary>
    /// 魔晄ブースター選択押下.
    /// </summary>
    public void onClick_SupportItem01()
    {
        Logger.info("====Click onClick_SupportItem01====");

        // The three button handlers map slots 1 to 3 onto indices 0 to 2 of MakoBooster.
        onClick_SupportItem(0);
    }

    /// <summary>
    /// 魔晄ブースター選択押下.
    /// </summary>
    public void onClick_SupportItem02()
    {
        Logger.info("====Click onClick_SupportItem02====");

        onClick_SupportItem(1);
    }

    /// <summary>
    /// 魔晄ブースター選択押下.
    /// </summary>
    public void onClick_SupportItem03()
    {
        Logger.info("====Click onClick_SupportItem03====");

        onClick_SupportItem(2);
    }

    /// <summary>
    /// 魔晄ブースター選択押下.
    /// </summary>
    private void onClick_SupportItem(int index)
    {
        // 選択する場合
        if (UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem == null || UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem.ItemId != MakoBooster[index].ItemId)
        {
            // 選択中の魔晄ブースターを格納
            UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = MakoBooster[index];

            // 効果音再生
            Rebirth1.Sys.cSe.PlayOneShot(selectSupportItem);
        }
        // 選択解除する場合
        else
        {
            // 選択中の魔晄ブースターを削除
            UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = null;

            // 効果音再生
            Rebirth1.Sys.cSe.PlayOneShot(releaseSupportItem);
        }

        // 魔晄ブースター欄設定 
        setSupportItem();
    }

    /// <summary>
    /// 魔晄ブースター欄設定: marks the selected booster, dims the ones not owned, and shows the
    /// rates, added values and cost of the estimate for the selected booster, each rate beside its
    /// change from the estimate without a booster.
    /// </summary>
    private void setSupportItem()
    {
        Item selected = UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem;
        for (int i = 0; i < MakoBooster.Count; ++i)
        {
            // Selection is matched by item id, not by reference, so the placeholder items built in
            // onGetMakoBoosterList match as well.
            bool isSelected = selected != null && selected.ItemId == MakoBooster[i].ItemId;
            bool isOwned = MakoBooster[i].Count > 0;
            NGUIUtils.setSprite(supportItemIconBackground[i], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, MakoBooster[i].Rarity));
            supportItemIconEffect[i].SetActive(isSelected);
            // Boosters the player does not own cannot be pressed, and their labels take the
            // disabled color.
            supportItemButton[i].isEnabled = isOwned;
            if (isSelected)
            {
                // A selected slot keeps its highlight color after hover and press; other slots go
                // back to the button's own default.
                supportItemButton[i].defaultColor = selectedSupportItemButtonColor;
            }
            else
            {
                supportItemButton[i].ResetDefaultColor();
            }
            supportItemButtonLabel[i].color = isOwned ? enableSupportItemColor : disableSupportItemColor;
        }

        // 魔晄ブースターなしの精錬効果: the entry whose support item id matches no booster.
        PreCompositionResponse.MakoCompositionParam baseParam = MakoParam.Find(x => MakoBooster.Find(b => b.ItemId == x.SupportItemId) == null);
        // With a booster chosen, its estimate is shown; without one, the no-booster estimate is
        // compared with itself, so every change is zero.
        PreCompositionResponse.MakoCompositionParam param = selected != null ? MakoParam.Find(x => x.SupportItemId == selected.ItemId) : baseParam;
        for (int i = 0; i < makoRate.Length; ++i)
        {
            // If the base rate is 30 and the booster rate is 45, diff is 15, and the up color
            // string plus "+15%[-]" appears beside "45%".
            long diff = param.Effects[i].Rate - baseParam.Effects[i].Rate;
            makoRate[i].text = param.Effects[i].Rate + "%";
            // The format "+0;-0" always shows a sign; a zero change shows nothing at all.
            makoRateUpDown[i].text = diff == 0 ? string.Empty : (diff > 0 ? rateUpColorString : rateDownColorString) + diff.ToString("+0;-0") + "%[-]";
            makoElementAddValue[i].text = "+" + param.Effects[i].AddValue;
        }

        // 費用: composing needs the gil; when short, the button is off and the help tells why.
        bool isGilShort = param.Cost > UniqueComponent<gv>.Instance.My.Gil;
        cost.text = MenuHelper.getGilString(param.Cost);
        cost.color = MenuHelper.getNecessaryCostTextColor(param.Cost);
        MenuHelper.setEnableCanPressButton(composeButton, !isGilShort);
        composeHelpObject.SetActive(isGilShort);
        // The help text is always filled but only visible while gil is short.
        composeHelpLabel.text = Localization.Get("Error_Gil_Not_Enough");
    }

    /// <summary>
    /// 精錬ボタン押下.
    /// </summary>
    public void onClick_Compose()
    {
        Logger.info("====Click onClick_Compose====");

		// メッセージウィンドウ
		UniqueComponent<IconMessageBox>.Instance.open(
			string.Empty,
			string.Format(Localization.Get("Message_Menu_Custom_Weapon_MakoComposeSupportItem_CheckMessage"), Localization.Get(WeaponData.Name), WeaponData.Level),
			IconMessageBox.Kind.YesNo,
			selected =>
			{
				// キャンセル以外
				if (selected == IconMessageBox.Selected.Yes)
				{
					makoCompose();
				}
			},
			IconMessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Label_Menu_Custom_Weapon_MakoComposeSupportItem_Compose",
			"Label_Menu_Cancel"
		);
		// The dialog shows the weapon's icon with the same equip, protect, new and preset badges
		// the screen shows.
		UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, WeaponData, WeaponData.Rarity);
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(
			isEnableEquip: (WeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId),
			isEnableProtect: WeaponData.Protected,
			isEnableNew: WeaponData.IsNew,
			isEnablePreset: UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id));
    }

	/// <summary>
	/// 武器精錬
	/// </summary>
	private void makoCompose()
	{
        // The current gv selections are sent as they stand, and the support item may be null when
        // no booster is chosen; the Retry path in onMakoComposeWeaponFailed calls this again with
        // the same values.
        RequestHelper.makoComposeWeapon(this, WeaponData, UniqueComponent<gv>.Instance.MakoComposeSelectedMateria, UniqueComponent<gv>.Instance.MakoComposeSelectedMakoStone, UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem);
	}

    /// <summary>
    /// 魔晄精錬成功
    /// </summary>
    /// <param name="response"></param>
	public void onMakoComposeWeapon(MakoComposeWeaponResponse response)
	{
		Logger.info("===call onMakoComposeWeapon===");
        // The result is stored in gv before the effect begins, and startDirection reads it back
        // from there.
        UniqueComponent<gv>.Instance.MakoComposeWeaponResult = response.Result;

        // 演出を開始
        startDirection(response);
	}

    /// <summary>
    /// 演出を開始
    /// </summary>
    private void startDirection(MakoComposeWeaponResponse response)
    {
        // 精錬ランク設定
        GameEnum.MakoCompositionRank rank = GameEnum.MakoCompositionRank.None;
        // The rank used for the effect is that of the first returned param with a positive id that
        // WeaponData does not already list; if none qualifies, the rank stays None.
        foreach (var param in UniqueComponent<gv>.Instance.MakoComposeWeaponResult.MakoCompositionParams)
        {
            if (param.Id > 0 && WeaponData.MakoCompositionParams.Find(x => x.Id == param.Id) == null)
            {
                rank = param.CompositionRank;
                break;
            }
        }

        // Setting the flag first lets Update start timing and watching clicks on the next frame.
        IsRunDirection = true;
        // Disabling the menu camera and showing the global filter make room for the effect;
        // endDirection undoes both.
        MenuHelper.setCameraEnable(false);
        UniqueComponent<GlobalFilter>.Instance.show(true);
        DirectionObject = direction.Create(false, DirectionElement, WeaponData.WeaponId, (int)DirectionCatalystRank, UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem, rank);
        // A new stopwatch is made for each effect, so timing never carries over from an earlier
        // one.
        DirectionStopwatch = new Stopwatch();
        DirectionStopwatch.Start();
    }

    /// <summary>
    /// 演出を終了
    /// </summary>
    private void endDirection()
    {
        // Alpha 0 hides this menu before the effect is destroyed, so it does not reappear briefly
        // before the result menu opens.
        Alpha = 0.0f;
        direction.Destroy();
        DirectionStopwatch.Stop();
        UniqueComponent<GlobalFilter>.Instance.hide();
        MenuHelper.setCameraEnable(true);

        // Clearing the flag stops Update from calling endDirection a second time, for example on a
        // later click.
        IsRunDirection = false;

        // 魔晄精錬結果へ
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoComposeResult", true);
    }

    /// <summary>
    /// 魔晄精錬失敗.
    /// </summary>
    /// <param name="errorCode"></param>
    public void onMakoComposeWeaponFailed(int errorCode)
    {
        Logger.error("===call onMakoComposeWeaponFailed===");

        // The listed codes show a specific message and keep the player on this screen without
        // retrying.
        switch (errorCode)
        {
            // Gil所持数不足.
            case 40:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
                break;
            // 選択した武器情報が不正.
            case 48:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok);
                break;
            // 選択したマテリア情報が不正.
            case 60:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Materia_Not_Exist"), MessageBox.Kind.Ok);
                break;
            // 選択した素材は保護中.
            case 196:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Protected_Item"), MessageBox.Kind.Ok);
                break;
            // 必要素材を所持していない.
            case 203:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"), MessageBox.Kind.Ok);
                break;
            // 素材情報が不正.
            case 249:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Material_Not_Exists"), MessageBox.Kind.Ok);
                break;
            // 魔晄精錬で何も選択されていない.
            case 250:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Compose_Not_Selected_Material"), MessageBox.Kind.Ok);
                break;
            // 魔晄精錬回数を超える.
            case 251:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Count_Limited"), MessageBox.Kind.Ok);
                break;
            // 魔晄精錬枠が足りない.
            case 252:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Composie_Frame_Count_Limited"), MessageBox.Kind.Ok);
                break;
            // 指定した武器に指定した素材で魔晄精錬できない
            case 254:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Not_Target_Mako_Material"), MessageBox.Kind.Ok);
                break;
            // 指定した武器に指定したマテリアで魔晄精錬できない
            case 255:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Not_Target_Mako_Materia"), MessageBox.Kind.Ok);
                break;
            default:
                // Other codes go to the shared error handler, where Title returns to the title
                // scene and Retry sends the same compose request again.
                MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        makoCompose();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// 戻るボタン押下.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("====Click onClick_Back====");

        // 子メニューから直接戻ることが可能なため、履歴を調整して常に魔晄精錬メニューに戻るようにする
        UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_MakoCompose");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", false);
    }
}
