/*
 * Builds and runs the strengthening screen for one materia, where the other selected materia are
 * used up as materials. On entry it turns the selected materials' Ids into a request payload and
 * fetches the equipped weapon. Only after that does it ask the server to preview the result, and
 * the reply fills the labels with the predicted stats, cost, gained experience and great-success
 * rate. A successful strengthen stores the result in the shared gv singleton and plays a direction
 * object. Update or the Back button ends the direction, and then the result menu opens. State is
 * shared with other menus through gv: SelectMateriaList, CustomSelectedMateria, CurrentEquipWeapon
 * and ComposedMateriaResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_Materia_StrengthenMaterial : MenuContents,
                GetWeaponListener.IEventListener,
                StrengthenMateriaListener.IEventListener,
                PreCompositionListener.IEventListener
{
    [SerializeField]
    UISprite iconBg = default(UISprite);
    [SerializeField]
    GameObject icon = default(GameObject);
    [SerializeField]
    GameObject isEquip = default(GameObject);
    [SerializeField]
    GameObject isProtect = default(GameObject);
    [SerializeField]
    GameObject isNew = default(GameObject);
    [SerializeField]
    UISprite rarity = default(UISprite);
    [SerializeField]
    UILabel name = default(UILabel);
    [SerializeField]
    UILabel level = default(UILabel);
    [SerializeField]
    UILabel experience = default(UILabel);
    [SerializeField]
    UILabel effectType = default(UILabel);
    [SerializeField]
    UILabel effectValue = default(UILabel);
    [SerializeField]
    UILabel coolTime = default(UILabel);
    [SerializeField]
    UILabel effectDescription = default(UILabel);
    [SerializeField]
    UISprite elementIcon = default(UISprite);
    [SerializeField]
    UISprite elementTextIcon = default(UISprite);
    [SerializeField]
    UILabel successValue = default(UILabel);
    [SerializeField]
    UILabel costValue = default(UILabel);
    [SerializeField]
    UILabel getExperience = default(UILabel);
    [SerializeField]
    GameObject materialParent = default(GameObject);
    [SerializeField]
    GameObject feverParent = default(GameObject);
    [SerializeField]
    Vector3 feverPosition = default(Vector3);
    [SerializeField]
    GameObject direction = default(GameObject);
    [SerializeField]
    float directionSecond = 10.0f;

    /// <summary>
    /// Request payload sent unchanged with every preComposition call, retries included; onEnter
    /// fills it with the single "materia_id_list" entry.
    /// </summary>
    Dictionary<string, object> Addition;
    /// <summary>
    /// Snapshot of the target materia, taken just before a strengthen request is sent.
    /// </summary>
    Materia BaseMateria { get; set; }
    /// <summary>
    /// Copy of gv's selected material list, taken on entry.
    /// </summary>
    List<Materia> AddMateriaList { get; set; }
    /// <summary>
    /// True between startDirection and endDirection; Update polls it, and onClick_Back uses it to
    /// choose between ending the direction and leaving the menu.
    /// </summary>
    bool IsRunDirection { get; set; }
    GameObject DirectionObject { get; set; }
    /// <summary>
    /// Recreated for each direction and null until the first one starts, which is why Update checks
    /// it for null.
    /// </summary>
    System.Diagnostics.Stopwatch DirectionStopwatch { get; set; }

    /// <summary>
    /// Steps run in order: register the Back handler, rebuild the fever object, then collect the
    /// material Ids. long.Parse throws on an Id that is not numeric, so each materia Id must be a
    /// digit string.
    /// </summary>
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
        createCommonObject();
        Addition = new Dictionary<string, object>();
        List<long> id = new List<long>();
        AddMateriaList = new List<Materia>();

        foreach (Materia materia in UniqueComponent<gv>.Instance.SelectMateriaList)
        {
            Logger.info("Strengthen Material Materia => " + materia.Id);
            id.Add(long.Parse(materia.Id));
            AddMateriaList.Add(materia);
        }
        Addition.Add("materia_id_list", id);
        // The preview request is chained from onGetWeapon rather than sent here, so
        // CurrentEquipWeapon is already set when onPreComposition checks whether the weapon holds
        // this materia.
        RequestHelper.getWeapon(this, UniqueComponent<gv>.Instance.My.EquipWeaponId);
    }

    public void onGetWeapon(Weapon weapon)
    {
        Logger.info("===call onGetWeapon===");
        // Kept in gv so the preview can mark the equip badge against this weapon.
        UniqueComponent<gv>.Instance.CurrentEquipWeapon = weapon;
        preComposition();
    }

    public void onGetWeaponFailed()
    {
        Logger.error("===call onGetWeaponFailed===");
        // Passes the fixed code 218 instead of a server code; only the Title choice is handled, so
        // this failure offers no retry.
        MenuHelper.processCommonError(218, delegate (CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    /// <summary>
    /// Requests the predicted outcome of strengthening the selected materia with the materials in
    /// Addition; the reply arrives in onPreComposition or onPreCompositionFailed.
    /// </summary>
    void preComposition()
    {
        RequestHelper.preComposition(this, UniqueComponent<gv>.Instance.CustomSelectedMateria.Id,
                GameEnum.CustomCategory.Materia,
                GameEnum.CustomExecuteType.Strengthen,
                Addition);
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);
        // Removes the material rows so a later entry does not show stale items.
        destroyAllChilds(materialParent);
    }

    /// <summary>
    /// Checked every frame, but only while a direction is running.
    /// </summary>
    void Update()
    {
        if (IsRunDirection)
        {
            // With the default directionSecond of 10, the limit is 10 * 1000 = 10000 ms; a mouse
            // press or touch on any earlier frame ends it sooner.
            if ((DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000) || Input.GetMouseButtonDown(0))
            { // ディレクト再生時間が一定時間過ぎたとき、または画面がタッチされたとき
                endDirection();
            }
        }
    }

    public void onPreComposition(PreCompositionResponse response)
    {
        Logger.info("===call onPreCompositionSuccess===");

        // 強化演出の再生中にBaseMeteriaFormに戻ってしまうと強化演出のOriginalPositionを見失って
        // 強化した素材の面倒がおかしくなるため、onPreCompositionが遅れて返ってきても無視する
        if (!gameObject.activeSelf)
        {
            return;
        }

        // The cost is the per-material strengthen cost times the number of materials, e.g. 500 * 3
        // = 1500.
        long cost = UniqueComponent<gv>.Instance.CustomSelectedMateria.StrengthenCost
                * UniqueComponent<gv>.Instance.SelectMateriaList.Count;
        long getExp = 0L;

        // Old rows are destroyed first so a repeated preview does not duplicate items.
        destroyAllChilds(materialParent);
        foreach (Materia materia in UniqueComponent<gv>.Instance.SelectMateriaList)
        {
            // Each material adds its same-element experience when its element matches the target.
            // For example, one matching material worth 150 plus one non-matching material worth
            // 100 gives 250.
            getExp += materia.Element == UniqueComponent<gv>.Instance.CustomSelectedMateria.Element
                    ? materia.StrengthenAddExpSameElement : materia.StrengthenAddExp;
            UI_MateriaStrengthenMaterialItem.create(materialParent, gameObject, materia);
        }
        // Scroll position is reset after the rows are rebuilt so the list starts at its beginning.
        NGUIUtils.resetScroll(materialParent, materialParent);

        Materia data = UniqueComponent<gv>.Instance.CustomSelectedMateria;
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, data.Rarity);
        AssetBundleHelper.Instance.loadIcon(icon, data);
        isEquip.SetActive(data.IsEquipped);
        // Skipped when no weapon is known. Otherwise setPresetEquip receives true when the current
        // weapon does not hold this materia.
        if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null) {
            MenuHelper.setPresetEquip(isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria(data.Id));
        }
        isProtect.SetActive(data.Protected);
        isNew.SetActive(data.IsNew);
        rarity.spriteName = MenuHelper.getRaritySpriteName(data.Rarity);
        // Name, level, experience and effect come from the server's predicted result, not from the
        // current materia data.
        name.text = Localization.Get(response.PreMateriaResult.Name.ToString());
        level.text = response.PreMateriaResult.Level + "/" + response.PreMateriaResult.LimitLevel;
        experience.text = response.PreMateriaResult.Experience + "/" + response.PreMateriaResult.NextExperience;
        effectType.text = MenuHelper.getEnumString(response.PreMateriaResult.EffectType);
        effectValue.text = response.PreMateriaResult.EffectValue.ToString();
        coolTime.text = string.Format(Localization.Get("Label_Menu_Custom_Materia_ResultStrengthen_CoolTimeValue"),
                MenuHelper.getRecoveryTime(response.PreMateriaResult.RecoveryTime));
        effectDescription.text = MenuHelper.getStringMateriaSkillDescription(response.PreMateriaResult);
        // Only the starting value; onChargeFeverGauge overwrites it as the fever gauge charges.
        successValue.text = string.Format("{0}%", response.GreatSuccessProb);
        costValue.text = MenuHelper.getGilString(cost);
        getExperience.text = getExp.ToString();
        elementIcon.spriteName = MenuHelper.getElementTypeSpriteName(UniqueComponent<gv>.Instance.CustomSelectedMateria.Element);
        elementTextIcon.spriteName = MenuHelper.getElementTypeTextSpriteName(UniqueComponent<gv>.Instance.CustomSelectedMateria.Element);
        costValue.color = MenuHelper.getNecessaryCostTextColor(cost);
        startFadeIn();
    }

    /// <summary>
    /// Title returns to the title scene, and Retry sends the same preview request again with the
    /// unchanged Addition.
    /// </summary>
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");
        MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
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

    void createCommonObject()
    {
        // Existing children are cleared first so only one fever object exists after each entry.
        destroyAllChilds(feverParent);
        UI_Fever.create(feverParent, feverPosition, gameObject);
    }

    void strengthenMateria()
    { // 強化実行時に保持しているべきデータを保持後、強化実行を要求する
        // Set before the request, so a retry through onStrengthenMateriaFailed takes a fresh
        // snapshot.
        BaseMateria = UniqueComponent<gv>.Instance.CustomSelectedMateria;
        RequestHelper.strengthenMateria(this, UniqueComponent<gv>.Instance.CustomSelectedMateria,
                UniqueComponent<gv>.Instance.SelectMateriaList);
    }

    /// <summary>
    /// Advances the tutorial by one step and stores the strengthened materia in gv, where the
    /// result menu opened by endDirection can read it.
    /// </summary>
    public void onStrengthenMateria(StrengthenMateriaResponse response)
    {
        Logger.info("===call onStrengthenMateria===");
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        UniqueComponent<gv>.Instance.ComposedMateriaResult = response.StrengthenedMateria;
        Logger.info("========onStrengthenMateria => gv.Instance.ComposedMateriaResult ==========" + UniqueComponent<gv>.Instance.ComposedMateriaResult.RecoveryTime);
        Logger.info("========onStrengthenMateria => ResultMateriaData.RecoveryTime ==========" + (response.StrengthenedMateria.RecoveryTime / 1000.0f));

        startDirection(response);
    }

    void startDirection(StrengthenMateriaResponse response)
    {
        // The tutorial log entry is sent only when this gv flag is set.
        if (UniqueComponent<gv>.Instance.IsShowedCustomMateriaStrengthen)
        {
            RequestHelper.logging(GameEnum.TutorialLogValue.StartStrengthenMateriaMovie);
        }

        IsRunDirection = true;
        // The camera is disabled and the global filter shown while the direction plays;
        // endDirection undoes both in reverse order.
        MenuHelper.setCameraEnable(false);
        UniqueComponent<GlobalFilter>.Instance.show(true);
        DirectionObject = DirectionStrengthenBike.create(direction, response);

        // A new stopwatch starts the timeout that Update checks.
        DirectionStopwatch = new System.Diagnostics.Stopwatch();
        DirectionStopwatch.Start();
    }

    /// <summary>
    /// Reached only while IsRunDirection is true, through Update or onClick_Back, so
    /// DirectionStopwatch was created by startDirection.
    /// </summary>
    void endDirection()
    {
        DirectionStopwatch.Stop();

        Destroy(DirectionObject);
        UniqueComponent<GlobalFilter>.Instance.hide();
        MenuHelper.setCameraEnable(true);
        IsRunDirection = false;

        // Pushed onto the menu stack, so Back from the result returns to this menu.
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_ResultStrengthen", isStack: true);
    }

    /// <summary>
    /// Each listed code shows its own localized message and offers no retry. Code 232 also goes
    /// back one menu when OK is pressed. Any other code uses the common handler, whose Retry runs
    /// strengthenMateria again.
    /// </summary>
    public void onStrengthenMateriaFailed(int errorCode)
    {
        Logger.error("===call onStrengthenMateriaFailed===");
        switch (errorCode)
        {
            case 40:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Gil_Not_Enough"),
                    MessageBox.Kind.Ok, null);
                break;
            case 78:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Strengthen_Use_Item_Count_Invalid"),
                    MessageBox.Kind.Ok, null);
                break;
            case 60:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Materia_Not_Exist"),
                    MessageBox.Kind.Ok, null);
                break;
            case 63:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_User_Data_Not_Found"),
                    MessageBox.Kind.Ok, null);
                break;
            case 232:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Strengthen_Materia_Not_Selected_Material"),
                    MessageBox.Kind.Ok,
                    delegate (MessageBox.Selected selected) {
                        if (selected == MessageBox.Selected.Ok)
                        {
                            UniqueComponent<MenuController>.Instance.back();
                        }
                    }
                );
                break;
            default:
                MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        strengthenMateria();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// While a direction plays, Back only ends it, and that opens the result menu; otherwise it
    /// leaves this menu.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        if (IsRunDirection)
        {
            endDirection();
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }

    public void onSelectMateria(Materia materia)
    {
        Logger.info("===call onSelectMateria===");
        UniqueComponent<gv>.Instance.MateriaDetailData = materia;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", isStack: true);
    }

    /// <summary>
    /// Callback from the fever gauge that replaces the great-success percentage shown by the
    /// preview.
    /// </summary>
    public void onChargeFeverGauge(int greatSuccessProb)
    {
        successValue.text = string.Format("{0}%", greatSuccessProb);
    }

    /// <summary>
    /// Sends the strengthen request only when OK is chosen; unlike strengthenMateria, it leaves
    /// BaseMateria unchanged.
    /// </summary>
    void onConfirmStrengthen(IconMessageBox.Selected selected)
    {
        if (selected == IconMessageBox.Selected.Ok)
        {
            RequestHelper.strengthenMateria(this, UniqueComponent<gv>.Instance.CustomSelectedMateria,
                    UniqueComponent<gv>.Instance.SelectMateriaList);
        }
    }
}
