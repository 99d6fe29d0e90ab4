/*
 * Runs a shared sort-and-filter popup. A caller first uses initializeSetting to load two sort
 * types, two orders and the filter flags saved under a per-screen prefix, or defaults in tutorial
 * mode. open then shows the window with that screen's sort choices and filter titles. Sort1 or
 * Sort2 switches to a picker built from SortList, and a pick fills the slot in SortNum and returns
 * to the settings view. Decide saves to PlayerPrefs and sends SortInfo to the target as
 * onChangeActiveSort. initializeSetting sends it as onSetSort.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

public class UI_SortFilterWindow : UniqueComponent<UI_SortFilterWindow>
{
    [SerializeField]
    private GameObject settingWindow;

    [SerializeField]
    private GameObject sortWindow;

    [SerializeField]
    private UILabel settingTitleLabel;

    [SerializeField]
    private UILabel[] sortLabel;

    [SerializeField]
    private UILabel[] orderLabel;

    [SerializeField]
    private GameObject filterObject;

    [SerializeField]
    private UIGrid filterGrid;

    [SerializeField]
    private GameObject[] filterObjectList;

    [SerializeField]
    private UILabel[] filterTitleLabel;

    [SerializeField]
    private UILabel[] filterLabel;

    [SerializeField]
    private GameObject sortParent;

    [SerializeField]
    private GameObject sortElementParent;

    [SerializeField]
    private GameObject sortElementObject;

    [SerializeField]
    private UILabel sortElementLabel;

    [SerializeField]
    private GameObject sortTypeNoneObject;

    /// <summary>
    /// These prefixes form PlayerPrefs keys. For example, "HaveWeapon" gives "HaveWeaponsort_type1"
    /// and "HaveWeaponfilter0".
    /// </summary>
    public const string BaseKey_HaveWeapon = "HaveWeapon";

    public const string BaseKey_HaveBike = "HaveBike";

    public const string BaseKey_HaveMateria = "HaveMateria";

    public const string BaseKey_HaveMaterial = "HaveMaterial";

    public const string BaseKey_CreateWeapon = "CreateWeapon";

    public const string BaseKey_CreateBike = "CreateBike";

    public const string BaseKey_Supporter = "Supporter";

    public const string BaseKey_Friend = "Friend";

    private GameObject Target;

    /// <summary>
    /// One flag per filter row. Index i matches filterObjectList, filterLabel and the saved key
    /// "filter" + i.
    /// </summary>
    public bool[] IsFilterOn
    {
        get;
        private set;
    }

    private List<GridBase.SortType> SortList;

    /// <summary>
    /// The sort slot the picker edits: 0 writes Type1, any other value writes Type2 and the second
    /// label.
    /// </summary>
    private int SortNum;

    private GridBase.SortInfo SortInfo;

    private string BaseKey;

    /// <summary>
    /// Kept so that onClick_Initialize can restore the first sort type.
    /// </summary>
    private GridBase.SortType DefaultSortType;

    protected override void initialize()
    {
        this.SortInfo = new GridBase.SortInfo();
        // The flag array is sized from filterObjectList, so setLabel and setFilter need
        // filterLabel to be at least that long.
        this.IsFilterOn = new bool[this.filterObjectList.Length];
    }

    private void Start()
    {
        this.deactivate();
    }

    public void initializeSetting(GameObject target, string baseKey, GridBase.SortType defaultSortType = GridBase.SortType.None, GridBase.OrderType defaultOrderType = GridBase.OrderType.Ascending, bool isTutorial = false)
    {
        this.Target = target;
        this.BaseKey = baseKey;
        this.DefaultSortType = defaultSortType;
        // Tutorial mode ignores saved settings without overwriting them. Nothing is written until
        // onClick_Decide calls saveSetting.
        if (isTutorial)
        {
            this.SortInfo.Type1 = defaultSortType;
            this.SortInfo.Type2 = GridBase.SortType.None;
            this.SortInfo.OrderType1 = defaultOrderType;
            this.SortInfo.OrderType2 = GridBase.OrderType.Ascending;
            for (int i = 0; i < this.IsFilterOn.Length; i++)
            {
                this.IsFilterOn[i] = false;
            }
        }
        else
        {
            // Stored ints are cast back to enum values. A missing key falls back to the default
            // given here.
            this.SortInfo.Type1 = (GridBase.SortType)PlayerPrefs.GetInt(this.BaseKey + "sort_type1", (int)defaultSortType);
            this.SortInfo.Type2 = (GridBase.SortType)PlayerPrefs.GetInt(this.BaseKey + "sort_type2", 51);
            this.SortInfo.OrderType1 = (GridBase.OrderType)PlayerPrefs.GetInt(this.BaseKey + "order_type1", (int)defaultOrderType);
            this.SortInfo.OrderType2 = (GridBase.OrderType)PlayerPrefs.GetInt(this.BaseKey + "order_type2", 0);
            for (int j = 0; j < this.IsFilterOn.Length; j++)
            {
                // A filter counts as on only when its stored value is exactly 1.
                this.IsFilterOn[j] = (PlayerPrefs.GetInt(this.BaseKey + "filter" + j, 0) == 1);
            }
        }
        this.setLabel();
        // The target gets the loaded settings at once, so it can apply them before the window is
        // ever opened.
        this.Target.SendMessage("onSetSort", this.SortInfo);
    }

    private void saveSetting()
    {
        PlayerPrefs.SetInt(this.BaseKey + "sort_type1", (int)this.SortInfo.Type1);
        PlayerPrefs.SetInt(this.BaseKey + "sort_type2", (int)this.SortInfo.Type2);
        PlayerPrefs.SetInt(this.BaseKey + "order_type1", (int)this.SortInfo.OrderType1);
        PlayerPrefs.SetInt(this.BaseKey + "order_type2", (int)this.SortInfo.OrderType2);
        for (int i = 0; i < this.IsFilterOn.Length; i++)
        {
            PlayerPrefs.SetInt(this.BaseKey + "filter" + i, this.IsFilterOn[i] ? 1 : 0);
        }
    }

    public static void clearSetting()
    {
        // Only these six prefixes are cleared. Saved Supporter and Friend settings remain.
        UI_SortFilterWindow.clearSetting("HaveWeapon");
        UI_SortFilterWindow.clearSetting("HaveBike");
        UI_SortFilterWindow.clearSetting("HaveMateria");
        UI_SortFilterWindow.clearSetting("HaveMaterial");
        UI_SortFilterWindow.clearSetting("CreateWeapon");
        UI_SortFilterWindow.clearSetting("CreateBike");
    }

    public static void clearSetting(string baseKey)
    {
        PlayerPrefs.DeleteKey(baseKey + "sort_type1");
        PlayerPrefs.DeleteKey(baseKey + "sort_type2");
        PlayerPrefs.DeleteKey(baseKey + "order_type1");
        PlayerPrefs.DeleteKey(baseKey + "order_type2");
        // Filter keys 0 to 3 are deleted whatever number of filters a screen uses.
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.DeleteKey(baseKey + "filter" + i);
        }
    }

    public void open(GameObject target, string titleLabel, List<GridBase.SortType> sortList, string[] filterTitle, GridBase.SortType elementSortType = GridBase.SortType.None)
    {
        this.Target = target;
        this.SortList = sortList;
        this.settingTitleLabel.text = Localization.Get(titleLabel);
        // A null filterTitle hides the whole filter section. Otherwise rows past its length are
        // hidden, for example 2 titles with 4 rows shows rows 0 and 1.
        if (filterTitle != null)
        {
            this.filterObject.SetActive(true);
            // The loop is bounded by filterTitleLabel but also indexes filterObjectList with the
            // same i, so the two arrays must be the same length.
            for (int i = 0; i < this.filterTitleLabel.Length; i++)
            {
                if (i < filterTitle.Length)
                {
                    this.filterObjectList[i].SetActive(true);
                    this.filterTitleLabel[i].text = Localization.Get(filterTitle[i]);
                }
                else
                {
                    this.filterObjectList[i].SetActive(false);
                }
            }
        }
        else
        {
            this.filterObject.SetActive(false);
        }
        // The element row appears only when an element sort type is given, and its label is set
        // only then.
        this.sortElementObject.SetActive(elementSortType != GridBase.SortType.None);
        if (elementSortType != GridBase.SortType.None)
        {
            this.sortElementLabel.text = UI_FilterItem.getLabel(elementSortType);
        }
        base.activate(true);
        this.settingWindow.SetActive(true);
        this.sortWindow.SetActive(false);
    }

    private void setLabel()
    {
        this.sortLabel[0].text = UI_FilterItem.getLabel(this.SortInfo.Type1);
        this.sortLabel[1].text = UI_FilterItem.getLabel(this.SortInfo.Type2);
        this.orderLabel[0].text = this.getOrderLabel(this.SortInfo.OrderType1);
        this.orderLabel[1].text = this.getOrderLabel(this.SortInfo.OrderType2);
        for (int i = 0; i < this.IsFilterOn.Length; i++)
        {
            this.filterLabel[i].text = Localization.Get(this.IsFilterOn[i] ? "Label_SortFilterWindow_FilterOn" : "Label_SortFilterWindow_FilterOff");
        }
    }

    public void createSortList(int sortNum)
    {
        this.SortNum = sortNum;
        // Old items are hidden at once and then removed through DelayedDestroy with zero delay, so
        // a rebuilt list never shows leftovers.
        foreach (Transform sortItem in this.sortParent.transform)
        {
            sortItem.gameObject.SetActive(false);
            DelayedDestroy.destroy(sortItem.gameObject, 0f);
        }
        foreach (Transform sortElement in this.sortElementParent.transform)
        {
            sortElement.gameObject.SetActive(false);
            DelayedDestroy.destroy(sortElement.gameObject, 0f);
        }
        foreach (GridBase.SortType current in this.SortList)
        {
            // Types from ElementStart to ElementEnd go to the element grid; this depends on the enum
            // order.
            if (current >= GridBase.SortType.ElementStart && current <= GridBase.SortType.ElementEnd)
            {
                UI_FilterItem.createElementItem(base.gameObject, this.sortElementParent, "Prefabs/UI/UI_SortElementItem", "onClick_SortType", current);
            }
            else if (current == GridBase.SortType.Dummy)
            {
                // Dummy adds a placeholder entry instead of a selectable sort type.
                UI_DummyItem.create(base.gameObject, this.sortParent, "UI_DummyItem");
            }
            else
            {
                UI_FilterItem.createItem(base.gameObject, this.sortParent, "Prefabs/UI/UI_SortItem", "onClick_SortType", current);
            }
        }
        // The None choice appears only when picking the second sort, so the first sort always has
        // a type.
        this.sortTypeNoneObject.SetActive(this.SortNum == 1);
        UnityLibs.NGUIUtils.reposition(this.sortParent);
        UnityLibs.NGUIUtils.reposition(this.sortElementParent);
    }

    public void onClick_SortType(GridBase.SortType sortType)
    {
        Logger.info("Click => SortType" + (int)sortType);
        if (this.SortNum == 0)
        {
            this.SortInfo.Type1 = sortType;
        }
        else
        {
            this.SortInfo.Type2 = sortType;
        }
        // The label of the slot being edited changes right away. Saving waits for onClick_Decide.
        this.sortLabel[this.SortNum].text = UI_FilterItem.getLabel(sortType);
        this.settingWindow.SetActive(true);
        this.sortWindow.SetActive(false);
    }

    public void onClick_SortTypeNone()
    {
        Logger.info("Click => onClick_SortTypeNone");
        this.onClick_SortType(GridBase.SortType.None);
    }

    public void onClick_SortTypeCancel()
    {
        Logger.info("Click => onClick_SortTypeCancel");
        this.settingWindow.SetActive(true);
        this.sortWindow.SetActive(false);
    }

    public void onClick_Sort1()
    {
        Logger.info("Click => Sort1");
        this.settingWindow.SetActive(false);
        this.sortWindow.SetActive(true);
        this.createSortList(0);
    }

    public void onClick_Sort1Order()
    {
        Logger.info("Click => Sort1Order");
        // Toggles the order: Ascending becomes Descending, and any other value becomes Ascending.
        this.SortInfo.OrderType1 = (this.SortInfo.OrderType1 != GridBase.OrderType.Ascending) ? GridBase.OrderType.Ascending : GridBase.OrderType.Descending;
        this.orderLabel[0].text = this.getOrderLabel(this.SortInfo.OrderType1);
    }

    public void onClick_Sort2()
    {
        Logger.info("Click => Sort2");
        this.settingWindow.SetActive(false);
        this.sortWindow.SetActive(true);
        this.createSortList(1);
    }

    public void onClick_Sort2Order()
    {
        Logger.info("Click => Sort2Order");
        this.SortInfo.OrderType2 = (this.SortInfo.OrderType2 != GridBase.OrderType.Ascending) ? GridBase.OrderType.Ascending : GridBase.OrderType.Descending;
        this.orderLabel[1].text = this.getOrderLabel(this.SortInfo.OrderType2);
    }

    private string getOrderLabel(GridBase.OrderType order)
    {
        if (order == GridBase.OrderType.Ascending)
        {
            return Localization.Get("Label_SortFilterWindow_AscendingOrder");
        }
        return Localization.Get("Label_SortFilterWindow_DescendingOrder");
    }

    public void onClick_Initialize()
    {
        Logger.info("Click => Initialize");
        // A new SortInfo resets the second sort and both orders to what its constructor gives.
        // Only Type1 is then set back to DefaultSortType. Nothing is saved until Decide.
        this.SortInfo = new GridBase.SortInfo();
        for (int i = 0; i < this.IsFilterOn.Length; i++)
        {
            this.IsFilterOn[i] = false;
        }
        this.SortInfo.Type1 = this.DefaultSortType;
        this.setLabel();
    }

    public void onClick_Decide()
    {
        Logger.info("Click => Decide");
        // Saving comes before the target is notified, so the target receives settings that are
        // already stored.
        this.saveSetting();
        base.deactivate();
        this.Target.SendMessage("onChangeActiveSort", this.SortInfo);
    }

    public void onClick_Filter1()
    {
        Logger.info("Click => Filter1");
        this.setFilter(0);
    }

    public void onClick_Filter2()
    {
        Logger.info("Click => Filter2");
        this.setFilter(1);
    }

    public void onClick_Filter3()
    {
        Logger.info("Click => Filter3");
        this.setFilter(2);
    }

    public void onClick_Filter4()
    {
        Logger.info("Click => Filter4");
        this.setFilter(3);
    }

    private void setFilter(int index)
    {
        // The index comes from the four filter buttons (0 to 3), so IsFilterOn and filterLabel
        // must hold at least that many entries.
        this.IsFilterOn[index] = !this.IsFilterOn[index];
        this.filterLabel[index].text = Localization.Get(this.IsFilterOn[index] ? "Label_SortFilterWindow_FilterOn" : "Label_SortFilterWindow_FilterOff");
    }
}
