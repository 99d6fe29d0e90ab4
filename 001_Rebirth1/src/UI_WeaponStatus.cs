/*
 * Fills a weapon detail panel and switches between its four tabs. `create` instantiates the prefab
 * under a parent and can first raise its panel depths; it then calls `setData`. `setData` copies
 * the weapon and an optional preview delta (`AddValue`) into properties, fills the labels, icons,
 * materia slots and the mako item list, and finally opens the requested tab. Delta labels go
 * through `addOperator`, which signs nonzero values and adds parentheses when `IsComposition` is
 * set. The favorite button opens a Yes/No box and sends a request with this component as listener;
 * success re-runs `setData` from `UniqueComponent<gv>.Instance.CustomSelectedWeapon` with no
 * delta, and failure routes to a not-owned message or to common error handling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_WeaponStatus : MyMonoBehaviour, ChangeFavoriteWeaponListener.IEventListener
{
    /// <summary>
    /// Bounds the icon-loading loop in setData; the materia, materiaLockIcon, materiaBackGround and
    /// materiaNewIcon arrays are also indexed 0 to 3 directly, so each needs at least four entries.
    /// </summary>
    private const int Materia_Slot_Count = 4;

    /// <summary>
    /// Only copied into listCreateIndex and listDeleteIndex each time setData runs; the inspector
    /// value overrides the default of 5.
    /// </summary>
    [SerializeField] private int initializeListCount = 5;
    /// <summary>
    /// Each of these four arrays is the content of one tab; every show method deactivates the other
    /// three arrays and then activates its own.
    /// </summary>
    [SerializeField] private GameObject[] baseStatus;
    [SerializeField] private GameObject[] specialStatus;
    [SerializeField] private GameObject[] antiEnemyStatus;
    [SerializeField] private GameObject[] makoStatus;
    /// <summary>
    /// Awake sets the label colour on every non-null entry, but setData only toggles isEnabled from
    /// index 1 upward, so the first tab button stays usable during a tutorial.
    /// </summary>
    [SerializeField] private UIButton[] tabButtons; 
    
    [SerializeField] private UILabel name;	//アイテム名
    [SerializeField] private GameObject icon;
    /// <summary>
    /// The two backgrounds are layered: iconBackground always shows the current rarity, and
    /// iconBackgroundAdd shows the previewed rarity only when a non-composition delta changes
    /// rarity.
    /// </summary>
    [SerializeField] private GameObject iconBackground;
    [SerializeField] private GameObject iconBackgroundAdd;
    [SerializeField] private GameObject isEquip;
    [SerializeField] private GameObject isProtect;
    [SerializeField] private GameObject isNew;
    [SerializeField] private GameObject isAntiEnemy;
    [SerializeField] private UISprite rarity;
    /// <summary>
    /// Counterpart of rarity for the previewed rarity; it is only visible under the same condition
    /// as iconBackgroundAdd.
    /// </summary>
    [SerializeField] private UISprite rarityAdd;
    [SerializeField] private UILabel level;
    [SerializeField] private UILabel levelAddValue;

    [SerializeField] private GameObject[] materia;
    [SerializeField] private GameObject[] materiaLockIcon;
    [SerializeField] private GameObject[] materiaBackGround;
    [SerializeField] private GameObject[] materiaNewIcon;
    /// <summary>
    /// The three connection objects follow WeaponData.IsJoin1 to IsJoin3 one to one and are not
    /// affected by AddValue.
    /// </summary>
    [SerializeField] private GameObject materiaConnection1;
    [SerializeField] private GameObject materiaConnection2;
    [SerializeField] private GameObject materiaConnection3;
    /// <summary>
    /// materiaValue.Length drives the performance loop in setData, which indexes four-element
    /// arrays, so this array and materiaAddValue should hold at most four labels and
    /// materiaAddValue at least as many as materiaValue.
    /// </summary>
    [SerializeField] private UILabel[] materiaValue;
    [SerializeField] private UILabel[] materiaAddValue;

    [SerializeField] private UILabel totalAttackPower;
    [SerializeField] private UILabel attackPower;
    /// <summary>
    /// Indexed by WeaponData.AttackElement.Length, so this array, attackElementAddValue and
    /// AddValue.AttackElement must be at least that long.
    /// </summary>
    [SerializeField] private UILabel[] attackElement;
    [SerializeField] private UILabel totalAttackPowerAddValue;
    [SerializeField] private UILabel attackPowerAddValue;
    [SerializeField] private UILabel[] attackElementAddValue;
    [SerializeField] private UILabel attackSpeed;
    [SerializeField] private UILabel attackCount;
    [SerializeField] private UILabel[] weaponSkill;
    [SerializeField] private UILabel limitBreak1;
    [SerializeField] private UILabel limitBreak2;
    [SerializeField] private UILabel attackSpeedAddValue;
    [SerializeField] private UILabel attackCountAddValue;
    [SerializeField] private UILabel[] weaponSkillAddValue;

    /// <summary>
    /// Indexed by WeaponData.MakoElementCompatibility.Length, so it must have at least that many
    /// sprites.
    /// </summary>
    [SerializeField] private UISprite[] makoCompatibilitySprite;
    [SerializeField] private UILabel antiEnemyDescription;
    [SerializeField] private UILabel antiEnemyTarget;
    [SerializeField] private UILabel antiEnemyStartDate;
    [SerializeField] private UILabel antiEnemyEndDate;

    [SerializeField] private GameObject overLimitObject;
    [SerializeField] private UILabel overLimitLabel;
    [SerializeField] private UILabel overLimitAddValueLabel;

    [SerializeField] private GameObject[] makoCompositionObject;
    [SerializeField] private UILabel[] makoCompositionLabel;
    [SerializeField] private UILabel makoEndurance;
    [SerializeField] private UILabel makoFrame;

    [SerializeField] private GameObject makoScrollView;
    [SerializeField] private GameObject makoParent;

    [SerializeField] private UIButton viewButton;
    [SerializeField] private UIButton favoriteButton;
    [SerializeField] private UISprite spriteFavoriteIcon;

    /// <summary>
    /// Only addPanelDepth uses these; null entries are skipped there.
    /// </summary>
    [SerializeField] private UIPanel[] panels;

    /// <summary>
    /// Holds the UI_MakoStatusItem objects built by the last setData call; the list is replaced and
    /// the old children are destroyed on each call.
    /// </summary>
    private List<GameObject> createList;
    private int listDeleteIndex;
    private int listCreateIndex;
    private Vector3 createPosition;

    private GameObject Target { set; get; }
    private Weapon WeaponData { set; get; }
    /// <summary>
    /// Null means no preview; every delta expression in setData checks for null and falls back to
    /// 0, which addOperator turns into an empty string.
    /// </summary>
    private PreCompositionResponse.PreWeaponValue AddValue { set; get; }
    private bool EnableButton { set; get; }
    /// <summary>
    /// When true, the rarity delta and the weapon skill deltas are suppressed, and addOperator
    /// wraps nonzero deltas in parentheses.
    /// </summary>
    private bool IsComposition { set; get; }
    private bool IsOverLimit { set; get; }
    /// <summary>
    /// Passed unchanged to every mako item created in setData.
    /// </summary>
    private long AddMakoParamId { set; get; }

    /// <summary>
    /// Runs before create calls setData, so the button label colours are set before any enabled
    /// state changes; null tab entries are skipped.
    /// </summary>
    private void Awake() {
        UI_ButtonLabelColor.setActive(favoriteButton, true, true);
        foreach (UIButton tab in tabButtons) {
            if (tab != null) { UI_ButtonLabelColor.setActive(tab, true, true); }
        }
    }

    /// <summary>
    /// The depth bump is applied before setData, and only when addDepthValue is positive. Returns
    /// the instantiated GameObject, not the component, so callers needing the component must fetch
    /// it themselves.
    /// </summary>
    public static GameObject create(GameObject target, GameObject parent, Weapon weaponData,
                                    PreCompositionResponse.PreWeaponValue addValue, bool enableButton,
                                    bool isComposition = false, bool isOverLimit = false, DefaultTab defaultTab = 0,
                                    long addMakoParamId = 0, int addDepthValue=0)
    {
        GameObject prefab = PrefabFactory.create("Prefabs/UI/UI_WeaponStatus", "UI_WeaponStatus", parent, true);
        UI_WeaponStatus component = prefab.GetComponent<UI_WeaponStatus>();
        component.Target = target;
        
        if( addDepthValue > 0 ){
        	component.addPanelDepth(addDepthValue);
        }
        
        component.setData(weaponData, addValue, enableButton, isComposition, isOverLimit, defaultTab, addMakoParamId);
        return prefab;
    }

    /// <summary>
    /// Safe to call again on a live panel, as onChangeFavoriteWeapon does: every property is
    /// overwritten, the mako list is rebuilt and the tab is reselected. Omitting defaultTab reopens
    /// BaseStatus, and omitting addMakoParamId resets it to 0.
    /// </summary>
    public void setData(Weapon weaponData, PreCompositionResponse.PreWeaponValue addValue, bool enableButton,
                        bool isComposition = false, bool isOverLimit = false, DefaultTab defaultTab = 0,
                        long addMakoParamId = 0)
    {
        //表示データ設定
        WeaponData = weaponData;
        AddValue = addValue;
        EnableButton = enableButton;
        IsComposition = isComposition;
        IsOverLimit = isOverLimit;
        AddMakoParamId = addMakoParamId;

        // 名前
        name.text = Localization.Get (WeaponData.Name);
        //レアリティ
        GameEnum.Rarity rarity = WeaponData.Rarity;
        // Example: base Rarity value 3 with AddValue.Rarity 1 gives 4. If IsComposition is set or
        // AddValue is null, rarityAdd equals the base rarity.
        GameEnum.Rarity rarityAdd = IsComposition ? rarity : (GameEnum.Rarity)((int)(WeaponData.Rarity) + (AddValue != null ? AddValue.Rarity : 0));
        //アイコン
        AssetBundleHelper.Instance.loadIcon(icon, WeaponData, null, null);
        UnityLibs.NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, rarity));
        // The added background is hidden whenever the rarity delta is zero, but its sprite is
        // still assigned on the next line.
        iconBackgroundAdd.SetActive(!IsComposition && AddValue != null && AddValue.Rarity != 0);
        UnityLibs.NGUIUtils.setSprite(iconBackgroundAdd, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, rarityAdd));
        //装備中表示
        isEquip.SetActive(WeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id) );
        //プリセット用セットアップ
        MenuHelper.setPresetEquip(isEquip, WeaponData.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId && UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id));
        //お気に入り表示
        isProtect.SetActive(WeaponData.Protected);
        //New表示
        isNew.SetActive(WeaponData.IsNew);
        //対エネミー表示
        isAntiEnemy.SetActive(WeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
        //レアリティ
        this.rarity.GetComponent<LinkedTweenAlpha_Child>().enabled = !IsComposition && AddValue != null && AddValue.Rarity != 0;
        // The base rarity sprite blinks through LinkedTweenAlpha_Child only while the added rarity
        // sprite is shown, using the same condition as iconBackgroundAdd.
        this.rarity.spriteName = MenuHelper.getRaritySpriteName(rarity);
        this.rarityAdd.gameObject.SetActive(!IsComposition && AddValue != null && AddValue.Rarity != 0);
        this.rarityAdd.spriteName = MenuHelper.getRaritySpriteName(rarityAdd);
        //レベル
        level.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);
        // A nonzero LimitLevel delta wins over the Level delta. Example: LimitLevel 0 and Level 5
        // shows "+5"; LimitLevel 10 shows "+10" whatever Level is. This label is never hidden;
        // with no delta its text is empty.
        levelAddValue.text = addOperator(AddValue != null ? (AddValue.LimitLevel != 0 ? AddValue.LimitLevel : AddValue.Level) : 0);

        //マテリア
        List<string> materiaNameList = new List<string>();
        // Slots 1 to 4 map to list indexes 0 to 3, matching the materia array order.
        materiaNameList.Add(WeaponData.MateriaAssetBundleName1);
        materiaNameList.Add(WeaponData.MateriaAssetBundleName2);
        materiaNameList.Add(WeaponData.MateriaAssetBundleName3);
        materiaNameList.Add(WeaponData.MateriaAssetBundleName4);
        for (int materiaIndex = 0; materiaIndex < Materia_Slot_Count; materiaIndex++) {
            // Icons load only for unlocked slots whose bundle name is not the empty string; locked
            // slots keep whatever the prefab holds.
            if (materiaIndex < WeaponData.UnlockMateriaSlotNum) {
                if (materiaNameList[materiaIndex] == string.Empty) { continue; }
                AssetBundleHelper.Instance.loadIcon(materia[materiaIndex], getCorrectMateria(materiaNameList[materiaIndex]), null, null);
            }
        }
        // Per slot: the icon shows when the slot is released and has a bundle name; the lock shows
        // when it is neither released nor closed; the background hides only when closed; the new
        // mark shows when the preview releases a slot not yet released. A closed slot therefore
        // shows none of the four.
        materia[0].SetActive(WeaponData.isReleaseMateria1() && !string.IsNullOrEmpty(WeaponData.MateriaAssetBundleName1));
        materiaLockIcon[0].SetActive(!WeaponData.isReleaseMateria1() && !WeaponData.isClosedMateria1());
        materiaBackGround[0].SetActive(!WeaponData.isClosedMateria1());
        materiaNewIcon[0].SetActive(AddValue != null && AddValue.IsMateriaRelease1 && !WeaponData.isReleaseMateria1());
        materia[1].SetActive(WeaponData.isReleaseMateria2() && !string.IsNullOrEmpty(WeaponData.MateriaAssetBundleName2));
        materiaLockIcon[1].SetActive(!WeaponData.isReleaseMateria2() && !WeaponData.isClosedMateria2());
        materiaBackGround[1].SetActive(!WeaponData.isClosedMateria2());
        materiaNewIcon[1].SetActive(AddValue != null && AddValue.IsMateriaRelease2 && !WeaponData.isReleaseMateria2());
        materia[2].SetActive(WeaponData.isReleaseMateria3() && !string.IsNullOrEmpty(WeaponData.MateriaAssetBundleName3));
        materiaLockIcon[2].SetActive(!WeaponData.isReleaseMateria3() && !WeaponData.isClosedMateria3());
        materiaBackGround[2].SetActive(!WeaponData.isClosedMateria3());
        materiaNewIcon[2].SetActive(AddValue != null && AddValue.IsMateriaRelease3 && !WeaponData.isReleaseMateria3());
        materia[3].SetActive(WeaponData.isReleaseMateria4() && !string.IsNullOrEmpty(WeaponData.MateriaAssetBundleName4));
        materiaLockIcon[3].SetActive(!WeaponData.isReleaseMateria4() && !WeaponData.isClosedMateria4());
        materiaBackGround[3].SetActive(!WeaponData.isClosedMateria4());
        materiaNewIcon[3].SetActive(AddValue != null && AddValue.IsMateriaRelease4 && !WeaponData.isReleaseMateria4());
        materiaConnection1.gameObject.SetActive(WeaponData.IsJoin1);
        materiaConnection2.gameObject.SetActive(WeaponData.IsJoin2);
        materiaConnection3.gameObject.SetActive(WeaponData.IsJoin3);

        //マテリア強度(非表示時は表示切り替えのみ)
        long[] materiaPerformance = new long[]{WeaponData.MateriaPerformance1,
                                               WeaponData.MateriaPerformance2,
                                               WeaponData.MateriaPerformance3,
                                               WeaponData.MateriaPerformance4};
        // Stays null without a preview, so every materia delta label below is hidden.
        long[] materiaAddPerformance = null;
        if (AddValue != null) {
            materiaAddPerformance = new long[]{AddValue.MateriaPerformance1,
                                               AddValue.MateriaPerformance2,
                                               AddValue.MateriaPerformance3,
                                               AddValue.MateriaPerformance4};
        }
        // Starts at the weapon's CompositionCount and is raised to the first over-limit
        // requirement it fails. Example: count 1, two slots unlocked, four max, requirements [2]=2
        // and [3]=2. Slot 2 fails and shows the over-limit text 2, raising the value to 2. Slot 3
        // then passes and shows its release-level text.
        long compositionOverLimit = WeaponData.CompositionCount;
        for(int i = 0; i < materiaValue.Length; i++) {
            // Unlocked slots show their performance; their delta label appears only for a nonzero
            // preview value.
            if (WeaponData.UnlockMateriaSlotNum > i) {
                materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaValue"), materiaPerformance[i]);
                materiaAddValue[i].gameObject.SetActive(materiaAddPerformance != null && materiaAddPerformance[i] != 0);
                materiaAddValue[i].text = addOperator(materiaAddPerformance != null ? materiaAddPerformance[i] : 0);
            } else {
                // Slots between the unlocked count and MaxMateriaSlotNum show the requirement
                // still to meet; slots beyond the maximum are blanked. Delta labels are hidden on
                // both branches.
                if (WeaponData.MaxMateriaSlotNum > i) {
                    if (compositionOverLimit >= WeaponData.MateriaReleaseOverLimit[i]) {
                         materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaReleaseLevel"), WeaponData.MateriaReleaseLevel[i]);
                    } else {
                        materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaReleaseOverLimit"), WeaponData.MateriaReleaseOverLimit[i]);
                        compositionOverLimit = WeaponData.MateriaReleaseOverLimit[i];
                    }
                }else{
                    materiaValue[i].text = string.Empty;
                }
                materiaAddValue[i].gameObject.SetActive(false);
                materiaAddValue[i].text = string.Empty;
            }
        }

        //上段 総合攻撃力
        totalAttackPower.text = WeaponData.getTotalAttackPower().ToString();
        // Unlike the attack power delta, this label is never deactivated; it shows empty text when
        // there is no delta.
        totalAttackPowerAddValue.text = addOperator(AddValue != null ? AddValue.getTotalAttackPower() : 0);
        //中段左 攻撃力
        attackPower.text = WeaponData.AttackPower.ToString();
        attackPowerAddValue.gameObject.SetActive(AddValue != null && AddValue.AttackPower != 0);
        attackPowerAddValue.text = addOperator(AddValue != null ? AddValue.AttackPower : 0);
        //下段左 属性
        for(int i = 0; i < WeaponData.AttackElement.Length; i++) {
            long value = WeaponData.AttackElement[i];
            // Zero is shown as a localised placeholder without an outline, so zero elements look
            // different from real values.
            if(value == 0) {
                attackElement[i].text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
                attackElement[i].effectStyle = UILabel.Effect.None;
            } else {
                attackElement[i].text = value.ToString();
                attackElement[i].effectStyle = UILabel.Effect.Outline;
            }
            // Needs AddValue.AttackElement to have at least as many entries as
            // WeaponData.AttackElement.
            attackElementAddValue[i].gameObject.SetActive(AddValue != null && AddValue.AttackElement[i] != 0);
            attackElementAddValue[i].text = addOperator(AddValue != null ? AddValue.AttackElement[i] : 0);
        }
        //中段右 攻速
        attackSpeed.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_AttackSpeedValue"), WeaponData.AttackingSpeed);
        attackSpeedAddValue.text = addOperator(AddValue != null ? AddValue.AttackingSpeed : 0);
        //下段右 攻撃回数
        attackCount.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_AttackCountValue"), WeaponData.AttackingCount);
        attackCountAddValue.text = addOperator(AddValue != null ? AddValue.AttackingCount : 0);
        //武器スキル
        for (int i = 0; i < weaponSkill.Length; i++) {
            // When WeaponSkills is null or shorter than the label array, the remaining labels keep
            // the text they already had, including text from an earlier setData call.
            if (WeaponData.WeaponSkills != null && WeaponData.WeaponSkills.Count > i) {
                weaponSkill[i].text = MenuHelper.getStringWeaponSkillDescription(WeaponData.WeaponSkills[i]);
            }
        }
        // Skill deltas are filled only outside composition and with a preview; otherwise the delta
        // labels keep their previous state.
        if (!IsComposition && AddValue != null) {
            for (int i = 0; i < weaponSkillAddValue.Length; i++) {
                if (AddValue.WeaponSkills != null && AddValue.WeaponSkills.Count > i) {
                    string addValueText = MenuHelper.getStringWeaponSkillDescription(AddValue.WeaponSkills[i], false);
                    // Compares with the label text set in the loop above, so that loop must run
                    // first; a delta equal to the current description is cleared and its label
                    // hidden.
                    if (addValueText == weaponSkill[i].text) { addValueText = null; }
                    weaponSkillAddValue[i].gameObject.SetActive(!string.IsNullOrEmpty(addValueText));
                    weaponSkillAddValue[i].text = addValueText;
                }
            }
        }
        //リミットブレイク
        limitBreak1.text = Localization.Get(WeaponData.LimitBreakName);
        limitBreak2.text = Localization.Get(WeaponData.LimitBreakBossName);

        //マコ適正値
        for (int i = 0; i < WeaponData.MakoElementCompatibility.Length; i++) {
            // Values of zero or below hide the sprite, but the sprite name is still assigned.
            makoCompatibilitySprite[i].gameObject.SetActive(WeaponData.MakoElementCompatibility[i] > 0);
            makoCompatibilitySprite[i].spriteName = MenuHelper.getMakoCompatibilitySpriteName(WeaponData.MakoElementCompatibility[i]);
        }
        //対エネミー詳細
        bool dateIsEmpty = WeaponData.AntiEnemyEndDate <= (DateTime.Parse("2000/1/1")); // 返り値として2000/1/1が返ることもあるので、判定は2000/1/2以前
        // Same check as the isAntiEnemy marker earlier in this method, against the same server
        // time.
        bool isEnable = WeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime);
        antiEnemyDescription.text = MenuHelper.getAntiEnemyDescription(WeaponData.AntiEnemyDescription);
        antiEnemyTarget.text = MenuHelper.getAntiEnemyTarget(WeaponData.AntiEnemyTarget);
        // Both dates depend on dateIsEmpty, which tests only the end date; when it is true, both
        // labels show the localised empty text.
        antiEnemyStartDate.text = !dateIsEmpty ? WeaponData.AntiEnemyStartDate.ToString("yyyy/MM/dd HH:mm:ss") : Localization.Get("Label_Custom_AntiEnemyDate_Empty");
        antiEnemyEndDate.text = !dateIsEmpty ? WeaponData.AntiEnemyEndDate.ToString("yyyy/MM/dd HH:mm:ss") : Localization.Get("Label_Custom_AntiEnemyDate_Empty");
        // Yellow marks an active period, red a set period that is not active, and white no period.
        antiEnemyStartDate.color = isEnable ? Color.yellow : (!dateIsEmpty ? Color.red : Color.white);
        antiEnemyEndDate.color = isEnable ? Color.yellow : (!dateIsEmpty ? Color.red : Color.white);

        //限界突破説明
        overLimitObject.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && !IsComposition && WeaponData.CompositionCount == 0;
        // && binds tighter than ||, so this reads count > 0 or (IsOverLimit and not composition).
        overLimitObject.SetActive(WeaponData.CompositionCount > 0 || IsOverLimit && !IsComposition);
        overLimitLabel.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && WeaponData.CompositionCount > 0;
        overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), IsOverLimit && !IsComposition && WeaponData.CompositionCount == 0 ? 1 : WeaponData.CompositionCount);
        overLimitAddValueLabel.gameObject.SetActive(IsOverLimit && WeaponData.CompositionCount > 0);
        overLimitAddValueLabel.GetComponent<LinkedTweenAlpha_Child>().enabled = IsOverLimit && WeaponData.CompositionCount > 0;
        // The text is always a one-step delta, "+1" or "(+1)" in composition; only its visibility
        // changes.
        overLimitAddValueLabel.text = addOperator(1);

        //マコ調合詳細
        foreach (GameObject go in makoCompositionObject) {
            // The frame objects show only when at least one frame is in use.
            go.SetActive(WeaponData.MakoCompositionFrameCount > 0);
        }
        foreach (UILabel makoComposition in makoCompositionLabel) {
            makoComposition.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), WeaponData.MakoCompositionFrameCount);
        }
        // Sorting happens before the item list below is built, so items follow the sorted
        // MakoCompositionParams order.
        WeaponData.sortMakoCompositionParams();
        // Remaining endurance is the limit minus uses; a limit of 10 with 3 uses shows 7.
        makoEndurance.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoEnduranceValue"), WeaponData.MakoCompositionLimitCount - WeaponData.MakoCompositionCount);
        makoFrame.text = string.Format(Localization.Get("Label_Menu_Common_Weapon_MakoFrameValue"), WeaponData.MakoCompositionFrameCount, WeaponData.MakoCompositionLimitFrameCount);

        //マコ調合詳細(Scroll)
        base.destroyAllChilds(makoParent);
        // Both indexes return to initializeListCount on every rebuild.
        listCreateIndex = initializeListCount;
        listDeleteIndex = initializeListCount;
        createList = new List<GameObject>();
        // One item per limit frame, not per used frame, so MakoCompositionParams must hold at
        // least MakoCompositionLimitFrameCount entries. The scroll view is reset only after all
        // items exist.
        for (int i = 0; i < WeaponData.MakoCompositionLimitFrameCount; i++) {
            createList.Add(UI_MakoStatusItem.create(makoParent, WeaponData.MakoCompositionParams[i], i, AddMakoParamId));
        }
        UnityLibs.NGUIUtils.resetScroll(makoScrollView, makoParent);

        //ボタン活性設定(メニューから遷移で必要な項目を、 EnableButton より上に移動させないこと)
        viewButton.isEnabled = enableButton && !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
        // The favorite button is hidden when enableButton is false; its enabled state depends only
        // on whether a tutorial is playing.
        favoriteButton.gameObject.SetActive(enableButton);
        favoriteButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
        // Starts at 1, so the first tab button is never disabled here.
        for(int i = 1; i < tabButtons.Length; i++) {
            if (tabButtons[i] != null) { tabButtons[i].isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial(); }
        }
        // The lock sprite is picked only from WeaponData.Protected, so it changes after
        // onChangeFavoriteWeapon refreshes the weapon.
        spriteFavoriteIcon.spriteName = WeaponData.Protected ? "icon_lock3" : "icon_lock2";

        // Values outside the four named tabs match no case, leaving the tab visibility as it was.
        switch (defaultTab) {
        case DefaultTab.BaseStatus:
            showBaseStatus();
            break;
        case DefaultTab.SpecialStatus:
            showSpecialStatus();
            break;
        case DefaultTab.AntiEnemyStatus:
            showAntiEnemyStatus();
            break;
        case DefaultTab.MakoStatus:
            showMakoStatus();
            break;
        }
    }

    /// <summary>
    /// パネルの深度を加算する
    /// NOTE: 表示するUI手前にフルスクリーンやボックスが表示されると操作ができなくなるための処置
    /// 　　　Q&Aにサンプルが記載されていたのでそのまま適用
    /// </summary>
    private void addPanelDepth(int value){
    	// Depths are added, not set, so repeated calls add up; in this class only create calls it,
    	// once.
    	foreach(UIPanel tempPanel in panels){
    		if( tempPanel != null ){
    			tempPanel.depth += value;
    		}
    	}
    }
    
    /// <summary>
    /// The returned Materia has only AssetBundleName set, which is enough for loadIcon here.
    /// </summary>
    private Materia getCorrectMateria(string materiaName) {
        Materia result = new Materia();
        // NOTE: AssetBundle名しか使っておらず、AddValueにも設定していないのでこれで良い
        result.AssetBundleName = materiaName;
        return result;
    }

    /// <summary>
    /// Examples: 5 gives "+5", -3 gives "-3", and 0 gives an empty string. With IsComposition set,
    /// 5 gives "(+5)", while 0 stays empty because empty strings are not wrapped.
    /// </summary>
    private string addOperator(long value) {
        string operatedString = string.Empty;
        if (value > 0) {
            operatedString = "+" + value.ToString();
        } else if (value < 0) {
            operatedString = "-" + ((-1 * value)).ToString();
        }
        if (IsComposition && !string.IsNullOrEmpty(operatedString)) {
            operatedString = "(" + operatedString + ")";
        }
        return operatedString;
    }

    /// <summary>
    /// This and the three show methods below share one pattern: turn off the other three groups,
    /// then turn on one, so objects shared between groups end up on.
    /// </summary>
    public void showBaseStatus()
    {
        for(int i=0; i<specialStatus.Length; i++){
            specialStatus[i].SetActive(false);
        }
        for(int i=0; i<antiEnemyStatus.Length; i++){
            antiEnemyStatus[i].SetActive(false);
        }
        for(int i = 0; i < makoStatus.Length; i++) {
            makoStatus[i].SetActive(false);
        }
        for(int i = 0; i < baseStatus.Length; i++) {
            baseStatus[i].SetActive(true);
        }
    }

    public void showSpecialStatus()
    {
        for(int i = 0; i < baseStatus.Length; i++) {
            baseStatus[i].SetActive(false);
        }
        for(int i = 0; i < antiEnemyStatus.Length; i++) {
            antiEnemyStatus[i].SetActive(false);
        }
        for(int i = 0; i < makoStatus.Length; i++) {
            makoStatus[i].SetActive(false);
        }
        for(int i = 0; i < specialStatus.Length; i++){
            specialStatus[i].SetActive(true);
        }
    }

    public void showAntiEnemyStatus()
    {
        for(int i = 0; i < baseStatus.Length; i++) {
            baseStatus[i].SetActive(false);
        }
        for(int i = 0; i < specialStatus.Length; i++){
            specialStatus[i].SetActive(false);
        }
        for(int i = 0; i < makoStatus.Length; i++) {
            makoStatus[i].SetActive(false);
        }
        for(int i=0; i<antiEnemyStatus.Length; i++) {
            antiEnemyStatus[i].SetActive(true);
        }
    }

    public void showMakoStatus()
    {
        for(int i = 0; i < baseStatus.Length; i++) {
            baseStatus[i].SetActive(false);
        }
        for(int i = 0; i < specialStatus.Length; i++){
            specialStatus[i].SetActive(false);
        }
        for(int i = 0; i < antiEnemyStatus.Length; i++) {
            antiEnemyStatus[i].SetActive(false);
        }
        for(int i = 0; i < makoStatus.Length; i++) {
            makoStatus[i].SetActive(true);
        }
    }
    
    //各ボタンのDelegate
    public void onClick_BaseStatus() { showBaseStatus(); }
    /// <summary>
    /// Each of these handlers only switches the tab; none of them calls setData again.
    /// </summary>
    public void onClick_SpecialStatus() { showSpecialStatus(); }
    public void onClick_AntiEnemyStatus() { showAntiEnemyStatus(); }
    public void onClick_MakoStatus() { showMakoStatus(); }

    public void onClick_ViewWeapon()
    {
        // Switches the menu to the weapon view screen; nothing from WeaponData is passed here.
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_View", true);
    }

    /// <summary>
    /// The dialog text depends on the current Protected flag: a protected weapon gets the cancel
    /// texts. Only a Yes answer sends the request, and No is the default selection.
    /// </summary>
    public void onClick_Favorite()
    {
        Logger.info("Click => Custom_Weapon_Favorite");
        string caption = string.Empty;
        string message = string.Empty;
        string confirm = string.Empty;
        if (WeaponData.Protected) {
            caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
            message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
            confirm = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Yes");
        } else {
            caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
            message = Localization.Get ("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
            confirm = Localization.Get ("Confirm_Menu_Custom_Weapon_Selected_ChangeFavorite_Yes");
        }

        UniqueComponent<MessageBox>.Instance.open(caption, message, MessageBox.Kind.YesNo,
            delegate(MessageBox.Selected selected) {
                if (selected == MessageBox.Selected.Yes) {
                    changeFavoriteWeaponRequest();
                }
            },
            MessageBox.Selected.No,
            "Label_MessageBox_Ok",
            confirm,
            "Label_Menu_Cancel", false);
    }

    private void changeFavoriteWeaponRequest(){
        // Passes this component as the listener, so the outcome arrives in onChangeFavoriteWeapon
        // or onChangeFavoriteWeaponFailed.
        RequestHelper.changeFavoriteWeapon(this, WeaponData);
    }

    public void onChangeFavoriteWeapon(ChangeFavoriteWeaponResponse response)
    {
        // Reloads from UniqueComponent<gv>.Instance.CustomSelectedWeapon with no delta, so preview
        // marks disappear, AddMakoParamId returns to 0 and the tab resets to BaseStatus. This must
        // run before the Protected check below so the result text matches the new flag.
        setData(UniqueComponent<gv>.Instance.CustomSelectedWeapon, null, EnableButton, IsComposition, IsOverLimit);
        string caption = string.Empty;
        string message = string.Empty;
        string confirm = string.Empty;
        if (WeaponData.Protected) {
            caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
            message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
            confirm = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavorite_Yes");
        } else {
            caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
            message = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
            confirm = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Yes");
        }

        UniqueComponent<MessageBox>.Instance.open(caption, message, MessageBox.Kind.Ok,
            null,
            MessageBox.Selected.No,
            "Label_MessageBox_Ok",
            confirm,
            "Label_Menu_Cancel", false
        );
    }

    /// <summary>
    /// Error 48 shows a fixed message. Any other code goes to the common error handler, where Title
    /// changes to the title scene and Retry resends the request with the current WeaponData; other
    /// result types do nothing here.
    /// </summary>
    public void onChangeFavoriteWeaponFailed(int errorCode)
    {
        Logger.error("===call onChangeFavoriteWeaponFailed===");
        switch(errorCode){
        case 48:
            // NOTE: 48は所持していない武器のときのエラー
            UniqueComponent<MessageBox>.Instance.open( 
                Localization.Get ("Error_Message"), 
                Localization.Get ("Error_Weapon_Not_Exist"),
                MessageBox.Kind.Ok, null);
            break;
        default:
            MenuHelper.processCommonError(errorCode, new CommonErrorHelper.CompleteHandler((CommonErrorHelper.Type type) => {
                if (type == CommonErrorHelper.Type.Title) {
                    MenuHelper.changeSceneTitle();
                } else if (type == CommonErrorHelper.Type.Retry) {
                    changeFavoriteWeaponRequest();
                }
            }));
            break;
        }
    }
    
    /// <summary>
    /// BaseStatus is value 0, so the optional defaultTab parameters default to the base tab.
    /// </summary>
    public enum DefaultTab { BaseStatus, SpecialStatus, AntiEnemyStatus, MakoStatus }

}
