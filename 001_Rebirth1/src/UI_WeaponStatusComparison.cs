/*
 * Shows one weapon before and after a change in a window built from a prefab. create instantiates
 * it, stores the caller as Target, fills the data and picks a view, in that order. setData builds
 * two UI_WeaponStatus child windows on its first call and refreshes them on later calls. It then
 * fills the comparison panel from the after weapon, with signed differences against the before
 * weapon. setDispType shows one of the three panels and highlights the tab at the same index,
 * while onClick_Change hides the window and sends onClick_StatusComparisonChange to Target.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UI_WeaponStatusComparison : MyMonoBehaviour
{

    /// <summary>
    /// Slot count for the icon loop; the per-slot visibility code below is written out for exactly
    /// four slots, indexed 0 to 3 in each materia array.
    /// </summary>
    private const int Materia_Slot_Count = 4;

    [SerializeField]
    private GameObject equipedStatusParent;
    [SerializeField]
    private GameObject selectedStatusParent;
    [SerializeField]
    private GameObject statusComparisonWindow;
    [SerializeField]
    private List<UIButton> tabsButtonList;
    /// <summary>
    /// Tint for the selected tab; Awake replaces it with opaque yellow when its alpha is zero.
    /// </summary>
    [SerializeField]
    private Color selectedButtonColor;

    [SerializeField]
    private UILabel name;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject iconBackground;
    [SerializeField]
    private GameObject isEquip;
    [SerializeField]
    private GameObject isProtect;
    [SerializeField]
    private GameObject isNew;
    [SerializeField]
    private GameObject isAntiEnemy;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private UILabel level;

    [SerializeField]
    private GameObject[] materia;
    [SerializeField]
    private GameObject[] materiaLockIcon;
    [SerializeField]
    private GameObject[] materiaBackGround;
    /// <summary>
    /// Links between neighbouring slots; three entries, set from IsJoin1 to IsJoin3.
    /// </summary>
    [SerializeField]
    private GameObject[] materiaConnection;
    [SerializeField]
    private UILabel[] materiaValue;
    [SerializeField]
    private UILabel[] materiaAddValue;

    [SerializeField]
    private UILabel totalAttackPower;
    [SerializeField]
    private UILabel attackPower;
    /// <summary>
    /// Indexed in step with AfterWeaponData.AttackElement, so it needs at least as many entries as
    /// that array.
    /// </summary>
    [SerializeField]
    private UILabel[] attackElement;

    [SerializeField]
    private UILabel totalAttackPowerAddValue;
    [SerializeField]
    private UILabel attackPowerAddValue;
    [SerializeField]
    private UILabel[] attackElementAddValue;

    /// <summary>
    /// Shown only when the after weapon's CompositionCount is above zero.
    /// </summary>
    [SerializeField]
    private GameObject overLimitObject;
    [SerializeField]
    private UILabel overLimitLabel;
    [SerializeField]
    private GameObject makoCompositionObject;
    [SerializeField]
    private UILabel makoCompositionLabel;

    /// <summary>
    /// Selects the panel setDispType shows; the int values Before 0, Comparision 1 and After 2
    /// double as indices into tabsButtonList.
    /// </summary>
    public enum StatusDispType
    {
        Before,
        Comparision,
        After
    }

    /// <summary>
    /// Receives onClick_StatusComparisonChange and is passed to both child status windows, so it
    /// must be set before the first setData.
    /// </summary>
    private GameObject Target { get; set; }
    private Rebirth1.Model.Weapon BeforeWeaponData { get; set; }
    private Rebirth1.Model.Weapon AfterWeaponData { get; set; }
    private StatusDispType DispType { get; set; }

    /// <summary>
    /// Built together by the first setData; while both are null setData creates them, and otherwise
    /// it refreshes them in place.
    /// </summary>
    private GameObject BeforeWeaponWindow { get; set; }
    private GameObject AfterWeaponWindow { get; set; }

    // Use this for initialization
    void Awake()
    {
        // Any serialized colour with zero alpha is replaced, not only the unset default.
        if (selectedButtonColor.a == 0.0f)
        {
            //色がセットされていなければ初期化する
            selectedButtonColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);//黄色
        }
    }

    /// <summary>
    /// Target is assigned before setData because setData hands it to the child windows it creates.
    /// Called as create(this, root, equipped, candidate), the window opens on the Comparision view.
    /// </summary>
    public static GameObject create( GameObject target, GameObject parent, Rebirth1.Model.Weapon beforeWeaponData, Rebirth1.Model.Weapon afterWeaponData, StatusDispType dispType = StatusDispType.Comparision)
    {
        GameObject window = PrefabFactory.create("Prefabs/UI/UI_WeaponStatusComparison", "UI_WeaponStatusComparison", parent);
        UI_WeaponStatusComparison script = window.GetComponent<UI_WeaponStatusComparison>();
        script.Target = target;
        script.setData(beforeWeaponData, afterWeaponData);
        script.setDispType(dispType);
        return window;
    }

    /// <summary>
    /// Can be called again on an open window: the child windows are reused and every label is
    /// rewritten. All panel labels describe afterWeaponData, and beforeWeaponData supplies only the
    /// Before child window and the baseline for differences. Both are dereferenced, so neither may
    /// be null.
    /// </summary>
    public void setData(Rebirth1.Model.Weapon beforeWeaponData, Rebirth1.Model.Weapon afterWeaponData)
    {
        BeforeWeaponData = beforeWeaponData;
        AfterWeaponData = afterWeaponData;

        // The first call takes this branch; later calls refresh the existing windows.
        if (BeforeWeaponWindow == null && AfterWeaponWindow == null)
        {
            UIPanel panel = statusComparisonWindow.GetComponent<UIPanel>();

            int depth = panel.depth;
            // Each child window gets the comparison panel's current depth and is moved to its
            // parent's origin.
            BeforeWeaponWindow = UI_WeaponStatus.create(Target, equipedStatusParent, beforeWeaponData, null, false, false, false,
                                                       UI_WeaponStatus.DefaultTab.BaseStatus,0L, depth);
            BeforeWeaponWindow.transform.localPosition = Vector3.zero;

            // Depth is read again after the first child is created, so any change to panel.depth
            // in between is picked up.
            depth = panel.depth;
            AfterWeaponWindow = UI_WeaponStatus.create(Target, selectedStatusParent, afterWeaponData, null, false, false, false,
                                                       UI_WeaponStatus.DefaultTab.BaseStatus, 0L, depth);
            AfterWeaponWindow.transform.localPosition = Vector3.zero;
        }
        else
        {
            // Refresh path with the same options as at creation; depth is not passed again.
            BeforeWeaponWindow.GetComponent<UI_WeaponStatus>().setData(BeforeWeaponData, null, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus, 0L);
            AfterWeaponWindow.GetComponent<UI_WeaponStatus>().setData(AfterWeaponData, null, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus, 0L);
        }

        // From here on every label comes from the after weapon.
        name.text = Localization.Get(AfterWeaponData.Name);
        AssetBundleHelper.Instance.loadIcon(icon, AfterWeaponData);
        UnityLibs.NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, AfterWeaponData.Rarity));
        // The equip marker shows when the weapon is the equipped one or belongs to a preset. The
        // next call marks it as preset-only when it is in a preset but not equipped; for example,
        // a weapon that is both equipped and in a preset shows the marker without the preset flag.
        isEquip.SetActive(AfterWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId ||
                          UniqueComponent<gv>.Instance.My.isPresetWeapon(AfterWeaponData.Id));
        MenuHelper.setPresetEquip(isEquip, AfterWeaponData.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId &&
                                           UniqueComponent<gv>.Instance.My.isPresetWeapon(AfterWeaponData.Id));
        isProtect.SetActive(AfterWeaponData.Protected);
        isNew.SetActive(AfterWeaponData.IsNew);
        isAntiEnemy.SetActive(AfterWeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
        rarity.spriteName = MenuHelper.getRaritySpriteName(AfterWeaponData.Rarity);
        // The cap is LimitLevel plus OverLimitLevel: Level 30, LimitLevel 40 and OverLimitLevel 10
        // pass 30 and 50 to the format.
        level.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), AfterWeaponData.Level, AfterWeaponData.LimitLevel + AfterWeaponData.OverLimitLevel);

        //マテリア装備状況を作成
        List<string> materiaAssetList = new List<string>();
        // Asset names in slot order, so index i matches materia[i].
        materiaAssetList.Add(AfterWeaponData.MateriaAssetBundleName1);
        materiaAssetList.Add(AfterWeaponData.MateriaAssetBundleName2);
        materiaAssetList.Add(AfterWeaponData.MateriaAssetBundleName3);
        materiaAssetList.Add(AfterWeaponData.MateriaAssetBundleName4);

        // Icons load only for slots below UnlockMateriaSlotNum; with 2 unlocked slots, slots 2 and
        // 3 get no icon here.
        for (int i = 0; i < Materia_Slot_Count; i++)
        {
            //装備している項目をその数だけ処理する
            if(i < AfterWeaponData.UnlockMateriaSlotNum)
            {
                if (materiaAssetList[i] == string.Empty)
                {
                    //アセットがセットされていなければ処理しない
                    continue;
                }
                //アセットがセットされていたらアイコンを張り付ける
                AssetBundleHelper.Instance.loadIcon(materia[i], getCorrectMateria(materiaAssetList[i]));
            }
        }
        //マテリアアイコン
        materia[0].SetActive(AfterWeaponData.isReleaseMateria1() && String.IsNullOrEmpty(AfterWeaponData.MateriaAssetBundleName1) == false);
        // Pattern for all four slots: the icon needs the slot released and a name, and the lock
        // shows when the slot is neither released nor closed. The background hides only for closed
        // slots, so a closed slot shows none of the three.
        materiaLockIcon[0].SetActive(false == AfterWeaponData.isReleaseMateria1() && false == AfterWeaponData.isClosedMateria1());
        materiaBackGround[0].SetActive(false == AfterWeaponData.isClosedMateria1());
        materia[1].SetActive(AfterWeaponData.isReleaseMateria2() && String.IsNullOrEmpty(AfterWeaponData.MateriaAssetBundleName2) == false);
        materiaLockIcon[1].SetActive(false == AfterWeaponData.isReleaseMateria2() && false == AfterWeaponData.isClosedMateria2());
        materiaBackGround[1].SetActive(false == AfterWeaponData.isClosedMateria2());
        materia[2].SetActive(AfterWeaponData.isReleaseMateria3() && String.IsNullOrEmpty(AfterWeaponData.MateriaAssetBundleName3) == false);
        materiaLockIcon[2].SetActive(false == AfterWeaponData.isReleaseMateria3() && false == AfterWeaponData.isClosedMateria3());
        materiaBackGround[2].SetActive(false == AfterWeaponData.isClosedMateria3());
        materia[3].SetActive(AfterWeaponData.isReleaseMateria4() && String.IsNullOrEmpty(AfterWeaponData.MateriaAssetBundleName4) == false);
        materiaLockIcon[3].SetActive(false == AfterWeaponData.isReleaseMateria4() && false == AfterWeaponData.isClosedMateria4());
        materiaBackGround[3].SetActive(false == AfterWeaponData.isClosedMateria4());
        //連結部分
        materiaConnection[0].gameObject.SetActive(AfterWeaponData.IsJoin1);
        materiaConnection[1].gameObject.SetActive(AfterWeaponData.IsJoin2);
        materiaConnection[2].gameObject.SetActive(AfterWeaponData.IsJoin3);
        //マテリア情報
        long[] performances = new long[] { AfterWeaponData.MateriaPerformance1, AfterWeaponData.MateriaPerformance2, AfterWeaponData.MateriaPerformance3, AfterWeaponData.MateriaPerformance4 };
        // Running threshold for locked-slot labels, raised to each unmet MateriaReleaseOverLimit
        // value so later slots are judged against at least that value.
        long compositionTotalCount = AfterWeaponData.CompositionCount;
        for (int i = 0; i < materiaValue.Length; i++)
        {
            // Unlocked slots show their performance value. Locked slots below MaxMateriaSlotNum
            // show a release level or an over-limit requirement, and slots at or above it are
            // blank; materiaAddValue is cleared only for locked slots.
            if (AfterWeaponData.UnlockMateriaSlotNum > i)
            {
                //解放されているマテリアはパフォーマンス値を設定
                materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaValue"), performances[i]);
            }
            else
            {
                if (AfterWeaponData.MaxMateriaSlotNum > i)
                {
                    //解放前のマテリア　二重生成、もしくは限界突破済みならレベル開放
                    if (compositionTotalCount >= AfterWeaponData.MateriaReleaseOverLimit[i])
                    {
                        materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaReleaseLevel"),
                                                         AfterWeaponData.MateriaReleaseLevel[i]);
                    }
                    else
                    {
                        //限界突破させたら開放されるよ
                        materiaValue[i].text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_MateriaReleaseOverLimit"),
                                                         AfterWeaponData.MateriaReleaseOverLimit[i]);
                        // With CompositionCount 0 and thresholds of 1 for slots 2 and 3, slot 2
                        // shows over-limit 1 and the count becomes 1. Slot 3 then passes the check
                        // and shows its release level.
                        compositionTotalCount = AfterWeaponData.MateriaReleaseOverLimit[i];
                    }
                }
                else
                {
                    //これ以上開放されないマテリア
                    materiaValue[i].text = string.Empty;
                }

                //パフォーマンス値もクリア
                materiaAddValue[i].text = string.Empty;
            }
        }
        totalAttackPower.text = AfterWeaponData.getTotalAttackPower().ToString();
        // This difference label is not shown or hidden here; a zero difference gives an empty
        // string.
        totalAttackPowerAddValue.text = addOperator(AfterWeaponData.getTotalAttackPower() - BeforeWeaponData.getTotalAttackPower());

        attackPower.text = AfterWeaponData.AttackPower.ToString();
        // Hidden when the values match. For example, 120 after and 100 before shows the up format
        // with 20.
        attackPowerAddValue.gameObject.SetActive((AfterWeaponData.AttackPower - BeforeWeaponData.AttackPower) != 0);
        attackPowerAddValue.text = addOperator(AfterWeaponData.AttackPower - BeforeWeaponData.AttackPower);
         
        // The loop length comes from the after weapon, so attackElement, attackElementAddValue and
        // the before weapon's array must be at least that long.
        for (int i = 0; i < AfterWeaponData.AttackElement.Length; i++)
        {
            long element = AfterWeaponData.AttackElement[i];
            // Zero shows a localized placeholder without outline; any other value shows the number
            // with an outline.
            if (element == 0)
            {
                attackElement[i].text = Localization.Get("Label_Menu_Custom_Weapon_Element_Zero");
                attackElement[i].effectStyle = UILabel.Effect.None;
            }
            else
            {
                attackElement[i].text = element.ToString();
                attackElement[i].effectStyle = UILabel.Effect.Outline;
            }
            attackElementAddValue[i].gameObject.SetActive((AfterWeaponData.AttackElement[i] - BeforeWeaponData.AttackElement[i]) != 0);
            attackElementAddValue[i].text = addOperator(AfterWeaponData.AttackElement[i] - BeforeWeaponData.AttackElement[i]);
        }
        // Both markers show only for counts above zero, but their labels are formatted even while
        // hidden.
        overLimitObject.SetActive(AfterWeaponData.CompositionCount > 0L);
        overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), AfterWeaponData.CompositionCount);
        makoCompositionObject.SetActive(AfterWeaponData.MakoCompositionFrameCount > 0L);
        makoCompositionLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), AfterWeaponData.MakoCompositionFrameCount);
    }

    /// <summary>
    /// Only the panel matching dispType stays active. The tab highlighted is the one whose index
    /// equals the enum value.
    /// </summary>
    public void setDispType(StatusDispType dispType)
    {
        DispType = dispType;
        equipedStatusParent.SetActive(dispType == StatusDispType.Before);
        selectedStatusParent.SetActive(dispType == StatusDispType.After);
        statusComparisonWindow.SetActive(dispType == StatusDispType.Comparision);

        changeButtonColor((int)dispType);
    }

    /// <summary>
    /// Only the selected index gets selectedButtonColor and all other tabs are reset, so a new call
    /// moves the highlight; an index outside the list highlights nothing.
    /// </summary>
    private void changeButtonColor(int selectTabsListIndex/*0-2*/)
    {
        for (int i = 0; i < tabsButtonList.Count; i++)
        {
            if (i == selectTabsListIndex)
            {
                //選択色変える
                tabsButtonList[i].defaultColor = selectedButtonColor;
            }
            else
            {
                //元の色に戻す
                tabsButtonList[i].ResetDefaultColor();
            }
        }
    }

    /// <summary>
    /// Wraps an asset name in a new Materia with no other fields set, so it can be passed to
    /// loadIcon.
    /// </summary>
    private Rebirth1.Model.Materia getCorrectMateria(string materiaName)
    {
        Rebirth1.Model.Materia materia = new Rebirth1.Model.Materia();
        materia.AssetBundleName = materiaName;
        return materia;
    }

    /// <summary>
    /// A positive value uses the up format, a negative value uses the down format with its absolute
    /// value, and zero gives an empty string; for example, -15 becomes the down format with 15.
    /// </summary>
    private string addOperator(long value)
    {
        if (value > 0)
        {
            return string.Format(Localization.Get("Label_WeaponStatusComparison_StatusUpValue"), value);
        }
        else if (value < 0)
        {
            return string.Format(Localization.Get("Label_WeaponStatusComparison_StatusDownValue"), -1 * value);
        }
        {
            return string.Empty;
        }
    }

    public void onClick_Comparison()
    {
        setDispType(StatusDispType.Comparision);
    }

    public void onClick_Equiped()
    {
        setDispType(StatusDispType.Before);
    }

    public void onClick_Selected()
    {
        setDispType(StatusDispType.After);
    }

    /// <summary>
    /// The window hides before Target is notified. Target is used without a null check, so it must
    /// be set.
    /// </summary>
    public void onClick_Change()
    {
        gameObject.SetActive(false);
        Target.SendMessage("onClick_StatusComparisonChange");
    }

    /// <summary>
    /// Only hides the window; Target is not notified.
    /// </summary>
    public void onClick_Cancel()
    {
        gameObject.SetActive(false);
    }
}
