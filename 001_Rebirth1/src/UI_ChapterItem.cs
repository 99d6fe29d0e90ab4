/*
 * Creates one chapter row from a prefab and fills its name, remaining time and clear mark from a
 * Chapter. On click it passes that chapter to the object given at creation.
 */
using Rebirth1.Model;
using UnityEngine;

public partial class UI_ChapterItem : ListItemBase
{
	[SerializeField]
    private UILabel name;

	[SerializeField]
	private UILabel limitDate;

    [SerializeField]
    private GameObject status;

    private GameObject Target { get; set; }

    public Chapter ChapterData { get; private set; }

    public static UI_ChapterItem create(GameObject target, GameObject parent, Chapter chapter)
    {
        GameObject obj = PrefabFactory.create("Prefabs/UI/UI_ChapterItem", "UI_ChapterItem", parent, true);
        UI_ChapterItem item = obj.GetComponent<UI_ChapterItem>();
        // Target is set only by create, so a row not made through create has no receiver for its
        // click.
        item.Target = target;
        item.setChapterData(chapter);

        return item;
    }

	public void onClick_ChapterItem()
    {
        Target.SendMessage("onClick_ChapterItem", ChapterData);
    }

    /// <summary>
    /// Shows the chapter name, its time left and the clear mark.
    /// </summary>
    public void setChapterData(Chapter chapter)
    {
        ChapterData = chapter;
        name.text = Localization.Get(chapter.Name);
        limitDate.text = MenuHelper.getTimeLimitString(chapter.LimitTime, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty);
        // The status object is visible only for cleared chapters.
        status.SetActive(chapter.IsClear);
    }
}
