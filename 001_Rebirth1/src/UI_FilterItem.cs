/*
 * Builds one clickable entry of a filter or sort menu from a prefab and reports clicks back to a
 * target object. Each static create method instantiates the prefab under the parent and stores the
 * target and the chosen enum value on the new component. It then fills the label from a getLabel
 * overload, or two sprites for element entries, and stores a closure in handler that calls
 * SendMessage. When the entry's click reaches onClick_Filter, that closure sends the message named
 * by onClickEventName to the target, with the stored enum value as its argument. The lookup
 * methods map enum values to localization keys or sprite names, and values they do not match yield
 * an empty string.
 */
using System;
using UnityEngine;

using UnityLibs;

/// <summary>
/// UI_FilterItem
/// </summary>
public class UI_FilterItem : MyMonoBehaviour {
    /// <summary>label.</summary>
    [SerializeField]
    private UILabel label;
    /// <summary>ElementIcon.</summary>
    [SerializeField]
    private UISprite elementIcon;
	/// <summary>TextIcon.</summary>
	[SerializeField]
	private UISprite elementTextIcon;

    /// <summary>
    /// Delegate.
    /// </summary>
    private delegate void ClickEventHandler();
    /// <summary>handler.</summary>
    private ClickEventHandler handler
    {
        // Only the create methods assign this. onClick_Filter invokes it without a null check, so
        // an entry that was not built through one of them throws a NullReferenceException when
        // clicked.
        set;
        get;
    }

    /// <summary>Target.</summary>
    private GameObject Target
    {
        // The object that receives the click message. The handler closure reads this property when
        // the click happens, not when the entry is created.
        set;
        get;
    }
    /// <summary>FilterType.</summary>
    private GridBase.ItemFilterType itemType;
    /// <summary>RarityFilterType.</summary>
    private GridBase.RarityFilterType rarity;
    /// <summary>SortType.</summary>
    private GridBase.SortType sort;
    /// <summary>MaterialFilterType.</summary>
    private GridBase.MaterialFilterType materialType;

    /// <summary>
    ///  アイテム生成.
    /// </summary>
    /// <param name="target">Target game object</param>
    /// <param name="parent">Parent game object.</param>
    /// <param name="prefabPath">Prefab path object.</param>
    /// <param name="onClickEventName">On click event name.</param>
    /// <param name="type">Type.</param>
    public static void createItem(GameObject target, GameObject parent, string prefabPath, string onClickEventName, GridBase.ItemFilterType type)
    {
        // Instantiates the prefab under parent with the object name "Filter". The two sort-based
        // creators use "Sort" instead.
        GameObject obj = PrefabFactory.create(prefabPath, "Filter", parent, true);
        // The prefab must carry a UI_FilterItem component. Otherwise GetComponent returns null and
        // the assignments that follow throw.
        UI_FilterItem filterItem = obj.GetComponent<UI_FilterItem>();
        filterItem.Target = target;
        filterItem.itemType = type;
        // An item type with no matching case in getLabel leaves the label empty.
        filterItem.label.text = getLabel(type);
        // The closure captures the component itself, so the message uses whatever Target and
        // itemType hold at click time.
        filterItem.handler = delegate
        {
            // Unity calls the method named onClickEventName on every MonoBehaviour of the target,
            // passing the boxed ItemFilterType value.
            filterItem.Target.SendMessage(onClickEventName, filterItem.itemType);
        };
    }
    /// <summary>
    ///  Create Rarity filter item.
    /// </summary>
    /// <param name="target">Target game object</param>
    /// <param name="parent">Parent game object.</param>
    /// <param name="prefabPath">Prefab path object.</param>
    /// <param name="onClickEventName">On click event name.</param>
    /// <param name="type">Type.</param>
    public static void createItem(GameObject target, GameObject parent, string prefabPath, string onClickEventName, GridBase.RarityFilterType type)
    {
        // Same steps as the item-type overload, but the rarity value is stored and sent, and the
        // label comes from the rarity lookup.
        GameObject obj = PrefabFactory.create(prefabPath, "Filter", parent, true);
        UI_FilterItem filterItem = obj.GetComponent<UI_FilterItem>();
        filterItem.Target = target;
        filterItem.rarity = type;
        filterItem.label.text = getLabel(type);
        filterItem.handler = delegate
        {
            filterItem.Target.SendMessage(onClickEventName, filterItem.rarity);
        };
    }
    /// <summary>
    /// Create item
    /// </summary>
    /// <param name="target">Target game object</param>
    /// <param name="parent">Parent game object.</param>
    /// <param name="prefabPath">Prefab path object.</param>
    /// <param name="onClickEventName">On click event name.</param>
    /// <param name="type">Type.</param>
    public static void createItem(GameObject target, GameObject parent, string prefabPath, string onClickEventName, GridBase.SortType type)
    {
        // Sort entries are named "Sort", and the SortType value is what the click message sends.
        GameObject obj = PrefabFactory.create(prefabPath, "Sort", parent, true);
        UI_FilterItem filterItem = obj.GetComponent<UI_FilterItem>();
        filterItem.Target = target;
        filterItem.sort = type;
        filterItem.label.text = getLabel(type);
        filterItem.handler = delegate
        {
            filterItem.Target.SendMessage(onClickEventName, filterItem.sort);
        };
    }
    /// <summary>
    /// Create item
    /// </summary>
    /// <param name="target">Target game object</param>
    /// <param name="parent">Parent game object.</param>
    /// <param name="prefabPath">Prefab path object.</param>
    /// <param name="onClickEventName">On click event name.</param>
    /// <param name="type">Type.</param>
    public static void createItem(GameObject target, GameObject parent, string prefabPath, string onClickEventName, GridBase.MaterialFilterType type)
    {
        // Same steps as the item-type overload, using the material filter value and its label
        // lookup.
        GameObject obj = PrefabFactory.create(prefabPath, "Filter", parent, true);
        UI_FilterItem filterItem = obj.GetComponent<UI_FilterItem>();
        filterItem.Target = target;
        filterItem.materialType = type;
        filterItem.label.text = getLabel(type);
        filterItem.handler = delegate
        {
            filterItem.Target.SendMessage(onClickEventName, filterItem.materialType);
        };
    }

