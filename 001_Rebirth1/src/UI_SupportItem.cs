/*
 * Displays one supporter: name, friendship level, icon, skill levels, and two recovery bars for
 * sortie and talk. create stores the supporter before calling setData, because the timers read
 * SupporterData rather than the parameter. setData hides every skill slot and requests the skill
 * list; the reply reveals one slot per returned skill. Update recomputes the bars each frame only
 * while at least one of them is below full.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_SupportItem : MonoBehaviour, GetSupporterSkillListListener.IEventListener
{
  [SerializeField]
  private UILabel supportName;
  [SerializeField]
  private UILabel supportLevel;
  [SerializeField]
  private UISprite supportIcon;
  [SerializeField]
  private UILabel[] SupportSlillLvText;
  [SerializeField]
  private UISprite[] SupportSlillLvSprite;
  [SerializeField]
  private UISlider TalkSlider;
  [SerializeField]
  private UILabel TalkSliderTime;
  [SerializeField]
  private UISlider SortieSlider;
  [SerializeField]
  private UILabel SortieSliderTime;
  private GameObject Target { get; set; }

  public Supporter SupporterData { get; private set; }

  private bool IsUpdateTimeValue { get; set; }

  public static void create(GameObject target, GameObject parent, Supporter supporter)
  {
    UI_SupportItem component = PrefabFactory.create("Prefabs/UI/UI_SupportItem", null, parent, true).GetComponent<UI_SupportItem>();
    component.Target = target;
    component.SupporterData = supporter;
    component.setData(supporter);
  }

  private void Update()
  {
    if (!this.IsUpdateTimeValue)
      return;
    this.updateTimeValue();
  }

  public void setData(Supporter supporter)
  {
    this.supportName.text = Localization.Get(supporter.Name);
    this.supportLevel.text = string.Format(Localization.Get("Label_Address_SupportFriendShipLevel"), supporter.Level.ToString());
    if (supporter.AssetName != null)
      AssetBundleHelper.Instance.loadIcon(this.supportIcon.gameObject, supporter, null, null);
    // This uses SupporterData, so calling setData with a different supporter still times the
    // stored one.
    this.updateTimeValue();
    foreach (UILabel supportSlillLvText in this.SupportSlillLvText)
      supportSlillLvText.gameObject.SetActive(false);
    foreach (UnityEngine.Object supportSlillLvSprite in this.SupportSlillLvSprite)
      (supportSlillLvSprite as UISprite).gameObject.SetActive(false);
    // The skill slots stay hidden until this request answers.
    RequestHelper.getSupporterLearnSkillList(this, supporter.SupporterId);
  }

  public void onGetSupporterSkillList(List<SupporterSkill> list)
  {
    Logger.info("onGetSupporterSkillList() list.Count=" + list.Count);
    // Unity's overloaded equality treats a destroyed object as null, so a reply arriving after
    // this item is destroyed does nothing.
    if (this == null)
      return;
    // The loop stops at the shorter of the list and the label array, and the sprite array is
    // indexed alongside it. It must be at least as long as the label array.
    for (int index = 0; index < list.Count && index < this.SupportSlillLvText.Length; ++index)
    {
      this.SupportSlillLvText[index].gameObject.SetActive(true);
      this.SupportSlillLvText[index].text = string.Format(Localization.Get("Label_Address_SupportSkillLevel"), list[index].Level.ToString());
      this.SupportSlillLvSprite[index].gameObject.SetActive(true);
      if (list[index].AssetName != null)
        AssetBundleHelper.Instance.loadIcon(this.SupportSlillLvSprite[index].gameObject, list[index], null, null);
    }
  }

  public void onGetSupporterSkillListFailed()
  {
    Logger.info("onGetSupporterSkillListFailed");
    MenuHelper.processCommonError(218, type =>
    {
      if (type != CommonErrorHelper.Type.Title)
        return;
      MenuHelper.changeSceneTitle();
    });
  }

  private void updateTimeValue()
  {
    // The remaining wait is clamped at zero once the sortie time has passed.
    TimeSpan untilSortie = this.SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow ? this.SupporterData.SortieTime - UniqueComponent<gv>.Instance.Now.DateTimeNow : TimeSpan.Zero;
    if (this.SupporterData.SortieRecoverySpan.Ticks != 0L)
    {
      // The bar shows the elapsed fraction of the recovery span. For example, a 60-minute span
      // with 15 minutes left gives (60 - 15) / 60 = 0.75.
      this.SortieSlider.value = (float) ((this.SupporterData.SortieRecoverySpan - untilSortie).TotalMilliseconds / this.SupporterData.SortieRecoverySpan.TotalMilliseconds);
    }
    else
    {
      // A zero span would divide by zero, so the bar is simply shown full.
      this.SortieSlider.value = 1f;
    }
    if (this.SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow)
      this.SortieSliderTime.text = string.Format(Localization.Get("Label_Address_SortieTime"), untilSortie.Hours, untilSortie.Minutes, untilSortie.Seconds);
    else
      this.SortieSliderTime.text = Localization.Get("Label_Address_CanSortieTime");
    TimeSpan untilTalk = this.SupporterData.TalkTime > UniqueComponent<gv>.Instance.Now.DateTimeNow ? this.SupporterData.TalkTime - UniqueComponent<gv>.Instance.Now.DateTimeNow : TimeSpan.Zero;
    if (this.SupporterData.TalkRecoverySpan.Ticks != 0L)
    {
      this.TalkSlider.value = (float) ((this.SupporterData.TalkRecoverySpan - untilTalk).TotalMilliseconds / this.SupporterData.TalkRecoverySpan.TotalMilliseconds);
    }
    else
    {
      this.TalkSlider.value = 1f;
    }
    if (this.SupporterData.TalkTime > UniqueComponent<gv>.Instance.Now.DateTimeNow)
      this.TalkSliderTime.text = string.Format(Localization.Get("Label_Address_TalkTime"), untilTalk.Hours, untilTalk.Minutes, untilTalk.Seconds);
    else
      this.TalkSliderTime.text = Localization.Get("Label_Address_CanTalkTime");
    // Per-frame updates stop once both bars read exactly 1. Within this class, only setData
    // restarts them.
    this.IsUpdateTimeValue = (double) this.SortieSlider.value != 1.0 || (double) this.TalkSlider.value != 1.0;
  }

  public void onClick_SupportItem()
  {
    // Hands the whole supporter to Target so it can react to the selection.
    this.Target.SendMessage("onClick_SupportItem", this.SupporterData);
  }
}
