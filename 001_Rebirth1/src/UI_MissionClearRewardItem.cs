/*
 * Builds one reward row from a prefab and sets up its icon, name, type text, rarity frame, level,
 * background and detail button from a cRewardItem. create instantiates the row and sets its z to
 * 0. Then setRewardData fills the fields, and setIconFrameColor and setRarestIcon adjust the
 * highlight. Parts that do not apply are mostly destroyed rather than hidden, so later steps must
 * allow for missing objects. Tapping a row opens a material detail popup under "UI Root" and
 * notifies an ancestor named Menu_Mission_ClearRewardDetail.
 */
using GameEnum;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Sys;
using UnityEngine;
using UnityLibs;

public class UI_MissionClearRewardItem : MyMonoBehaviour
{
    [SerializeField]
    private GameObject m_icon = null;
    [SerializeField]
    private UISprite m_iconBg = null;
    [SerializeField]
    private UILabel m_itemName = null;
    [SerializeField]
    private UILabel m_countValue = null;
    [SerializeField]
    private UILabel m_itemType = null;
    [SerializeField]
    private UISprite m_rarity = null;
    [SerializeField]
    private GameObject m_specialIcon = null;
    [SerializeField]
    private GameObject m_rareIcon = null;
    [SerializeField]
    private GameObject m_rarestIcon = null;
    [SerializeField]
    private GameObject m_countLabelSet = null;
    [SerializeField]
    private GameObject m_itemIconFrame = null;
    [SerializeField]
    private UILabel m_itemLevel = null;
    [SerializeField]
    private UILabel m_itemOverLimit = null;
    [SerializeField]
    private GameObject m_buttonObject = null;

    /// <summary>
    /// Set by setRewardData; every helper that reads it relies on that call having run first.
    /// </summary>
    private cRewardItem m_item = null;
    /// <summary>
    /// Holds the popup created by the most recent tap.
    /// </summary>
    private GameObject m_rewardMaterialDetailInfo = null;

    public enum eItemRareType
    {
        NORMAL = 0, // 通常
        SPECIAL,    // SP
        RARE_DROP,  // レアドロップ
    };

    /// <summary>
    /// 指定したparentの子オブジェクトのReward.prefabのインスタンスを返す
    /// </summary>
    /// <returns>シーンに配置したゲームオブジェクト</returns>
    /// <param name="parent">Reward.prefabの親オブジェクト</param>
    /// <param name="item">報酬情報</param>
    /// <param name="rareType">レアドロップ時の表示種別</param>
    public static GameObject create(GameObject parent, cRewardItem item, eItemRareType rareType, bool isRarest, bool isMaterialDetailInfo = false)
    {
        // Creates the row as a child of parent and then sets its z to 0 while keeping x and y.
        GameObject instance = PrefabFactory.create(
            "Prefabs/UI/UI_MissionRewardsDetailItem",
            "reward",
            parent,
            true);

        instance.transform.localPosition = new Vector3(
                                               instance.transform.localPosition.x,
                                               instance.transform.localPosition.y,
                                               0.0f);

        UI_MissionClearRewardItem template = instance.GetComponent<UI_MissionClearRewardItem>();
        if (template == null)
        {
            return instance;
        }

        // A null item produces an empty row: the button is hidden and the content root is
        // destroyed.
        if (item == null)
        {
            template.destroyNeedlessObject();
            return instance;
        }

        template.setRewardData(item, rareType);
        // Called after setRewardData, because both of these read m_item and the frame that it set
        // up.
        template.setIconFrameColor(rareType, isRarest);
        template.setRarestIcon(isRarest);

        if (isMaterialDetailInfo == true)
        {
            template.destroyNeedlessForDetailInfo();
        }

        return instance;
    }
    /// <summary>
    /// Also called after setIconFrameColor, which may already have destroyed the frame and set it
    /// to null; the null check covers that case.
    /// </summary>
    private void destroyNeedlessForDetailInfo()
    {
        if (m_itemIconFrame != null)
        {
            Destroy(m_itemIconFrame);
            m_rareIcon = null;
        }

        m_buttonObject.SetActive(false);
    }