    /// <summary>
    /// Elementアイテム生成.
    /// </summary>
    /// <param name="target">Target game object</param>
    /// <param name="parent">Parent game object.</param>
    /// <param name="prefabPath">Prefab path object.</param>
    /// <param name="onClickEventName">On click event name.</param>
    /// <param name="type">Type.</param>
    public static void createElementItem(GameObject target, GameObject parent, string prefabPath, string onClickEventName, GridBase.SortType type)
    {
        // Element entries show no text label. They set an icon sprite and a text sprite, and send
        // the same SortType value on click as ordinary sort entries.
        GameObject obj = PrefabFactory.create(prefabPath, "Sort", parent, true);
        UI_FilterItem filterItem = obj.GetComponent<UI_FilterItem>();
        filterItem.Target = target;
        filterItem.sort = type;
        // Example: AttackElementFire gives "icon_mt1" here and "ic_ele0001" on the next line. A
        // sort value that is not an element gives an empty name to both calls.
        NGUIUtils.setSprite(filterItem.elementIcon, getElementSprite(type));
		NGUIUtils.setSprite(filterItem.elementTextIcon, getElementTextSprite(type));
        filterItem.handler = delegate
        {
            filterItem.Target.SendMessage(onClickEventName, filterItem.sort);
        };
    }
    ///<summary>
    /// ラベルを取得.
    ///</summary>
    ///<param name="type">FilterType</param>
    public static string getLabel(GridBase.ItemFilterType type)
    {
        // Each case passes a "Label_Filter_Item_" key to Localization.Localize. Crystal is the one
        // case whose key suffix differs from its member name, because it uses "Gem".
        switch(type){
        case GridBase.ItemFilterType.Gil:
            return Localization.Localize("Label_Filter_Item_Gil");
        case GridBase.ItemFilterType.Crystal:
            return Localization.Localize("Label_Filter_Item_Gem");
        case GridBase.ItemFilterType.Costume:
            return Localization.Localize("Label_Filter_Item_Costume");
        case GridBase.ItemFilterType.Materia:
            return Localization.Localize("Label_Filter_Item_Materia");
        case GridBase.ItemFilterType.Bike:
            return Localization.Localize("Label_Filter_Item_Bike");
        case GridBase.ItemFilterType.Weapon:
            return Localization.Localize("Label_Filter_Item_Weapon");

        // Consume has its own localization key, separate from Costume.
        case GridBase.ItemFilterType.Consume:
            return Localization.Localize("Label_Filter_Item_Consume");
        case GridBase.ItemFilterType.Icon:
            return Localization.Localize("Label_Filter_Item_Icon");
        case GridBase.ItemFilterType.Material:
            return Localization.Localize("Label_Filter_Item_Material");
        case GridBase.ItemFilterType.Supporter:
            return Localization.Localize("Label_Filter_Item_Supporter");
        case GridBase.ItemFilterType.None:
            return Localization.Localize("Label_Filter_Item_None");
        default:
            // Any ItemFilterType value without a case returns an empty string instead of a
            // localized text.
            return string.Empty;
        }
    }
    /// <summary>
    /// ラベルを取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public static string getLabel(GridBase.RarityFilterType type)
    {
        // Each rarity value, and None, maps to "Label_Filter_Rarity_" plus the member's suffix.
        // Unmatched values give an empty string.
        switch(type){
            case GridBase.RarityFilterType.Rarity_N:
            return Localization.Localize("Label_Filter_Rarity_N");
            case GridBase.RarityFilterType.Rarity_Np:
            return Localization.Localize("Label_Filter_Rarity_Np");
            case GridBase.RarityFilterType.Rarity_R:
            return Localization.Localize("Label_Filter_Rarity_R");
            case GridBase.RarityFilterType.Rarity_Rp:
            return Localization.Localize("Label_Filter_Rarity_Rp");
            case GridBase.RarityFilterType.Rarity_Sr:
            return Localization.Localize("Label_Filter_Rarity_Sr");
            case GridBase.RarityFilterType.Rarity_Srp:
            return Localization.Localize("Label_Filter_Rarity_Srp");
            case GridBase.RarityFilterType.Rarity_Ssr:
            return Localization.Localize("Label_Filter_Rarity_Ssr");
            case GridBase.RarityFilterType.Rarity_Ssrp:
            return Localization.Localize("Label_Filter_Rarity_Ssrp");
            case GridBase.RarityFilterType.None:
            return Localization.Localize("Label_Filter_Rarity_None");
            default:
            return string.Empty;
        }
    }
    /// <summary>
    /// ラベルを取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public static string getLabel(GridBase.SortType type)
    {
        // In every case the key is "Label_Sort_" followed by the member name, so a new SortType
        // member needs both a case here and a matching localization key.
        switch(type){
        case GridBase.SortType.Sort:
            return Localization.Localize("Label_Sort_Sort");
        case GridBase.SortType.Rarity:
            return Localization.Localize("Label_Sort_Rarity");
        case GridBase.SortType.Count:
            return Localization.Localize("Label_Sort_Count");
        case GridBase.SortType.ItemType:
            return Localization.Localize("Label_Sort_ItemType");
        case GridBase.SortType.LimitedTime:
            return Localization.Localize("Label_Sort_LimitedTime");
        case GridBase.SortType.Login:
            return Localization.Localize("Label_Sort_Login");
        case GridBase.SortType.Entry:
            return Localization.Localize("Label_Sort_Entry");
        case GridBase.SortType.Name:
            return Localization.Localize("Label_Sort_Name");
        case GridBase.SortType.Level:
            return Localization.Localize("Label_Sort_Level");
        case GridBase.SortType.MaxLevel:
            return Localization.Localize("Label_Sort_MaxLevel");
        case GridBase.SortType.GetTiming:
            return Localization.Localize("Label_Sort_GetTiming");

        case GridBase.SortType.AttackPower:
            return Localization.Localize("Label_Sort_AttackPower");
        case GridBase.SortType.AttackingSpeed:
            return Localization.Localize("Label_Sort_AttackingSpeed");

        case GridBase.SortType.CharacteristicValue:
            return Localization.Localize("Label_Sort_CharacteristicValue");

        case GridBase.SortType.Category:
            return Localization.Localize("Label_Sort_Category");
        case GridBase.SortType.WaitTime:
            return Localization.Localize("Label_Sort_WaitTime");
        case GridBase.SortType.RecentlyUsed:
            return Localization.Localize("Label_Sort_RecentlyUsed");

        case GridBase.SortType.HitPoint:
            return Localization.Localize("Label_Sort_HitPoint");
        case GridBase.SortType.Handling:
            return Localization.Localize("Label_Sort_Handling");
        case GridBase.SortType.Acceleration:
            return Localization.Localize("Label_Sort_Acceleration");
        case GridBase.SortType.Defence:
            return Localization.Localize("Label_Sort_Defence");

        case GridBase.SortType.Price:
            return Localization.Localize("Label_Sort_Price");
        case GridBase.SortType.EffectValue:
            return Localization.Localize("Label_Sort_EffectValue");

        case GridBase.SortType.Element:
            return Localization.Localize("Label_Sort_Element");
        case GridBase.SortType.Charge:
            return Localization.Localize("Label_Sort_Charge");
        case GridBase.SortType.NowMateriaSlot:
            return Localization.Localize("Label_Sort_NowMateriaSlot");
        case GridBase.SortType.MaxMateriaSlot:
            return Localization.Localize("Label_Sort_MaxMateriaSlot");

        case GridBase.SortType.AttackingCount:
            return Localization.Localize("Label_Sort_AttackingCount");
        case GridBase.SortType.TotalAttackPower:
            return Localization.Localize("Label_Sort_TotalAttackPower");
        case GridBase.SortType.AttackElementPhysical:
            return Localization.Localize("Label_Sort_AttackElementPhysical");
        case GridBase.SortType.AttackElementFire:
            return Localization.Localize("Label_Sort_AttackElementFire");
        case GridBase.SortType.AttackElementThunder:
            return Localization.Localize("Label_Sort_AttackElementThunder");
        case GridBase.SortType.AttackElementFreeze:
            return Localization.Localize("Label_Sort_AttackElementFreeze");
        case GridBase.SortType.AttackElementWater:
            return Localization.Localize("Label_Sort_AttackElementWater");
        case GridBase.SortType.AttackElementAir:
            return Localization.Localize("Label_Sort_AttackElementAir");
        case GridBase.SortType.AttackElementEarth:
            return Localization.Localize("Label_Sort_AttackElementEarth");
        case GridBase.SortType.AttackElementGravity:
            return Localization.Localize("Label_Sort_AttackElementGravity");
        case GridBase.SortType.AttackElementPoison:
            return Localization.Localize("Label_Sort_AttackElementPoison");
        case GridBase.SortType.AttackElementHoly:
            return Localization.Localize("Label_Sort_AttackElementHoly");
        case GridBase.SortType.AttackElementNone:
            return Localization.Localize("Label_Sort_AttackElementNone");
        case GridBase.SortType.DefenceElementPhysical:
            return Localization.Localize("Label_Sort_DefenceElementPhysical");
        case GridBase.SortType.DefenceElementFire:
            return Localization.Localize("Label_Sort_DefenceElementFire");
        case GridBase.SortType.DefenceElementThunder:
            return Localization.Localize("Label_Sort_DefenceElementThunder");
        case GridBase.SortType.DefenceElementFreeze:
            return Localization.Localize("Label_Sort_DefenceElementFreeze");
        case GridBase.SortType.DefenceElementWater:
            return Localization.Localize("Label_Sort_DefenceElementWater");
        case GridBase.SortType.DefenceElementAir:
            return Localization.Localize("Label_Sort_DefenceElementAir");
        case GridBase.SortType.DefenceElementEarth:
            return Localization.Localize("Label_Sort_DefenceElementEarth");
        case GridBase.SortType.DefenceElementGravity:
            return Localization.Localize("Label_Sort_DefenceElementGravity");
        case GridBase.SortType.DefenceElementPoison:
            return Localization.Localize("Label_Sort_DefenceElementPoison");
        case GridBase.SortType.DefenceElementHoly:
            return Localization.Localize("Label_Sort_DefenceElementHoly");
        case GridBase.SortType.DefenceElementNone:
            return Localization.Localize("Label_Sort_DefenceElementNone");
        case GridBase.SortType.None:
            return Localization.Localize("Label_Sort_None");
        default:
            return string.Empty;
        }
    }
    /// <summary>
    /// ラベルを取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public static string getLabel(GridBase.MaterialFilterType type)
    {
        // Maps each material filter value to "Label_Filter_Material_" plus its member name. Any
        // other value gives an empty string.
        switch(type){
        case GridBase.MaterialFilterType.All:
            return Localization.Localize("Label_Filter_Material_All");
        case GridBase.MaterialFilterType.General:
            return Localization.Localize("Label_Filter_Material_General");
        case GridBase.MaterialFilterType.Weapon:
            return Localization.Localize("Label_Filter_Material_Weapon");
        case GridBase.MaterialFilterType.Bike:
            return Localization.Localize("Label_Filter_Material_Bike");

        case GridBase.MaterialFilterType.None:
            return Localization.Localize("Label_Filter_Material_None");
        default:
            return string.Empty;
        }
    }
    /// <summary>
    /// 属性アイコンのスプライト名を取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public static string getElementSprite(GridBase.SortType type)
    {
        // The attack and defence variants of one element share a sprite name. Physical is the
        // exception, with separate names for attack ("icon_mt10a") and defence ("icon_mt10b").
        switch(type){
            case GridBase.SortType.AttackElementPhysical:
            return "icon_mt10a";
            case GridBase.SortType.AttackElementNone:
            case GridBase.SortType.DefenceElementNone:
            return "icon_mt0";
            case GridBase.SortType.AttackElementFire:
            case GridBase.SortType.DefenceElementFire:
            return "icon_mt1";
            case GridBase.SortType.AttackElementThunder:
            case GridBase.SortType.DefenceElementThunder:
            return "icon_mt2";
            case GridBase.SortType.AttackElementFreeze:
            case GridBase.SortType.DefenceElementFreeze:
            return "icon_mt3";
            case GridBase.SortType.AttackElementWater:
            case GridBase.SortType.DefenceElementWater:
            return "icon_mt4";
            case GridBase.SortType.AttackElementAir:
            case GridBase.SortType.DefenceElementAir:
            return "icon_mt5";
            case GridBase.SortType.AttackElementEarth:
            case GridBase.SortType.DefenceElementEarth:
            return "icon_mt6";
            case GridBase.SortType.AttackElementGravity:
            case GridBase.SortType.DefenceElementGravity:
            return "icon_mt7";
            case GridBase.SortType.AttackElementPoison:
            case GridBase.SortType.DefenceElementPoison:
            return "icon_mt8";
            case GridBase.SortType.AttackElementHoly:
            case GridBase.SortType.DefenceElementHoly:
            return "icon_mt9";
            case GridBase.SortType.DefenceElementPhysical:
            return "icon_mt10b";
            default:
            return string.Empty;
        }
    }
    /// <summary>
    /// 属性テキストのスプライト名を取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public static string getElementTextSprite(GridBase.SortType type)
    {
        // Unlike the icon lookup, every element here, Physical included, uses one sprite name for
        // both its attack and defence variants.
        switch(type){
            case GridBase.SortType.AttackElementNone:
            case GridBase.SortType.DefenceElementNone:
            return "ic_ele0000";
            case GridBase.SortType.AttackElementFire:
            case GridBase.SortType.DefenceElementFire:
            return "ic_ele0001";
            case GridBase.SortType.AttackElementThunder:
            case GridBase.SortType.DefenceElementThunder:
            return "ic_ele0002";
            case GridBase.SortType.AttackElementFreeze:
            case GridBase.SortType.DefenceElementFreeze:
            return "ic_ele0003";
            case GridBase.SortType.AttackElementWater:
            case GridBase.SortType.DefenceElementWater:
            return "ic_ele0004";
            case GridBase.SortType.AttackElementAir:
            case GridBase.SortType.DefenceElementAir:
            return "ic_ele0005";
            case GridBase.SortType.AttackElementEarth:
            case GridBase.SortType.DefenceElementEarth:
            return "ic_ele0006";
            case GridBase.SortType.AttackElementGravity:
            case GridBase.SortType.DefenceElementGravity:
            return "ic_ele0007";
            case GridBase.SortType.AttackElementPoison:
            case GridBase.SortType.DefenceElementPoison:
            return "ic_ele0008";
            case GridBase.SortType.AttackElementHoly:
            case GridBase.SortType.DefenceElementHoly:
            return "ic_ele0009";
            case GridBase.SortType.AttackElementPhysical:
            case GridBase.SortType.DefenceElementPhysical:
            return "ic_ele0010";
            default:
            return string.Empty;
        }
    }

    /// <summary>
    /// Clicks the filter.
    /// </summary>
    public void onClick_Filter()
    {
        // Runs the closure set up by whichever create method built this entry.
        handler.Invoke();
    }
}
