/*
 * Shows a three-level help browser built from localization keys: large categories, the small
 * categories under the chosen one, and a message page. Category counts are found by probing
 * numbered keys and cached in CategoryCountList before any list is built.
 * SelectedLargeCategoryIndex and SelectedSmallCategoryIndex record which level is showing;
 * onClick_HelpCategory moves one level deeper, onClick_Back one level up, and setCommonTitle
 * renames the header to match.
 */
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

public class UI_Others_Help : MenuContents
{
    /// <summary>
    /// getHelpCount appends 1, 2, 3... to these prefixes, so large categories are probed as
    /// Help_Category_1.. and the small ones under large category 2 as Help_Category_2_1..
    /// </summary>
    private const string Large_Category_Prefix = "Help_Category_";
    private const string Small_Category_Prefix = "Help_Category_{0}_";

    /// <summary>
    /// These formats give the same strings as the probe prefixes plus a number, so every category
    /// counted by getHelpCount has a title key; (2, 3) gives Help_Category_2_3.
    /// </summary>
    private const string Large_Category_Key = "Help_Category_{0}";
    private const string Small_Category_Key = "Help_Category_{0}_{1}";

    private const string Message_Key = "Help_Message_{0}_{1}";

    [SerializeField]
    private GameObject largeCategory;
    [SerializeField]
    private GameObject largeCategoryParent;

    [SerializeField]
    private GameObject smallCategory;
    [SerializeField]
    private GameObject smallCategoryParent;

    [SerializeField]
    private GameObject message;
    [SerializeField]
    private GameObject messageParent;
    [SerializeField]
    private UILabel messageValue;

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        this.largeCategory.SetActive(true);
        this.smallCategory.SetActive(false);
        this.message.SetActive(false);

        // Both lists are cleared before rebuilding, so entries from an earlier visit are not
        // duplicated.
        this.destroyAllChilds(this.largeCategoryParent);
        this.destroyAllChilds(this.smallCategoryParent);

        // Must run before createHelpCategoryNode, which reads CategoryCountList; it also resets
        // both selections to 0.
        createHelpCategoryList();

        createHelpCategoryNode(0);

        this.startFadeIn();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        this.destroyAllChilds(this.largeCategoryParent);
        this.destroyAllChilds(this.smallCategoryParent);

