/*
 * Mission menu screen with event, normal and daily tabs, and a drill-down from a chapter into its
 * missions. The chosen tab lives in gv, so it survives leaving the menu. On entry it waits out any
 * tutorial explanation step. If gv still holds a chapter or daily chapter from a previous visit,
 * it reopens it directly. Otherwise it shows the tabs. Each tab change sends a request, and the
 * matching listener callback clears the shared parent container and rebuilds items sorted by
 * numeric id, highest first. Item clicks come back into the onClick_ methods, which either request
 * the next list or store selections in gv and switch to another menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_Mission : MenuContents,
							IGetMissionListListener,
							Rebirth1.Network.GetEventInfoListListener.IEventListener,
							IGetDailyMissionChapterListListener,
							IGetChapterListListener
{
	//=========================================================================
	//
	//
	// Class member variables
	//
	//
	//=========================================================================

	public enum Tabs
	{
		/// <summary>
		/// Values index tabsList, so the list order in the inspector must match Left, Center,
		/// Right.
		/// </summary>
		Left, Center, Right
	}

	private const int tabsListSize = 3;

	[SerializeField]
	private List<GameObject> tabsList; // 左から ###イベント・通常・デイリー###
	[SerializeField]
	private GameObject tabs, chapterTitle;
	[SerializeField]
	private UILabel chapterTitleLabel;
	[SerializeField]
	private GameObject scrollView, parent;
	[SerializeField]
	private UnityEngine.Color selectedButtonColor;
	[SerializeField]
	private GameObject bunnerParent;
	[SerializeField]
	private GameObject eventNoneLabelObj;

	private Chapter SelectChapter;
	private DailyMissionChapter SelectDailyMissionChapter;
	private bool IsNextChapter;

	/// <summary>
	/// Reads and writes gv instead of a field, so the last tab chosen is restored the next time the
	/// menu opens.
	/// </summary>
	private GameEnum.MissionCategory selectMissionCategory
	{
		get
		{
			return UniqueComponent<gv>.Instance.SelectMissionCategory;
		}
		set
		{
			UniqueComponent<gv>.Instance.SelectMissionCategory = value;
		}
	}

	//=========================================================================
	//
	//
	// Override methods
	//
	//
	//=========================================================================
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		if (!UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
		{
			initialize();
		}
		else
		{
			// The coroutine yields once per frame until the explanation step ends, then runs the
			// same initialize.
			StartCoroutine(waitExplanationStepFinish());
		}
	}

	private IEnumerator waitExplanationStepFinish()
	{
		while (UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
		{
			yield return 0;
		}
		initialize();
	}

	private void initialize()
	{
		Logger.info(string.Format("UI_Mission::initialize() gv.Instance.SelectChapterData != null : {0}", gv.Instance.SelectChapterData != null));

		// An alpha of 0 is treated as "not set in the inspector" and replaced by opaque yellow.
		if (selectedButtonColor.a == 0)
		{
			selectedButtonColor = new UnityEngine.Color(1.0f, 1.0f, 0.0f, 1.0f);
		}

		// バナー削除
		destroyAllChilds(bunnerParent);

		// Both selections are cleared before a stored chapter may be reopened below, so a stale
		// one from a previous visit cannot linger.
		SelectChapter = null;
		SelectDailyMissionChapter = null;
		eventNoneLabelObj.SetActive(false);

		// A stored normal chapter takes priority over a stored daily chapter. Each
		// onClick_ChapterItem overload clears its gv field, so the reopen happens once.
		if (gv.Instance.SelectChapterData != null)
		{
			onClick_ChapterItem(gv.Instance.SelectChapterData);
		}
		else if (gv.Instance.SelectDailyMissionChapterData != null)
		{
			onClick_ChapterItem(gv.Instance.SelectDailyMissionChapterData);
		}
		else
		{
			UniqueComponent<CommonInformation>.Instance.setCommonBackNonActive();
			tabs.gameObject.SetActive(true);
			chapterTitle.gameObject.SetActive(false);

			// While the tutorial flag IsShowMissionSelect is set, the Normal tab is forced
			// regardless of the stored tab.
			if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowMissionSelect)
			{
				selectMissionCategory = GameEnum.MissionCategory.Normal;
			}

			changeTabs();
		}

		// The chapter-clear dialog's "yes" is routed to onClick_NextChapter on this object.
		UniqueComponent<ChapterClear>.Instance.setClickYesMessage(this.gameObject, "onClick_NextChapter");

		gv.Instance.EventInfoData = null;
		gv.Instance.EventCurrentIndex = 0;

		startFadeIn();
	}

	//=========================================================================
	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		// List items under parent are destroyed on leave. Banners under bunnerParent are cleared
		// on the next initialize instead.
		destroyAllChilds(parent);
		base.onLeave(handler);
	}

	private void changeTabs()
	{
		switch (selectMissionCategory)
		{
			case GameEnum.MissionCategory.Normal: // 通常ミッションタブ押下
				changeButtonColor((int)Tabs.Center);
				break;
			case GameEnum.MissionCategory.Dayly: // デイリーミッションタブ押下
				changeButtonColor((int)Tabs.Right);
				break;
			case GameEnum.MissionCategory.Event: // イベントタブ押下
				changeButtonColor((int)Tabs.Left);
				break;
			default:
				break;
		}

		eventNoneLabelObj.SetActive(false);
		changeTabsNodeList();
	}

	/// <summary>
	/// The chosen tab gets selectedButtonColor. The others get their default colour and are
	/// disabled while a tutorial is playing. The chosen tab's isEnabled is not changed here.
	/// </summary>
	private void changeButtonColor(int selectTabsListIndex)
	{
		for (int i = 0; i < tabsList.Count; ++i)
		{
			var btn = tabsList[i].GetComponent<UIButton>();
			UI_ButtonLabelColor.setActive(btn, true, true);

			if (i == selectTabsListIndex)
			{
				btn.defaultColor = selectedButtonColor;
			}
			else
			{
				btn.ResetDefaultColor();
				btn.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
			}
		}
	}

	//=========================================================================
	public void onClick_TabsEventItem()
	{
		selectMissionCategory = GameEnum.MissionCategory.Event;
		changeTabs();
	}

	//=========================================================================
	public void onClick_TabsNormalItem()
	{
		selectMissionCategory = GameEnum.MissionCategory.Normal;
		changeTabs();
	}

	//=========================================================================
	public void onClick_TabsDailyItem()
	{
		selectMissionCategory = GameEnum.MissionCategory.Dayly;
		changeTabs();
	}

	//=========================================================================
	//
	//
	// Method for fetching list
	//
	//
	//=========================================================================
	public void changeTabsNodeList()
	{
		switch (selectMissionCategory)
		{
			case GameEnum.MissionCategory.Normal: // 通常ミッションタブ
				Logger.info("GetChapter => Category " + GameEnum.MissionCategory.Normal);
				// Reset so onGetChapterList builds the list instead of jumping to the next
				// uncleared chapter.
				IsNextChapter = false;
				RequestHelper.getChapterList(this, ((int)GameEnum.MissionCategory.Normal).ToString());
				break;
			case GameEnum.MissionCategory.Dayly: // デイリーミッションタブ
				Logger.info("GetMission => Category " + GameEnum.MissionCategory.Dayly);
				RequestHelper.getDailyMissionChapterList(this);
				break;
			case GameEnum.MissionCategory.Event: // イベントタブ
				Logger.info("GetChapter => Category " + GameEnum.MissionCategory.Event);
				// The event tab lists both Event and Raid categories together.
				RequestHelper.getEventInfoListByMissionCategory(this,
					new GameEnum.MissionCategory[] { GameEnum.MissionCategory.Event, GameEnum.MissionCategory.Raid });
				break;
			default:
				break;
		}
	}

	//-------------------------------------------------------------------------
	public void onGetMissionList(List<Mission> list)
	{
		createMissionList(list);
	}

	//=========================================================================
	private void createMissionList(List<Mission> list)
	{
		// A response that arrives while this menu is inactive is dropped, so a hidden menu does
		// not rebuild its list.
		if (!gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(parent);

		// Ids are parsed as integers, so "10" sorts before "3". A non-numeric id would throw from
		// int.Parse.
		list.Sort((Mission lhs, Mission rhs) => {
			return int.Parse(rhs.Id) - int.Parse(lhs.Id);
		});

		foreach (var item in list)
		{
			UI_MissionItem.create(
			    gameObject, parent, item);
		}

		NGUIUtils.resetScroll(scrollView, parent);
		// Scrolling is turned off during a forced tutorial, and the same rule applies in every
		// list builder.
		scrollView.GetComponent<UIScrollView>().enabled =
			!UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
	}

	//-------------------------------------------------------------------------
	public void onGetChapterList(List<Chapter> list)
	{
		// Set only by onClick_NextChapter. After the descending sort, the first uncleared chapter
		// is the one with the highest id. With 1 and 2 cleared and 3 and 4 not, chapter 4 is
		// opened. If every chapter is cleared, nothing happens.
		if (IsNextChapter)
		{
			list.Sort((Chapter lhs, Chapter rhs) =>
			{
				return int.Parse(rhs.ChapterId) - int.Parse(lhs.ChapterId);
			});
			foreach (var item in list)
			{
				if (item.IsClear == false)
				{
					onClick_ChapterItem(item);
					break;
				}
			}
		}
		else
		{
			createChapterList(list);
		}
	}

	//=========================================================================
	private void createChapterList(List<Chapter> list)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(parent);

		list.Sort((Chapter lhs, Chapter rhs) => {
			return int.Parse(rhs.ChapterId) - int.Parse(lhs.ChapterId);
		});

		for (int i = 0; i < list.Count; i++)
		{
			var item = list[i];

			var chapterItemComponent = UI_ChapterItem.create(
				this.gameObject, parent, item);

			// During a tutorial only the first item, the highest id, stays unfiltered. Items from
			// index 1 on get a filter.
			if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial())
			{
				if (i >= 1)
				{
					chapterItemComponent.enableFilter(true);
				}
			}
		}

		NGUIUtils.resetScroll(scrollView, parent);
		scrollView.GetComponent<UIScrollView>().enabled =
			!UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
	}

	//-------------------------------------------------------------------------
	public void onGetEventInfoList(List<EventInfo> list)
	{
		createEventInfoList(list);
		// The "no events" label follows the list count even when createEventInfoList dropped the
		// response because the menu was inactive.
		eventNoneLabelObj.SetActive(list.Count == 0);
	}

	public void onGetEventInfoListFailed()
	{
		Logger.error("===onGetEventInfoListFailed===");
		// When the common error dialog returns the Title type, the game goes back to the title
		// scene. Other types only close the dialog.
		MenuHelper.processCommonError(218, (CommonErrorHelper.Type type) =>
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	//=========================================================================
	private void createEventInfoList(List<EventInfo> list)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(parent);

		list.Sort((EventInfo lhs, EventInfo rhs) =>
		{
			return int.Parse(rhs.Id) - int.Parse(lhs.Id);
		});

		foreach (var item in list)
		{
			UI_EventItem.create(
			    this.gameObject, parent, item);
		}

		NGUIUtils.resetScroll(scrollView, parent);
		scrollView.GetComponent<UIScrollView>().enabled =
			!UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
	}

	//-------------------------------------------------------------------------
	public void onGetDailyMissionChapterList(List<DailyMissionChapter> list)
	{
		Logger.info("=== onGetDailyMissionChapterList === list.Count=" + list.Count);
		createDailyMissionChapterList(list);
	}

	//=========================================================================
	private void createDailyMissionChapterList(List<DailyMissionChapter> list)
	{
		if (!gameObject.activeSelf) {
			return;
		}

		destroyAllChilds(parent);

		list.Sort((DailyMissionChapter lhs, DailyMissionChapter rhs) =>
		{
			return int.Parse(rhs.ChapterId) - int.Parse(lhs.ChapterId);
		});

		foreach (var item in list)
		{
			// Only chapters currently in session get an item. The items are built with
			// UI_EventItem, like event banners.
			if (item.isInSession())
			{
				UI_EventItem.create(
			    	this.gameObject, parent, item);
			}
		}

		NGUIUtils.resetScroll(scrollView, parent);
		scrollView.GetComponent<UIScrollView>().enabled =
			!UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
	}

	//=========================================================================
	//
	//
	// Delegate methods
	//
	//
	//=========================================================================

	//-------------------------------------------------------------------------
	public void onClick_MissionItem(Mission mission)
	{
		Logger.info ("UI_Mission::onClick_MissionItem()");

		//---------
		// selected->MissionSelect にデータを渡すため、ここで保持しておく

		gv.Instance.MissionData = mission;
		// Storing the open chapter here is what lets initialize reopen it when the player returns
		// from mission select.
		gv.Instance.SelectChapterData = SelectChapter;
		gv.Instance.SelectDailyMissionChapterData = SelectDailyMissionChapter;
		gv.Instance.SupporterData = null;

		gv.Instance.SelectedEventMissionData = null;
		gv.Instance.EventInfoData = null;	//上の代わり

		// -----
		// チュートリアル
		// -----
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

		UniqueComponent<MenuController>.Instance.select("Menu_MissionSelect", true);
		// Marks the upcoming mission start as non-raid. It is set after the menu switch is
		// requested.
		cMissionStartBridge.isRaid = false;
	}

	//-------------------------------------------------------------------------
	public void onClick_ChapterItem(Chapter chapter)
	{
		Logger.info ("UI_Mission::onClick_ChapterItem() Chapter");

		// チャプターアイテムリストを削除
		destroyAllChilds (parent);

		SelectChapter = chapter;
		SelectDailyMissionChapter = null;

		chapterTitleLabel.text = Localization.Get(chapter.Name);
		tabs.gameObject.SetActive (false);
		chapterTitle.gameObject.SetActive (true);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler (onClick_BackChapter));

		Logger.info("GetMission => Category " + chapter.MissionCategory + " Chapter " + chapter.ChapterId);
		// The mission list comes back through onGetMissionList, which builds the items under
		// parent.
		RequestHelper.getMissionCategoryList(this, chapter.MissionCategory, chapter.ChapterId);

		// The tutorial advances only on a real click. A reopen from gv has SelectChapterData set
		// and skips this step.
		if (gv.Instance.SelectChapterData == null)
		{
			UniqueComponent<UI_Tutorial>.Instance.showNextStep();
		}
		gv.Instance.SelectChapterData = null; // 未遷移のデータをクリアする
	}

	//-------------------------------------------------------------------------
	public void onClick_ChapterItem(DailyMissionChapter chapter)
	{
		Logger.info("UI_Mission::onClick_ChapterItem() DailyMissionChapter");

		// A daily chapter that has left its session falls back to the tab view instead of opening.
		if( !( chapter.isInSession()) ) {
			onClick_BackChapter();
			return;
		}

		// チャプターアイテムリストを削除
		destroyAllChilds(parent);

		SelectDailyMissionChapter = chapter;
		SelectChapter = null;

		// The daily chapter is shown as a banner under bunnerParent, and the chapter title bar
		// stays hidden.
		UI_EventItem.create(
			this.gameObject, bunnerParent, SelectDailyMissionChapter, true);

		tabs.gameObject.SetActive(false);
		chapterTitle.gameObject.SetActive(false);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler (onClick_BackChapter));

		// The request is by the chapter's mission id list, and the answer arrives in
		// onGetMissionList.
		RequestHelper.getMissionList(this, chapter.MissionIds);

		gv.Instance.SelectDailyMissionChapterData = null; // 未遷移のデータをクリアする
	}

	//-------------------------------------------------------------------------
	public void onClick_BackChapter()
	{
		tabs.gameObject.SetActive (true);
		chapterTitle.gameObject.SetActive (false);

		//---------
		// バナーを削除する
		destroyAllChilds (bunnerParent);

		// The shared back button is deactivated because the tab view is the top level of this
		// menu.
		UniqueComponent<CommonInformation>.Instance.setCommonBackNonActive();

		//---------
		//通常⇔デイリー遷移後イベント→戻る→イベント一覧でデータが残っているためリスト更新を行う
		changeTabs();
	}

	//-------------------------------------------------------------------------
	public void onClick_EventItem(EventInfo eventInfo)
	{
		Logger.info("UI_Mission::onClick_EventItem()");

		// Chapter and mission selections are cleared, so returning to this menu does not reopen a
		// chapter.
		gv.Instance.MissionData = null;
		gv.Instance.SelectChapterData = null;
		gv.Instance.SelectDailyMissionChapterData = null;
		gv.Instance.SupporterData = null;

		gv.Instance.EventInfoData = eventInfo;
		gv.Instance.BgmId = eventInfo.BgmId;

		// Raids open their own history menu. Other events pick a detail menu by EventMenuType.
		if(eventInfo.MissionCategory == GameEnum.MissionCategory.Raid)
		{
			UniqueComponent<MenuController>.Instance.select("Menu_Mission_RaidHistory", true);
		}
		else
		{
			UniqueComponent<MenuController>.Instance.select(MenuHelper.getEventDetailMenuName(eventInfo.EventMenuType), true);
		}
	}

	//-------------------------------------------------------------------------
	public void onClick_NextChapter()
	{
		// The flag changes what onGetChapterList does with the reply: it opens the next uncleared
		// chapter instead of listing chapters.
		IsNextChapter = true;
		RequestHelper.getChapterList(this, ((int)GameEnum.MissionCategory.Normal).ToString());
	}
}
