/*
 * Drives the screen that previews and runs a materia evolution. It shows the selected materia next
 * to a server-computed preview of its evolved form. It works out whether gil, a max-level
 * duplicate materia or an evolution ticket can pay for the evolution, then plays an evolution
 * animation before opening the result menu. On entry two request chains start at once: the
 * pre-composition preview, and the ticket count followed by the same-materia list; each ends in
 * startFadeInCustom, so the fade-in waits for the second to finish. Evolving goes through a
 * confirmation box to evolveMateria, and its success callback starts the animation that Update
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using UnityLibs;

using Rebirth1.Model;
using Rebirth1.Network;

//-----------------------------------------------------------------
public partial class UI_Custom_Materia_Evolve : MenuContents,
    IGetMateriaListListener,
    EvolveMateriaListener.IEventListener,
    PreCompositionListener.IEventListener,
    GetConsumptionItemListListener.IEventListener
{
    #region constant definitions

    /// <summary>
    /// The evolution payment route; it is passed from the confirmation box through to
    /// evolveMateria.
    /// </summary>
    private enum ProcessSelectType
    {
        NeedMaterial,
        MateriaEvoutionTicket,
    }

    /// <summary>
    /// Its values index the initialWindowTicket* and processSelectWindowTicket* arrays, so the
    /// order of its members must match the order of those arrays.
    /// </summary>
    private enum TicketKind
    {
        MateriaEvoutionTicket, // 素材ウェポン進化チケット
    }

    /// <summary>
    /// Its values are used as indexes into windowList, so the order of its members must match the
    /// order of the serialized windows.
    /// </summary>
    private enum WindowKind //ウインド表示種別
    {
        Initial,
        ProcessSelect,
    }

    /// <summary>
    /// Shows only the window of the given kind; windowList is indexed by WindowKind.
    /// </summary>
    private void changeWindow(WindowKind kind)
    {
        // Every window except the requested one is hidden, and null slots in windowList are
        // skipped.
        for (int i = 0; i < windowList.Length; i++)
        {
            if (windowList[i] != null)
            {
                windowList[i].SetActive(i == (int)kind);
            }
        }
    }

    #endregion
    
    #region property

    /// <summary>
    /// Set while the evolution animation plays; Update only checks for its end while this is true.
    /// </summary>
    private bool IsRunDirection { get; set; }
    private GameObject DirectionObject { get; set; }
    /// <summary>
    /// Created fresh in startDirection and stopped in endDirection; its elapsed time is compared
    /// with directionSecond.
    /// </summary>
    private Stopwatch DirectionStopwatch { get; set; }
    /// <summary>
    /// Null when the evolution is paid with materials, or an Item describing the ticket when a
    /// ticket is spent; it is sent with the request and handed to the animation.
    /// </summary>
    private Rebirth1.Model.Item Ticket { get; set; }
    /// <summary>
    /// False until the first of the two loading chains finishes; the second chain to finish sees it
    /// true and triggers the fade-in.
    /// </summary>
    private bool IsFadeIn { get; set; }    

    /// <summary>
    /// Number of evolution tickets owned, from the last matching entry of the consumption item
    /// list; above zero it unlocks the process-select window.
    /// </summary>
    private long MateriaEvoutionTicket { get; set; }
    private bool IsGilShort { get; set; } //強化に必要な不足ギル
    private bool IsMaterialShort { get; set; } //強化に必要な不足素材
    private ProcessSelectType SelectedProcess { get; set; } //強化する時の進化方法種別（ギル・進化チケット）

    #endregion

    #region serializedField

    [SerializeField]
    private UISprite beforeIconBg;
    [SerializeField]
    private GameObject beforeIcon;
    [SerializeField]
    private GameObject isBeforeEquip;
    [SerializeField]
    private GameObject isBeforeProtect;
    [SerializeField]
    private GameObject isBeforeNew;
    [SerializeField]
    private UISprite beforeRarity;
    [SerializeField]
    private UILabel beforeName;
    [SerializeField]
    private UILabel beforeLevel;
    [SerializeField]
    private UILabel beforeEffectValue;
    [SerializeField]
    private UILabel beforeChargeTime;

    [SerializeField]
    private UISprite afterIconBg;
    [SerializeField]
    private GameObject afterIcon;
    [SerializeField]
    private GameObject isAfterEquip;
    [SerializeField]
    private GameObject isAfterProtect;
    [SerializeField]
    private GameObject isAfterNew;
    [SerializeField]
    private UISprite afterRarity;
    [SerializeField]
    private UILabel afterName;
    [SerializeField]
    private UILabel afterLevel;
    [SerializeField]
    private UILabel afterEffectValue;
    [SerializeField]
    private UILabel afterEffectValueAddValue;
    [SerializeField]
    private UILabel afterChargeTime;
    [SerializeField]
    private UILabel afterChargeTimeAddValue;
    [SerializeField]
    private GameObject materialIcon;
    [SerializeField]
    private GameObject materialIconBackground;
    [SerializeField]
    private UISprite materialRarity;
    [SerializeField]
    private UILabel materialName;
    [SerializeField]
    private UILabel materialLevel;
    [SerializeField]
    private UILabel successValue;
    [SerializeField]
    private UILabel costValue;

    [SerializeField]
    private GameObject feverParent;
    [SerializeField]
    private Vector3 feverPosition; 
    /// <summary>
    /// Indexed by TicketKind.
    /// </summary>
    [SerializeField]
    private UISprite[] initialWindowTicketIcons;
    [SerializeField]
    private UISprite[] initialWindowTicketIconBackgrounds;
    [SerializeField]
    private UISprite[] initialWindowTicketRarities;
    [SerializeField]
    private UILabel[] initialWindowTicketCountValues;
    /// <summary>
    /// Indexed by the button number picked in onGetMateriaList: 0 when gil and material suffice, 1
    /// when short but a ticket is owned, 2 otherwise.
    /// </summary>
    [SerializeField]
    private UISprite[] buttonSpriteList;
    /// <summary>
    /// Indexed by WindowKind.
    /// </summary>
    [SerializeField]
    private GameObject[] windowList;
    [SerializeField]
    private UISprite[] processSelectWindowTicketIcons;
    [SerializeField]
    private UISprite[] processSelectWindowTicketIconBackgrounds;
    [SerializeField]
    private UISprite[] processSelectWindowTicketRarities;
    [SerializeField]
    private UILabel[] processSelectWindowTicketCountValues;
    [SerializeField]
    private UIGrid shortageGrid;
    [SerializeField]
    private GameObject[] shortageItemList;
    [SerializeField]
    private UILabel[] shortageItemNames;
    [SerializeField]
    private UILabel[] shortageItemLevels;
    [SerializeField]
    private UILabel shortageItemGil;
    [SerializeField]
    private GameObject notShortageDescription;
    [SerializeField]
    private UILabel descriptionNotUseTicket;

    [SerializeField]
    private UISprite[] materiaEvoutionTicketButtonSpriteList;
    [SerializeField]
    private UISprite[] notUseTicketButtonSpriteList;

    /// <summary>
    /// Seconds before the evolution animation ends on its own; Update compares it in milliseconds,
    /// so the default of 10 means 10000 ms.
    /// </summary>
    [SerializeField]
    private float directionSecond = 10;
    [SerializeField]
    private GameObject direction;

    #endregion

    /// <summary>
    /// The materia being evolved, taken from gv.Instance.CustomSelectedMateria on entry.
    /// </summary>
    private Materia SelectedMateriaData;
    /// <summary>
    /// Preview of the evolved materia, built in setEvolveData; the after-materia button passes it
    /// to the detail menu.
    /// </summary>
    private Materia AfterMateriaData;

    #region method

    #region override method

    //--------------------------
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        // The back handler routes to onClick_Back, which first closes the process-select window
        // before it leaves the menu.
        CommonInformation.Instance.setClickBackHandler(onClick_Back);
        changeWindow(WindowKind.Initial);
        createCommonObject();
        // Must be read before setData and the requests below, which all use SelectedMateriaData.
        SelectedMateriaData = gv.Instance.CustomSelectedMateria;
        setData(SelectedMateriaData);

        //仮データ取得
        RequestHelper.preComposition(this, SelectedMateriaData.Id,
            GameEnum.CustomCategory.Materia, GameEnum.CustomExecuteType.Evolve);
        // Starts the second loading chain, which runs alongside the pre-composition request.
        setInitialWindow();
    }

    //--------------------------
    public override void onLeave(CompleteEventHandler handler)
    {
        // Removes the fever gauge that createCommonObject added.
        destroyAllChilds(feverParent);
        base.onLeave(handler);
    }

    #endregion

    #region private method

    //--------------------------
    private void Update()
    {
        if (IsRunDirection)
        {
            // By operator precedence this is (stopwatch set and time elapsed) OR a click, so a
            // mouse click ends the animation even before the stopwatch exists.
            if (DirectionStopwatch != null &&
                DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000 || // 秒数経過
                Input.GetMouseButtonDown(0))                                        // クリック
            {
                endDirection();
            }
        }
    }

    //--------------------------
    private void createCommonObject()
    {
        // Clears anything left under feverParent before the gauge is created there, so entering
        // again leaves a single gauge.
        destroyAllChilds(feverParent);
        // フィーバーゲージの表示（生成 & 位置調整）
        UI_Fever.create(feverParent, feverPosition, gameObject);
    }

    //--------------------------
    private void setData(Materia materia)
    {
        beforeIconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia,
            materia.Rarity);
        AssetBundleHelper.Instance.loadIcon(beforeIcon, materia);
        beforeRarity.spriteName = MenuHelper.getRaritySpriteName(materia.Rarity);
        beforeName.text = Localization.Get(materia.Name);
        // Shown as current/maximum, e.g. level 35 of 40 becomes "35/40".
        beforeLevel.text = string.Format("{0}/{1}", materia.Level, materia.MaxLevel);
        beforeEffectValue.text = materia.EffectValue.ToString();
        beforeChargeTime.text = string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"), MenuHelper.getRecoveryTime(materia.RecoveryTime));
        AssetBundleHelper.Instance.loadIcon(materialIcon, materia);
        NGUIUtils.setSprite(materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia,
            materia.Rarity));
        materialRarity.spriteName = MenuHelper.getRaritySpriteName(materia.Rarity);
        materialName.text = Localization.Get(materia.Name);
        materialLevel.text = string.Format(Localization.Get("Label_Menu_Custom_Materia_OverLimit_MateriaMaterialLevel"), materia.Level);
        // Formats an empty string, leaving just " %" until the preview or the fever gauge supplies
        // the great-success rate.
        successValue.text = string.Format("{0} %", String.Empty);
        costValue.text = MenuHelper.getGilString(materia.EvolveCost);
        // The cost text colour comes from the same evolve cost shown on the line above.
        costValue.color = MenuHelper.getNecessaryCostTextColor(materia.EvolveCost);

        // エクイップ状態の表示
        isBeforeEquip.SetActive(materia.IsEquipped);
        // The preset-equip marker is only updated when a weapon is equipped; its flag is true when
        // that weapon does not hold this materia.
        if (gv.Instance.CurrentEquipWeapon != null)
        {
            MenuHelper.setPresetEquip(isBeforeEquip, !gv.Instance.CurrentEquipWeapon.isEquipMateria(materia.Id));
        }

        // 保護状態の表示
        isBeforeProtect.SetActive(materia.Protected);
        // NEWマーク
        isBeforeNew.SetActive(materia.IsNew);
    }

    //--------------------------
    private void setEvolveData(PreCompositionResponse preValue)
    {
        // The preview materia keeps the original Id and its equip, protect and new flags, and
        // takes every other stat from the pre-composition result.
        AfterMateriaData = new Materia();
        AfterMateriaData.Id = SelectedMateriaData.Id;
        AfterMateriaData.Name = preValue.PreMateriaResult.EvolveName.ToString();
        AfterMateriaData.Level = preValue.PreMateriaResult.EvolveLevel;
        AfterMateriaData.MaxLevel = preValue.PreMateriaResult.EvolveLimitLevel;
        AfterMateriaData.Exp = preValue.PreMateriaResult.EvolveExperience;
        AfterMateriaData.NextExp = preValue.PreMateriaResult.EvolveNextExperience;
        AfterMateriaData.Rarity = (GameEnum.Rarity)preValue.PreMateriaResult.EvolveRarity;
        AfterMateriaData.EffectType = preValue.PreMateriaResult.EvolveEffectType;
        AfterMateriaData.RecoveryTime = preValue.PreMateriaResult.EvolveRecoveryTime;
        AfterMateriaData.AssetBundleName = preValue.PreMateriaResult.EvolveAssetBundleName;
        // long.Parse throws a FormatException if the description field is not an integer string.
        AfterMateriaData.EffectDescription = long.Parse(preValue.PreMateriaResult.EvolveEffectDescription);
        AfterMateriaData.IsEquipped = SelectedMateriaData.IsEquipped;
        AfterMateriaData.Protected = SelectedMateriaData.Protected;
        AfterMateriaData.IsNew = SelectedMateriaData.IsNew;
        // An attack-type result copies the attack power and the whole element array. Otherwise the
        // effect value goes into the AttackElement slot indexed by the original materia's element.
        if (preValue.PreMateriaResult.EvolveAttackPower > 0)
        {
            AfterMateriaData.AttackPower = preValue.PreMateriaResult.EvolveAttackPower;
            AfterMateriaData.AttackElement = preValue.PreMateriaResult.AttackElement;
        }
        else
        {
            AfterMateriaData.AttackElement[(int)SelectedMateriaData.Element] = preValue.PreMateriaResult.EvolveEffectValue;
        }
        afterIconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia,
            AfterMateriaData.Rarity);
        AssetBundleHelper.Instance.loadIcon(afterIcon, AfterMateriaData);
        afterRarity.spriteName = MenuHelper.getRaritySpriteName(AfterMateriaData.Rarity);
        afterName.text = Localization.Get(preValue.PreMateriaResult.EvolveName.ToString());
        // The level is shown as 1 over the limit, e.g. "1/50", not as the EvolveLevel stored
        // above.
        afterLevel.text = string.Format("{0}/{1}",1, preValue.PreMateriaResult.EvolveLimitLevel);
        afterEffectValue.text = preValue.PreMateriaResult.EvolveEffectValue.ToString();
        afterChargeTime.text = string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"), MenuHelper.getRecoveryTime(AfterMateriaData.RecoveryTime));
        //増減値　初期化
        long addEffectValue = AfterMateriaData.EffectValue - SelectedMateriaData.EffectValue;
        string addEffect = string.Empty; //増減分
        // Effect change is after minus before; e.g. 150 - 120 = 30 gives the Plus template with
        // "+30", -30 gives the Minus template with "-30", and 0 leaves the label empty.
        if(addEffectValue > 0)
        {
            //+1
            addEffect = string.Format(Localization.Get("Label_Menu_Custom_Materia_Evolve_ParamPlus"), "+" + addEffectValue);
        }
        else if(addEffectValue < 0)
        {
            //-1
            addEffect = string.Format(Localization.Get("Label_Menu_Custom_Materia_Evolve_ParamMinus"), "-" + (-1 * addEffectValue));
        }
        afterEffectValueAddValue.text = addEffect;
        // Recovery time uses the templates the other way round: a longer time (positive
        // difference) gets the Minus template and a shorter one the Plus template. Both are
        // formatted as cool-time text.
        addEffectValue = AfterMateriaData.RecoveryTime - SelectedMateriaData.RecoveryTime;
        addEffect = string.Empty;
        if(addEffectValue > 0)
        {
            addEffect = string.Format(Localization.Get("Label_Menu_Custom_Materia_Evolve_ParamMinus"), "+" + string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"), MenuHelper.getRecoveryTime(addEffectValue)));
        }
        else if(addEffectValue < 0)
        {
            addEffect = string.Format(Localization.Get("Label_Menu_Custom_Materia_Evolve_ParamPlus"), "-" + string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"), MenuHelper.getRecoveryTime(-1 * addEffectValue)));
        }
        afterChargeTimeAddValue.text = addEffect;
        // エクイップ状態の表示
        isAfterEquip.SetActive(AfterMateriaData.IsEquipped);
        // Same preset-equip check as in setData, applied to the preview's Id, which equals the
        // original Id.
        if (gv.Instance.CurrentEquipWeapon != null)
        {
            MenuHelper.setPresetEquip(isAfterEquip, !gv.Instance.CurrentEquipWeapon.isEquipMateria(AfterMateriaData.Id));
        }

        // 保護状態の表示
        isAfterProtect.SetActive(AfterMateriaData.Protected);
        // NEWマーク
        isAfterNew.SetActive(AfterMateriaData.IsNew);

        // Overwrites the placeholder from setData with the great-success probability the server
        // returned.
        successValue.text = preValue.GreatSuccessProb + "%";
    }

    #endregion

    #region interface

    //--------------------------
    public void onPreComposition(PreCompositionResponse response)
    {
        Logger.info("===call onPreCompositionSuccess===");
        // The preview is filled in before the fade-in check, so the screen is complete if this is
        // the second chain to finish.
        setEvolveData(response);
        startFadeInCustom();
    }

    //--------------------------
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");

        switch (errorCode)
        {
            // The materia cannot evolve; after OK the menu goes back, since there is no preview to
            // show.
            case 204: //進化できない
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Not_Target_Evolve_Materia"),
                    MessageBox.Kind.Ok,
                    (selected) => UniqueComponent<MenuController>.Instance.back(),
                    MessageBox.Selected.No);
                break;
            // Other codes go to the shared handler: Title returns to the title scene, and Retry
            // sends the same pre-composition request again, which ends in this callback or its
            // failure again.
            default:
                MenuHelper.processCommonError(errorCode, (type) =>
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        RequestHelper.preComposition(this, SelectedMateriaData.Id,
                            GameEnum.CustomCategory.Materia, GameEnum.CustomExecuteType.Evolve);
                    }
                });
                break;
        }
    }

    #endregion

    #region button methods

    //--------------------------
    private void setInitialWindow()
    {
        // The ticket icon is only loaded when an asset name is known; the background and rarity
        // sprites are set in every case from the ticket rarity.
        if (!string.IsNullOrEmpty(gv.Instance.MateriaEvolveTicketAssetName))
        {
            // アイテムアイコンの生成（アセットバンドルの読み込み）
            AssetBundleHelper.Instance.loadIcon(initialWindowTicketIcons[(int)TicketKind.MateriaEvoutionTicket].gameObject,
                gv.Instance.MateriaEvolveTicketAssetName);
        }
        // レア度から背景画像を取得
        NGUIUtils.setSprite(initialWindowTicketIconBackgrounds[(int)TicketKind.MateriaEvoutionTicket],
            MenuHelper.getIconBgSpriteName(GameEnum.Item.Material,
            gv.Instance.MateriaEvolveTicketRarity, gv.Instance.MateriaEvolveTicketIconBackground));

        initialWindowTicketRarities[(int)TicketKind.MateriaEvoutionTicket].spriteName =
            MenuHelper.getRaritySpriteName(gv.Instance.MateriaEvolveTicketRarity);
        // The loading indicator stays up until onGetConsumptionItemList or its failure hides it.
        UniqueComponent<NowLoading>.Instance.show();
        RequestHelper.getConsumptionItemList(this);
    }

    public void onGetConsumptionItemList(List<Item> result)
    {
        Logger.info("===onGetConsumptionItemList===");
        UniqueComponent<NowLoading>.Instance.hide();

        // If several entries are tickets, the last one wins. If none match, the count is 0.
        MateriaEvoutionTicket = 0;
        foreach (var ticket in result)
        {
            if (ticket.TicketType == GameEnum.MaterialType.MateriaEvoutionTicket)
            {
                MateriaEvoutionTicket = ticket.Count;
            }
        }
        // Gil shortage below is strict: a cost of 5000 with exactly 5000 gil is not short.
        initialWindowTicketCountValues[(int)TicketKind.MateriaEvoutionTicket].text = MateriaEvoutionTicket.ToString();

        //強化に必要なギルがあるか判定
        IsGilShort = SelectedMateriaData.EvolveCost > gv.Instance.My.Gil;

        //素材ウェポンによる進化ができるか判定
        IsMaterialShort = false;
        // The loading indicator is shown again for the chained same-materia request;
        // onGetMateriaList or its failure hides it.
        UniqueComponent<NowLoading>.Instance.show();
        RequestHelper.getSameMateriaList(this, SelectedMateriaData);
    }

    public void onGetConsumptionItemListFailed()
    {
        Logger.info("===onGetConsumptionItemListFailed===");
        UniqueComponent<NowLoading>.Instance.hide();
        // A fixed code 218 is passed instead of a server code, and only the Title choice is
        // handled, so this path offers no retry.
        MenuHelper.processCommonError(
            218, (type) =>
            {
                if (type == CommonErrorHelper.Type.Title)
                {
                    MenuHelper.changeSceneTitle();
                }
            });
    }

    public void onGetMateriaList(List<Materia> list)
    {
        UniqueComponent<NowLoading>.Instance.hide();

        // Assumed short until the list holds another materia, excluding the one being evolved,
        // that is at its maximum level. An empty list keeps it short.
        IsMaterialShort = true;
        foreach (var item in list)
        {
            // カスタム素材と同じアイテムは素材に設定しないように対応
            if (SelectedMateriaData.Id != item.Id)
            {
                if (item.Level >= item.MaxLevel)
                {
                    IsMaterialShort = false;
                    break;
                }
            }
        }

        // Example: enough gil but no max-level duplicate and 2 tickets gives button 1; the same
        // with 0 tickets gives button 2.
        int buttonNo = 0;
        if (!IsGilShort && !IsMaterialShort)
        {
            buttonNo = 0;
        }
        else if (MateriaEvoutionTicket > 0)
        {
            buttonNo = 1;
        }
        else
        {
            buttonNo = 2;
        }
        // Only the sprite at buttonNo stays active; the others are hidden.
        for (int i = 0; i < buttonSpriteList.Length; i++ )
        {
            buttonSpriteList[i].gameObject.SetActive(buttonNo == i);
        }
        startFadeInCustom();
    }

    public void onGetMateriaListFailed()
    {
        Logger.error("===call onGetMateriaListFailed===");
        UniqueComponent<NowLoading>.Instance.hide();
        MenuHelper.processCommonError(218, (type) =>
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    //強化画面への遷移後FadeInを行うよう制御を加える
    private void startFadeInCustom()
    {
        // The first caller only sets the flag; the second caller, from whichever chain finishes
        // last, starts the fade-in.
        if (IsFadeIn)
        {
            startFadeIn();
        }
        IsFadeIn = true;
    }

    public void onClick_BeforeMateria()
    {
        Logger.info("Click => Custom_Materia_Evolve_BeforeMateria");
        // The detail menu reads MateriaDetailData, so it is set before the menu is selected.
        gv.Instance.MateriaDetailData = gv.Instance.CustomSelectedMateria;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", true);
    }

    public void onClick_AfterMateria()
    {
        Logger.info("Click => Custom_Materia_Evolve_AfterMateria");
        // Shows the preview built in setEvolveData; it is null if the preview has not arrived yet.
        gv.Instance.MateriaDetailData = AfterMateriaData;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", true);
    }

    public void onClick_SelectMateria()
    {
        Logger.info("Click => Custom_Materia_Evolve");
        // With any ticket the process-select window opens whatever the gil or material state, and
        // each route is checked there.
        if (MateriaEvoutionTicket > 0)
        {
            // 所持チケット:有
            changeWindow(WindowKind.ProcessSelect);
        }
        else
        {
            // Gil shortage is reported before material shortage. The material message still leads
            // to the material selection menu once OK is pressed.
            if (IsGilShort)
            {
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Gil_Not_Enough"),
                    MessageBox.Kind.Ok,
                    null,
                    MessageBox.Selected.No);
            }
            else if (IsMaterialShort)
            {
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Materia_Evolve_Material_Not_Enough"),
                    MessageBox.Kind.Ok,
                    (selected) => UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_EvolveMaterial", true),
                    MessageBox.Selected.No);
            }
            else
            {
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_EvolveMaterial", true);
            }
        }
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        // Inside the process-select window, back returns to the initial window instead of leaving
        // the menu.
        if (windowList[(int)WindowKind.ProcessSelect].activeInHierarchy)
        {
            changeWindow(WindowKind.Initial);
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }

    /// <summary>
    /// フィーバーゲージが増加するときに呼ばれる
    /// </summary>
    /// <param name="greatSuccessProb">大成功確率</param>
    public void onChargeFeverGauge(int greatSuccessProb)
    {
        // 成功率を表示
        successValue.text = string.Format("{0}%", greatSuccessProb);
    }

    public void onClick_SelectMateriaEvoutionTicket()
    {
        Logger.info("Click => SelectEvolveTicket");
        overLimitMateriaConfirm(ProcessSelectType.MateriaEvoutionTicket);
    }

    public void onClick_SelectNeedMaterial()
    {
        Logger.info("Click => SelectNeedMaterial");
        if (IsGilShort)
        {
            // ギルが足りない場合
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Gil_Not_Enough"),
                MessageBox.Kind.Ok,
                null,
                MessageBox.Selected.No);
        }
        else if (IsMaterialShort)
        {
            // 素材ウェポンの在庫が無い場合
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Materia_Evolve_Material_Not_Enough"),
                MessageBox.Kind.Ok,
                (selected) => UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_EvolveMaterial", true),
                MessageBox.Selected.No);
        }
        else
        {
            // ウェポンを選択して進化
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_EvolveMaterial", true);
        }
    }

    /// <summary>
    /// Asks before evolving by the chosen method; Yes sends the request.
    /// </summary>
    private void overLimitMateriaConfirm(ProcessSelectType type)
    {
        // Both message templates take the materia's localized name and its current level as format
        // arguments.
        string message = (type == ProcessSelectType.MateriaEvoutionTicket)
            ? "Message_Menu_Custom_Materia_Evolve_Check_MateriaEvoutionTicket"
            : "Message_Menu_Custom_Materia_Evolve_Check";
        UniqueComponent<IconMessageBox>.Instance.open(string.Empty, string.Format(Localization.Get(message), Localization.Get(SelectedMateriaData.Name), SelectedMateriaData.Level), IconMessageBox.Kind.YesNo, (selected) =>
        {
            if (selected == IconMessageBox.Selected.Yes)
            {
                evolveMateria(type);
            }
        }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_Menu_Cancel");
        // The icon and its markers are set after open, on the same IconMessageBox instance that
        // open has just shown.
        UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Materia, SelectedMateriaData, SelectedMateriaData.Rarity);
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(SelectedMateriaData.IsEquipped, SelectedMateriaData.Protected, SelectedMateriaData.IsNew, false);
    }

    private void evolveMateria(ProcessSelectType type)
    {
        // Ticket is set here because startDirection reads it after the response arrives.
        switch (type)
        {
            case ProcessSelectType.NeedMaterial:
                Ticket = null;
                break;
            case ProcessSelectType.MateriaEvoutionTicket:
                // The ticket item is rebuilt from the ticket type, asset name and rarity in gv; no
                // count is set on it.
                Ticket = new Item();
                Ticket.TicketType = GameEnum.MaterialType.MateriaEvoutionTicket;
                Ticket.AssetName = gv.Instance.MateriaEvolveTicketAssetName;
                Ticket.Rarity = gv.Instance.MateriaEvolveTicketRarity;
                break;
        }
        // The second argument is always null here; the ticket, or null for the material route, is
        // what picks the payment method.
        RequestHelper.evolveMateria(this, SelectedMateriaData, null, Ticket);
    }

    //--------------------------
    public void onEvolveMateria(EvolveMateriaResponse response)
    {
        Logger.info("===call onEvolveMateria===");
        // The result is stored in gv before the animation starts, so the result menu opened by
        // endDirection can read it.
        gv.Instance.ComposedMateriaResult = response.EvolveMateria;
        startDirection(response);
    }

    //--------------------------
    private void startDirection(EvolveMateriaResponse response)
    {
        // Camera and global filter are switched off and on in pairs; endDirection restores them in
        // reverse.
        IsRunDirection = true;
        MenuHelper.setCameraEnable(false);
        UniqueComponent<GlobalFilter>.Instance.show(true);
        // Gets the same ticket and response that the request used, so the animation can reflect
        // how the evolution was paid for.
        DirectionObject = DirectionEvolutionBike.create(direction, SelectedMateriaData, null, response, Ticket);
        // A new stopwatch per animation, so the timeout always counts from this start.
        DirectionStopwatch = new Stopwatch();
        DirectionStopwatch.Start();
    }

    //--------------------------
    private void endDirection()
    {
        // Runs once, from Update; clearing IsRunDirection stops Update from calling it again.
        DirectionStopwatch.Stop();
        Destroy(DirectionObject);
        UniqueComponent<GlobalFilter>.Instance.hide();
        MenuHelper.setCameraEnable(true);
        IsRunDirection = false;
        // All windows are hidden, unlike changeWindow, so no window stays visible while the result
        // menu opens.
        for (int i = 0; i < windowList.Length; i++)
        {
            if (windowList[i] != null)
            {
                windowList[i].SetActive(false);
            }
        }
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_ResultEvolve", true);
    }

    //--------------------------
    public void onEvolveMateriaFailed(int errorCode)
    {
        Logger.info("===call onEvolveMateriaFailed===");

        switch (errorCode)
        {
            //所持ギル不足
            case 40:
                // Gil shortage (the code marked above) shows a plain OK box with a literal
                // "Failed" title and stays on this screen.
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
                break;
            // Shown with the ticket-not-exists message, then the screen stays as it is.
            case 247:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_MateriaEvoutionTicket_Not_Exists"),
                    MessageBox.Kind.Ok);
                break;
            default:
                // Other codes go to the shared handler: Title returns to the title scene, and
                // Retry sends the evolve request again.
                MenuHelper.processCommonError(errorCode, (type) =>
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        // The retry uses SelectedProcess rather than the type passed to the
                        // original evolveMateria call.
                        evolveMateria(SelectedProcess);
                    }
                });
                break;
        }
    }

    #endregion

    #endregion
}
