/*
 * On entry, shows the supporter's icon, name and level, then requests that supporter's skill list.
 * When the reply arrives it builds one row per skill, passing each row the supporter's level, and
 * fades the screen in. A failed request goes through common error handling, and back returns to
 * the previous menu.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;

/// <summary>
/// Lists the skills of the supporter stored in gv.Instance.CheckSupporterData, which must
/// be set before this screen is entered.
/// </summary>
public class UI_SkillList : MenuContents, GetSupporterSkillListListener.IEventListener
{
    [SerializeField]
    private GameObject supportLevel;

    [SerializeField]
    private GameObject supportName;

    [SerializeField]
    private GameObject parent;

    [SerializeField]
    private GameObject supportIcon;

    private Supporter SelectedSupporter;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        CommonInformation.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler(this.onClick_Back));
        // Read once on entry. The icon, the labels, the request and every row all use this same
        // supporter reference.
        this.SelectedSupporter = gv.Instance.CheckSupporterData;
        AssetBundleHelper.Instance.loadIcon(this.supportIcon, this.SelectedSupporter);
        this.supportName.GetComponent<UILabel>().text = Localization.Get(this.SelectedSupporter.Name);
        this.supportLevel.GetComponent<UILabel>().text = string.Format(Localization.Get("Label_Menu_Address_SkillList_Level"), this.SelectedSupporter.Level);
        RequestHelper.getSupporterSkillList(this, this.SelectedSupporter.SupporterId);
    }

    public void onGetSupporterSkillList(List<SupporterSkill> result)
    {
        Logger.info("===call onGetSupporterSkillListSuccess===");
        this.createSkillList(result);
        this.startFadeIn();
    }

    public void onGetSupporterSkillListFailed()
    {
        Logger.info("===call onGetSupporterSkillListFailed===");
        // Failure is reported under error code 218. Only the Title choice acts, and it changes to
        // the title scene.
        MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
        });
    }

    private void createSkillList(List<SupporterSkill> list)
    {
        // A reply that arrives after the screen was deactivated is ignored.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        // Old rows are removed first, so entering again does not stack a second list.
        this.destroyAllChilds(this.parent);
        foreach (SupporterSkill current in list)
        {
            UI_SupporterSkillListItem.create(this.parent, current, this.SelectedSupporter.Level);
        }
        // The same object is passed as both the scroll view and the content to reset.
        UnityLibs.NGUIUtils.resetScroll(this.parent, this.parent);
    }

    public void onClick_Back()
    {
        MenuController.Instance.back();
    }
}