        base.onLeave(handler);
    }

    /// <summary>
    /// CategoryCountList[i] holds the number of small categories under large category i+1, and its
    /// Count is the number of large categories. The selection indexes are 1-based, with 0 meaning
    /// nothing chosen at that level.
    /// </summary>
    private List<int> CategoryCountList { get; set; }
    private int SelectedLargeCategoryIndex { get; set; }
    private int SelectedSmallCategoryIndex { get; set; }

    private void createHelpCategoryList()
    {
        this.SelectedLargeCategoryIndex = 0;
        this.SelectedSmallCategoryIndex = 0;

        this.CategoryCountList = new List<int>();

        int categoryNum = this.getHelpCount(Large_Category_Prefix);
        for (int i = 1; i <= categoryNum; i++)
        {
            this.CategoryCountList.Add(this.getHelpCount(string.Format(Small_Category_Prefix, i)));
        }
    }

    /// <summary>
    /// Counts consecutive keys prefix+1, prefix+2, ... until a lookup returns the key unchanged,
    /// which is taken as missing. If prefix+1 and prefix+2 resolve but prefix+3 comes back as
    /// itself, the result is 2; if prefix+1 is missing, it is 0.
    /// </summary>
    private int getHelpCount(string prefix)
    {
        int index = 1;

        while (true)
        {
            string key = prefix + index;

            string value = Localization.Get(key);

            Logger.info("[Help] " + key + " => " + value);

            if (key == value)
            {
                return index - 1;
            }

            index++;
        }
    }

    /// <summary>
    /// Index 0 rebuilds the large list; any other value rebuilds the small list for that 1-based
    /// large category, reading its size from CategoryCountList[index - 1].
    /// </summary>
    private void createHelpCategoryNode(int index)
    {
        // 大カテゴリ
        if (index == 0)
        {
            this.destroyAllChilds(this.largeCategoryParent);

            for (int i = 1; i <= this.CategoryCountList.Count; i++)
            {
                UI_HelpCategory.create(this.largeCategoryParent, this.gameObject, Large_Category_Prefix, i);
            }
            NGUIUtils.resetScroll(this.largeCategoryParent, this.largeCategoryParent);
        }
            // 小カテゴリ
        else
        {
            this.destroyAllChilds(this.smallCategoryParent);

            for (int i = 1; i <= this.CategoryCountList[index - 1]; i++)
            {
                UI_HelpCategory.create(this.smallCategoryParent, this.gameObject, string.Format(Small_Category_Prefix, index), i);
            }
            NGUIUtils.resetScroll(this.smallCategoryParent, this.smallCategoryParent);
        }
    }

    /// <summary>
    /// The deepest selected level wins: small title, else large title, else the screen's own title.
    /// </summary>
    private void setCommonTitle()
    {
        if (this.SelectedSmallCategoryIndex > 0)
        {
            UniqueComponent<CommonInformation>.Instance.changeCommonTitle(Localization.Get(string.Format(Small_Category_Key, this.SelectedLargeCategoryIndex, this.SelectedSmallCategoryIndex)));
        }
        else if (this.SelectedLargeCategoryIndex > 0)
        {
            UniqueComponent<CommonInformation>.Instance.changeCommonTitle(Localization.Get(string.Format(Large_Category_Key, this.SelectedLargeCategoryIndex)));
        }
        else
        {
            UniqueComponent<CommonInformation>.Instance.changeCommonTitle(Localization.Get("Menu_Others_Help_Title"));
        }
    }

    /// <summary>
    /// Goes back one level and resets only the index of the level being left, so the other
    /// selection stays valid.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => Back");

        if (this.SelectedLargeCategoryIndex == 0)
        {
            UniqueComponent<MenuController>.Instance.back();
        }
        else if (this.SelectedSmallCategoryIndex == 0)
        {
            this.smallCategory.SetActive(false);
            this.largeCategory.SetActive(true);
            this.SelectedLargeCategoryIndex = 0;
            setCommonTitle();
        }
        else
        {
            this.message.SetActive(false);
            this.smallCategory.SetActive(true);
            this.SelectedSmallCategoryIndex = 0;
            setCommonTitle();
        }
    }

    /// <summary>
    /// Takes a 1-based number. With no large category chosen it is a large category and its small
    /// list is built; otherwise it is a small category and Help_Message_{large}_{small} is shown.
    /// </summary>
    public void onClick_HelpCategory(int index)
    {
        if (this.SelectedLargeCategoryIndex == 0)
        {
            this.SelectedLargeCategoryIndex = index;
            createHelpCategoryNode(index);
            this.largeCategory.SetActive(false);
            this.smallCategory.SetActive(true);
        }
        else
        {
            this.SelectedSmallCategoryIndex = index;
            this.smallCategory.SetActive(false);
            this.message.SetActive(true);

            BoxCollider collider = this.messageValue.gameObject.GetComponent<BoxCollider>();
            this.messageValue.text = Localization.Get(string.Format(Message_Key, this.SelectedLargeCategoryIndex, this.SelectedSmallCategoryIndex));
            // The collider is fitted to the label after the new text is set, centered at (width/2,
            // -height/2); a 500x800 label gets center (250, -400, 0) and size (500, 800, 1).
            collider.center = new Vector3(this.messageValue.localSize.x / 2, this.messageValue.localSize.y / -2, 0);
            collider.size = new Vector3(this.messageValue.localSize.x, this.messageValue.localSize.y, 1);

            // The collider is on only when the text is taller than the panel, e.g. an 800-high
            // label in a 600-high panel.
            collider.enabled = (this.messageParent.GetComponent<UIPanel>().height < this.messageValue.localSize.y);

            NGUIUtils.resetScroll(this.messageParent);
        }

        this.setCommonTitle();
    }
}
