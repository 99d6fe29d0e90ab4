/*
 * Runs a supporter's detail screen and its talk flow. onEnter takes the selected supporter from
 * gv, fills the labels and countdowns, and requests its skills and talk lines; each server reply
 * arrives through one of the listener methods below. A talk asks for confirmation, sends the
 * request, refetches the supporter and switches to a result panel, adding any skills opened by a
 * level-up. Confirming the result returns to the info panels and refills them from the refetched
 * data. Update keeps the countdowns moving while either one is still running.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using System.Collections.Generic;

public partial class UI_CharacterInfo : MenuContents,
	GetSupporterSkillListListener.IEventListener,
	GetSupporterTalkListListener.IEventListener,
	TalkSupporterListener.IEventListener,
	GetSupporterListener.IEventListener,
	GetSupporterOpenSkillListListener.IEventListener
{
	[SerializeField]
	private GameObject characterName;
	[SerializeField]
	private GameObject characterLevel;
	[SerializeField]
	private GameObject characterSprite;
	[SerializeField]
	private GameObject balloon;
	[SerializeField]
	private GameObject[] supportSkill;
	[SerializeField]
	private GameObject[] supportSkillSprite;
	[SerializeField]
	private GameObject nextSortieTime;
	[SerializeField]
	private GameObject nextTalkTime;
	[SerializeField]
	private GameObject ap;
	[SerializeField]
	private GameObject consumeAP;
	[SerializeField]
	private GameObject labelTalkButton;
	[SerializeField]
	private GameObject NextLevel;
	[SerializeField]
	private GameObject talkResult;
	[SerializeField]
	private GameObject skillInfo;
	[SerializeField]
	private GameObject talkInfo;
	[SerializeField]
	private GameObject resultInfo;
	[SerializeField]
	private UIButton talkButton;
	[SerializeField]
	private UIButton resultConfirmButton;

	#region 属性
	/// <summary>
	/// The supporter on display. setResultData swaps in the refetched copy only after comparing
	/// levels against this one.
	/// </summary>
	private Supporter SupporterData{ get; set; }

	private bool IsCanTalk { get; set; }
	
	/// <summary>
	/// Gates the per-frame refresh in Update; updateTimeValue clears it once both times have been
	/// reached.
	/// </summary>
	private bool IsUpdateTimeValue { get; set; }

	/// <summary>
	/// Result message that setResultData builds and that onGetSupporterOpenSkillList extends when a
	/// level-up opens skills.
	/// </summary>
	private string ResultText { get; set; }

	#endregion

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(talkButton, true);
		UI_ButtonLabelColor.setActive(resultConfirmButton, true);
	}

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		// The shared back button is pointed at this screen's handler on every entry.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		// Panels are reset because a previous visit may have ended with the result panel showing.
		skillInfo.SetActive(true);
		talkInfo.SetActive(true);
		resultInfo.SetActive(false);

		// Must be set before setData, since updateTimeValue reads SupporterData.
		SupporterData = gv.Instance.CheckSupporterData;
		
		setData(SupporterData);

		// IsCanTalk was set by updateTimeValue in setData above.
		GameEnum.SupporterTalkState state = IsCanTalk ? GameEnum.SupporterTalkState.TalkCan : GameEnum.SupporterTalkState.TalkCannot;
		
		// The reply lands in onGetSupporterTalkList, which fills the balloon and starts the
		// fade-in.
		RequestHelper.getSupporterTalkList(this, SupporterData.SupporterId, SupporterData.Level, state);
    }

	private void Update()
	{
		if(IsUpdateTimeValue){
			updateTimeValue();
		}
    }

    /// <summary>
    /// データの反映
    /// </summary>
	private void setData(Supporter supporter)
	{
		NGUIUtils.setText (characterName, Localization.Get(supporter.Name));
		NGUIUtils.setText (characterLevel, string.Format(Localization.Get("Label_Address_SupportFriendShipLevel"), supporter.Level.ToString()));
		NGUIUtils.setText(ap, gv.Instance.My.AP.ToString());
		NGUIUtils.setText(consumeAP, supporter.TalkAP.ToString());
		NGUIUtils.setText(NextLevel, string.Format(Localization.Get("Label_Address_NextLevel"), supporter.TalkCountUntilLevelUp.ToString()));
		AssetBundleHelper.Instance.loadSprite(characterSprite, supporter.AssetName2D);

		updateTimeValue();

		// Every skill slot and icon is hidden first, and onGetSupporterSkillList shows only as
		// many as the server returns.
		foreach(GameObject obj in supportSkill)
		{
			obj.SetActive(false);
		}

		foreach(GameObject obj in supportSkillSprite)
		{
			obj.SetActive(false);
		}

		RequestHelper.getSupporterLearnSkillList(this, supporter.SupporterId);
	}

	
	public void onGetSupporterSkillList(List<SupporterSkill> list)
	{
		Logger.info("onGetSupporterSkillList() list.Count=" + list.Count);

		// The loop is bounded by both the list and the slot count, so extra skills are dropped:
		// five skills and three slots show three. supportSkillSprite is read with the same index,
		// so it needs at least as many entries as supportSkill.
		for(int i=0;i< list.Count && i < supportSkill.Length;i++)
		{
			supportSkill[i].SetActive(true);
			NGUIUtils.setText(supportSkill[i], Localization.Get(list[i].Name) + " Lv." + list[i].Level.ToString());

			supportSkillSprite[i].SetActive(true);
			// Without an asset name the icon object stays active, but nothing is loaded into it.
			if(list[i].AssetName != null){
				AssetBundleHelper.Instance.loadIcon(supportSkillSprite[i], list[i]);
			}
		}
	}

	public void onGetSupporterSkillListFailed() 
	{
		Logger.info("onGetSupporterSkillListFailed");

		// Uses the fixed error code 218. Only the Title choice acts, returning to the title scene;
		// any other choice does nothing here.
		MenuHelper.processCommonError(218,
		                              delegate(CommonErrorHelper.Type type) {
		                              	if (type == CommonErrorHelper.Type.Title) {
		                              		MenuHelper.changeSceneTitle();
		                              	}
		                              }
		                              );
    }



	public void onGetSupporterTalkList(List<SupporterTalk> list)
	{
		Logger.info("onGetSupporterTalkList() list.Count=" + list.Count);
		
		if(list.Count > 0){
			// NGUITools.RandomRange includes both ends, so with three messages the index is 0, 1
			// or 2.
			int index = NGUITools.RandomRange(0, list.Count - 1);
			
			NGUIUtils.setText(balloon, list[index].Message);
		}
		else{
			// With no messages, a fixed line is shown instead.
			NGUIUtils.setText(balloon, "活動報告を聞かせて！");
		}

		startFadeIn();
	}

	public void onGetSupporterTalkListFailed() 
	{
		Logger.info("onGetSupporterSkillListFailed");

		MenuHelper.processCommonError(218,
		                              delegate(CommonErrorHelper.Type type) {
		                              	if (type == CommonErrorHelper.Type.Title) {
		                              		MenuHelper.changeSceneTitle();
		                              	}
		                              }
		                              );
    }

	/// <summary>
	/// Shows the time left until the next sortie and the next talk (h:mm:ss, zero once passed),
	/// works out whether a talk is possible, and keeps counting while either time is still ahead.
	/// </summary>
	private void updateTimeValue()
	{
		// Both countdowns are measured against the game clock in gv and clamped at zero once their
		// time has passed.
		System.TimeSpan sortieSpan = SupporterData.SortieTime - gv.Instance.Now.DateTimeNow;
		System.TimeSpan talkSpan = SupporterData.TalkTime - gv.Instance.Now.DateTimeNow;
		if (sortieSpan.Ticks < 0) sortieSpan = System.TimeSpan.Zero;
		if (talkSpan.Ticks < 0) talkSpan = System.TimeSpan.Zero;
		// TotalHours is used for the hour part so spans over a day keep counting up: 1 day 2 h 3
		// min 4 s shows as 26:03:04.
		NGUIUtils.setText(nextSortieTime, string.Format("{0}:{1:00}:{2:00}", (int)sortieSpan.TotalHours, sortieSpan.Minutes, sortieSpan.Seconds));
		NGUIUtils.setText(nextTalkTime, string.Format("{0}:{1:00}:{2:00}", (int)talkSpan.TotalHours, talkSpan.Minutes, talkSpan.Seconds));

		// Talk becomes possible exactly when the clamped talk span is zero, that is, once the talk
		// time has been reached.
		IsCanTalk = talkSpan.Ticks == 0;
		// The button also needs enough AP: with 10 AP and a talk cost of 12 it stays disabled.
		setEnableButton(talkButton, IsCanTalk && gv.Instance.My.AP >= SupporterData.TalkAP);
		// Once both spans are zero, Update stops calling this, so the button state is next
		// recomputed only when setData runs again.
		IsUpdateTimeValue = sortieSpan.Ticks > 0 || talkSpan.Ticks > 0;
	}

	private void setEnableButton(UIButton button, bool enable)
	{
		button.isEnabled = enable;
	}

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		UniqueComponent<MenuController>.Instance.back();
	}

	public void onClick_SupportSkillList()
	{
		Logger.info("onClick_SupportSkillList");
		
		MenuController menu = UniqueComponent<MenuController>.Instance;
		menu.select("Menu_Address_SkillList");
	}

	public void onClick_AchievementList()
	{
		Logger.info("onClick_AchievementList");
		
		MenuController menu = UniqueComponent<MenuController>.Instance;
		menu.select("Menu_Others_AchievementList");
	}

	public void onClick_Talk()
	{
		// The message shows the supporter name, the current AP and the AP left after the talk.
		// Only Yes sends the talk, and No is preselected.
		UniqueComponent<MessageBox>.Instance.open(
			string.Empty,
			string.Format(Localization.Get("Label_Address_UseApPoint"), SupporterData.Name,
					gv.Instance.My.AP,
					(gv.Instance.My.AP - SupporterData.TalkAP)
					),
			MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected)
			{
				if (selected == MessageBox.Selected.Yes)
				{
					talkSupporter();
				}
			},
			defaultSelect: MessageBox.Selected.No,
			okText: "Label_MessageBox_Ok",
			yesText: "Label_Address_UseApPoint_Confirm_Yes",
			noText: "Label_Menu_Cancel"
			);
	}

	private void talkSupporter()
	{
		RequestHelper.talkSupporter(this, SupporterData);
	}

	public void onTalkSupporter(TalkSupporterResponse response)
	{
		Logger.info("onTalkSupporter");

		// The supporter is refetched to read its new level and times; the reply goes to
		// onGetSupporter.
		RequestHelper.getSupporter(this, SupporterData.SupporterId);
    }

	public void onTalkSupporterFailed(int errorCode)
	{
		Logger.error("===call onTalkSupporterFailed===");
		
		// Uses the server's error code here; Retry resends the talk for the same SupporterData.
		MenuHelper.processCommonError(errorCode,
		                              delegate(CommonErrorHelper.Type type) {
		                              	if (type == CommonErrorHelper.Type.Title) {
		                              		MenuHelper.changeSceneTitle();
		                              	} 
										else if (type == CommonErrorHelper.Type.Retry) {
                                            talkSupporter();
		                              	}
		                              }
		                              );
	}

	public void onGetSupporter(Supporter data)
	{
		Logger.info("onGetSupporterList()");

		skillInfo.SetActive(false);
		talkInfo.SetActive(false);
		resultInfo.SetActive(true);
		// Confirm stays disabled until the result text is finished (at once with no level-up,
		// after the opened skills with one).
		resultConfirmButton.isEnabled = false;

		setResultData(data);
	}

	
	public void onGetSupporterFailed() 
	{
		Logger.info("onGetSupporterSkillListFailed");
		
		MenuHelper.processCommonError(218,
		                              delegate(CommonErrorHelper.Type type) {
		                              	if (type == CommonErrorHelper.Type.Title) {
		                              		MenuHelper.changeSceneTitle();
		                              	}
		                              }
		                              );
    }

	private void setResultData(Supporter supporter)
	{
		ResultText = string.Empty;

		// SupporterData still holds the level from before the talk at this point, so this
		// comparison detects a level-up. For example, 4 before and 5 now adds the level-up line
		// and asks for the skills opened at level 5.
		if(SupporterData.Level < supporter.Level){
			ResultText += string.Format(Localization.Get("Label_Address_ResultLvUp"), supporter.Level);

			RequestHelper.getSupporterOpenSkillList(this, supporter.SupporterId, supporter.Level);
		}
		else {
			resultConfirmButton.isEnabled = true;
		}
		
		NGUIUtils.setText(talkResult, ResultText);
		// Replaced only after the comparison above; later screens read the refetched supporter.
		SupporterData = supporter;
		// Talk lines are requested in the result state, so the balloon is refilled for the result
		// panel.
		RequestHelper.getSupporterTalkList(this, SupporterData.SupporterId, SupporterData.Level, GameEnum.SupporterTalkState.TalkResult);
    }


	public void onGetSupporterOpenSkillList(List<SupporterSkill> list)
	{
		Logger.info("onGetSupporterOpenSkillList() list.Count=" + list.Count);

		// Each opened skill adds one formatted line. An empty list adds nothing but still enables
		// the confirm button.
		foreach(SupporterSkill supporterSkill in list){
			ResultText += string.Format(Localization.Get("Label_Address_ResultSkillOpen"), supporterSkill.Name, supporterSkill.Level);
		}



		NGUIUtils.setText(talkResult, ResultText);
		resultConfirmButton.isEnabled = true;
	}

	public void onGetSupporterOpenSkillListFailed() 
	{
		Logger.info("onGetSupporterOpenSkillListFailed");
		
		MenuHelper.processCommonError(218,
									delegate(CommonErrorHelper.Type type) {
										if (type == CommonErrorHelper.Type.Title) {
											MenuHelper.changeSceneTitle();
										}
									}
		                              );
	}


	public void onClick_ResultConfirm()
	{
		skillInfo.SetActive(true);
		talkInfo.SetActive(true);
		resultInfo.SetActive(false);

		// Redraws from the refetched supporter, which restarts the countdowns. Unlike onEnter, the
		// talk-line state is fixed to TalkCan here.
		setData(SupporterData);
		RequestHelper.getSupporterTalkList(this, SupporterData.SupporterId, SupporterData.Level, GameEnum.SupporterTalkState.TalkCan);
	}
}