    private void destroyNeedlessObject()
    {
        m_buttonObject.SetActive(false);
        Transform confirmObj = null;
        GameObject rootObj = null;
        // The parameterless GetComponentsInChildren returns this object and its active
        // descendants. If a name occurs more than once, the last match is kept.
        Transform[] transform = this.gameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform tr in transform)
        {
            if (tr.name == "UITemplate_CmnWinBtn")
            {
                confirmObj = tr;
            }
            if (tr.name == "root")
            {
                rootObj = tr.gameObject;
            }
        }

        Destroy(rootObj);

        if (confirmObj == null)
        {
            return;
        }

        // Only the direct children of the confirm button are removed; the button object itself
        // stays.
        foreach (Transform tr in confirmObj)
        {
            tr.gameObject.SetActive(false);
            Destroy(tr.gameObject);
        }
    }
    
    /// <summary>
    /// アイテム名の設定
    /// </summary>
    private void setItemName()
    {
        // The count check comes first, so a single Gil or Gem shows the plain item name with no
        // amount. For example, Number 3 on a weapon formats the localized name with 3, while Gil
        // formats its amount through getGilString.
        var count = m_item.Number;
        var name = string.Empty;

        if (count == 1)
        {
            name = Localization.Get(m_item.getName());
        }
        else if (m_item.Type == eRewardType.Gem)
        {
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Jem"), count);
        }
        else if (m_item.Type == eRewardType.Gil)
        {
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Gil"), MenuHelper.getGilString(count));
        }
        else
        {
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get(m_item.getName()), count);
        }

        m_itemName.text = name;
    }

    /// <summary>
    /// アイテムの種別文言を取得
    /// </summary>
    /// <returns>文言</returns>
    /// <param name="type">アイテムの種別</param>
    /// <param name="useType">アイテムの使用可能種別（見つからなかった場合）</param>
    private string getItemTypeString(eRewardType type, ItemUseType useType)
    {
        switch (type)
        {
            case eRewardType.Gil:
                return Localization.Get("Label_Filter_Item_Gil");
            case eRewardType.Gem:
                return Localization.Get("Label_Filter_Item_Gem");
            case eRewardType.Materia:
                return Localization.Get("Label_Filter_Item_Materia");
            case eRewardType.Bike:
                return Localization.Get("Label_Filter_Item_Bike");
            case eRewardType.Weapon:
                return Localization.Get("Label_Filter_Item_Weapon");
            // Ingredients are labelled by their use subtype. An unrecognized subtype logs a
            // message and falls back to the generic material label.
            case eRewardType.Ingredient:
                switch (useType)
                {
                    case ItemUseType.MaterialGeneral:
                        return Localization.Get("Label_Enum_ItemUseType_MaterialGeneral");
                    case ItemUseType.MaterialWeapon:
                        return Localization.Get("Label_Enum_ItemUseType_MaterialWeapon");
                    case ItemUseType.MaterialBike:
                        return Localization.Get("Label_Enum_ItemUseType_MaterialBike");
                    case ItemUseType.MateriaMaterial:
                        return Localization.Get("Label_Enum_ItemUseType_MateriaMaterial");
					case ItemUseType.MakoStone:
                        return Localization.Get("Label_Enum_ItemUseType_MakoStone");
                    case ItemUseType.MakoStoneCrumb:
                        return Localization.Get("Label_Enum_ItemUseType_MakoStoneCrumb");
                    default:
                        Logger.info("ItemUseType is None.");
                        return Localization.Get("Label_Filter_Item_Material");
                }
            default:
                // Any other reward type returns this fixed text, which is not localized.
                return "type missmatch.";
        }
    }

    /// <summary>
    /// アイコンフレームの色を設定
    /// </summary>
    private void setIconFrameColor(eItemRareType rareType, bool isRarest)
    {
        // The frame sprite is chosen before deciding whether to keep the frame at all.
        UISprite sprite = m_itemIconFrame.GetComponent<UISprite>();
        sprite.spriteName = MenuHelper.getIconBgEffectSpriteName(m_item.IconBackground);

        // Rare drop is checked first, so a rare drop that is also rarest gets the red tint (1,
        // 0.23, 0.23) and not the green one.
        if (rareType == eItemRareType.RARE_DROP)
        {
            sprite.color = new Color(1.0f, 0.23f, 0.23f, 1.0f);
            return;
        }

        if (isRarest == true)
        {
            sprite.color = new Color(0.35f, 1.0f, 0.55f, 1.0f);
            return;
        }

        // A row that is neither a rare drop nor rarest loses its frame entirely. The field is set
        // to null so later checks see it as gone.
        Destroy(m_itemIconFrame);
        m_itemIconFrame = null;
    }

    /// <summary>
    /// 通常・SP・レアドロップのアイコンを削除
    /// </summary>
    private void setRareType(eItemRareType rareType)
    {
        // Each case keeps only its own marker. A value outside the three cases removes nothing.
        if (rareType == eItemRareType.NORMAL)
        {
            Destroy(m_specialIcon);
            Destroy(m_rareIcon);
        }

        if (rareType == eItemRareType.SPECIAL)
        {
            Destroy(m_rareIcon);
        }

        if (rareType == eItemRareType.RARE_DROP)
        {
            Destroy(m_specialIcon);
        }
    }

    /// <summary>
    /// 最レアアイテムでない場合は最レアアイコンを削除
    /// </summary>
    private void setRarestIcon(bool isRarest)
    {
        if (isRarest == false)
        {
            Destroy(m_rarestIcon);
        }
    }

    /// <summary>
    /// 枠色の設定
    /// </summary>
    private void setRarerity()
    {
        // Gil and Gem always use the NormalRarity1 background and have no rarity sprite. The field
        // is set to null after the destroy.
        if (m_item.Type == eRewardType.Gil ||
            m_item.Type == eRewardType.Gem)
        {
            m_iconBg.spriteName = MenuHelper.getIconBgSpriteName(IconBackground.NormalRarity1);
            Destroy(m_rarity);
            m_rarity = null;
        }
        else
        {
            m_iconBg.spriteName = MenuHelper.getIconBgSpriteName(m_item.ItemRarity);
            m_rarity.spriteName = MenuHelper.getRaritySpriteName(m_item.ItemRarity);
        }
    }

    /// <summary>
    /// レベルの設定
    /// </summary>
    private void setRewardLevel()
    {
        // The level label is shown only for Bike, Weapon and Materia; other types keep the
        // prefab's state.
        if (m_item.Type != eRewardType.Bike &&
            m_item.Type != eRewardType.Weapon &&
            m_item.Type != eRewardType.Materia)
        {
            return;
        }

        m_itemLevel.gameObject.SetActive(true);
        m_itemLevel.text = "LV" + m_item.Level.ToString();

        if (m_item.Type != eRewardType.Bike &&
            m_item.Type != eRewardType.Weapon)
        {
            return;
        }

        // The over-limit badge applies only to Bike and Weapon and is visible only when
        // CompositionCount is greater than 0. Its text is still written when the count is 0.
        m_itemOverLimit.transform.parent.gameObject.SetActive(m_item.CompositionCount > 0);
        m_itemOverLimit.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), m_item.CompositionCount);
    }

    /// <summary>
    /// データの設定
    /// </summary>
    /// <param name="item"> アイテムデータ</param>
    /// <param name="rareType"> レアドロップ時の表示種別</param>
    private void setRewardData(cRewardItem item, eItemRareType rareType)
    {
        if (item == null)
        {
            return;
        }

        // Must be assigned before the helpers below, because they all read m_item.
        m_item = item;

        setIconData();
        setItemName();
        m_itemType.text = getItemTypeString(item.Type, item.ItemUseType);

        setRareType(rareType);
        // setBackGround runs after this step and overwrites m_iconBg's sprite, so the final
        // background comes from getIconBgSpriteName.
        setRarerity();
        setRewardLevel();
        setBackGround();
        setDetailButton(item.ItemUseType);
    }

    /// <summary>
    /// Maps a reward type to an icon category for cIconManager; types that are not listed map to
    /// NONE.
    /// </summary>
    private eIcon selectIconType()
    {
        switch(m_item.Type)
        {
            case eRewardType.Bike:
                return eIcon.BIKE;
            case eRewardType.Ingredient:
                return eIcon.INGREDIENT;
            case eRewardType.Materia:
                return eIcon.MATERIA;
            case eRewardType.Weapon:
                return eIcon.WEAPON;
            case eRewardType.Gil:
                return eIcon.GIL;
            case eRewardType.Gem:
                return eIcon.GEM;
            default:
                return eIcon.NONE;
        }
    }

    /// <summary>
    /// アイコン画像の設定
    /// </summary>
    private void setIconData()
    {
        // The Item is built only to carry AssetName into loadIcon.
        IAssetBundleIcon icon = new Rebirth1.Model.Item();
        icon.AssetName = cIconManager.getName(selectIconType(), m_item.ID);

        AssetBundleHelper.Instance.loadIcon(m_icon.gameObject, icon);
    }

    /// <summary>
    /// 報酬数の設定
    /// </summary>
    /// <param name="count"> 報酬数</param>
    public void SetCount(long count)
    {
        // The count label stays hidden until a count is supplied.
        m_countLabelSet.SetActive(true);
        m_countValue.text = count.ToString();
    }

    private void setDetailButton(ItemUseType useType)
    {
        UILabel label = m_buttonObject.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = Localization.Get("Label_Roulette_Reward_Info_Detail_Button");
        }

        // The detail button stays visible only for the three material use types. The label text is
        // written either way.
        switch (useType)
        {
            case ItemUseType.MaterialGeneral:
            case ItemUseType.MaterialWeapon:
            case ItemUseType.MaterialBike:
                return;
            default:
                m_buttonObject.SetActive(false);
                return;
        }
    }

    /// <summary>
    /// 枠画像の設定
    /// </summary>
    private string getIconBgSpriteName()
    {
        // Ingredients use their own IconBackground, Gil and Gem a fixed NormalRarity1, and every
        // other type uses its rarity.
        switch (m_item.Type)
        {
            case eRewardType.Ingredient:
                return MenuHelper.getIconBgSpriteName(m_item.IconBackground);
            case eRewardType.Gil:
            case eRewardType.Gem:
                return MenuHelper.getIconBgSpriteName(IconBackground.NormalRarity1);
            case eRewardType.Materia:
                return MenuHelper.getIconBgSpriteName(m_item.ItemRarity);
            case eRewardType.Bike:
                return MenuHelper.getIconBgSpriteName(m_item.ItemRarity);
            case eRewardType.Weapon:
                return MenuHelper.getIconBgSpriteName(m_item.ItemRarity);
            default:
                return MenuHelper.getIconBgSpriteName(m_item.ItemRarity);
        }
    }
    
    private void setBackGround()
    {
        if (m_item == null || m_iconBg == null)
        {
            return;
        }
        m_iconBg.spriteName = getIconBgSpriteName();
    }

    private GameObject searchParentObj(string objName)
    {
        // Starts at this object itself and walks up through its parents. It returns the first
        // object with a matching name, or null once there are no more parents.
        GameObject searchedObj = this.gameObject;

        while (searchedObj.name != objName)
        {
            Transform parentTransform = searchedObj.transform.parent;
            if (parentTransform == null)
            {
                return null;
            }
            searchedObj = parentTransform.gameObject;
            if (searchedObj == null)
            {
                return null;
            }
        }

        return searchedObj;
    }

    public void onClick_RewardItem()
    {
        Logger.info("Tap : " + Localization.Get(m_item.getName()));
        // The popup is parented to the object found by the name "UI Root".
        GameObject uiRoot = GameObject.Find("UI Root");
        
        m_rewardMaterialDetailInfo = UI_RewardMaterialDetailInfomation.Create(uiRoot, m_item);

        GameObject parentObj = searchParentObj("Menu_Mission_ClearRewardDetail");
        if (parentObj != null)
        {
            // Notifies the detail screen that contains this row, if there is one, that a popup was
            // opened.
            parentObj.SendMessage("ShowRewardMaterialDetailInfo");
        }
    }
}
