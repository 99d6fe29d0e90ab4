/*
 * Builds a cell in the event menu's lower list from either an EventInfo or a daily mission
 * chapter. Both create overloads share instantiate, which sets the click target, the bonus time
 * object and the click-blocking filter. The matching setter then fills the banner image and the
 * deadline labels, and only the event path updates the bonus time display. On click the cell sends
 * onClick_EventItem when it holds event data and onClick_ChapterItem otherwise, so an item built
 * from a chapter always takes the chapter path.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

//イベントメニューの下半分表示部分のセルを管理するクラス
public class UI_EventItem : MyMonoBehaviour {

	[SerializeField] private GameObject eventMissionSprite;
	[SerializeField] private UILabel limitDate1;
	[SerializeField] private UILabel limitDate2;
	[SerializeField] private GameObject filter;
	[SerializeField] private GameObject bonusTime;
	
	public EventInfo EventInfoData { get; private set; }
	public DailyMissionChapter DailyMissionChapterData { get; private set; }
	
	private GameObject Target { get; set; }

	/// <summary>
	/// Set by create to the item's bonus time object; setEventInfoData depends on it.
	/// </summary>
	private GameObject bonusTimeTarget { get; set; }

	/// <summary>
	/// Instantiates the event banner under parent; clicks are forwarded to target unless
	/// isDisableClick covers the banner with the filter.
	/// </summary>
	public static UI_EventItem create(GameObject target, GameObject parent, EventInfo eventInfo, bool isDisableClick = false) {
		UI_EventItem item = instantiate(target, parent, isDisableClick);
		item.setEventInfoData(eventInfo);
		return item;
	}

	public static UI_EventItem create(GameObject target, GameObject parent, DailyMissionChapter chapter, bool isDisableClick = false) {
		UI_EventItem item = instantiate(target, parent, isDisableClick);
		item.setChapterData(chapter);
		return item;
	}

	private static UI_EventItem instantiate(GameObject target, GameObject parent, bool isDisableClick) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_EventItem", "UI_EventItem", parent);
		UI_EventItem item = obj.GetComponent<UI_EventItem>();
		item.Target = target;
		item.bonusTimeTarget = item.bonusTime;
		item.filter.SetActive(isDisableClick);
		return item;
	}

	
	//渡されたイベントデータを元にセルの表示を更新するメソッド
	public void setEventInfoData(EventInfo eventInfo) {
		EventInfoData = eventInfo;
		
		//ランキングの場合、バナー画像が違うので切り替え
		if ( EventInfoData.EventMenuType == EventMenuType.EventMission_RankingResult ) {
			AssetBundleHelper.Instance.loadIconS( eventMissionSprite, eventInfo.RankingResultAssetName );
		} 
		//通常
		else {
			AssetBundleHelper.Instance.loadIconS( eventMissionSprite, eventInfo.AssetName );
		}
		
		//フェスタボーナス => secondHalfEndDateを使う
		if(EventInfoData.EventMenuType == EventMenuType.EventMission_Ranking) {
			// Dates are shown as month and day, full weekday name and hour:minute under the
			// current culture.
			limitDate1.text = eventInfo.SecondHalfEndDate.ToString("MM月dd日(dddd) HH:mm");
			// An unset date equals default(DateTime), which hides the countdown label; its text is
			// still computed.
			limitDate2.gameObject.SetActive( eventInfo.SecondHalfEndDate != default(System.DateTime) );
			limitDate2.text = MenuHelper.getTimeLimitString( eventInfo.SecondHalfEndDate, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty );
		} 
		//通常
		else {
			limitDate1.text = eventInfo.EndDate.ToString("MM月dd日(dddd) HH:mm");
			limitDate2.gameObject.SetActive( eventInfo.EndDate != default(System.DateTime) );
			limitDate2.text = MenuHelper.getTimeLimitString( eventInfo.EndDate, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty );
		}
		
		//ボーナスタイムの初期化
		bonusTimeTarget.GetComponent<UI_BonusTime>().EventInfoData = eventInfo;
	}
	
	//章データを元に利用画像を変更する機能
	public void setChapterData( DailyMissionChapter chapter ) {
		DailyMissionChapterData = chapter;
		AssetBundleHelper.Instance.loadIconS( eventMissionSprite, chapter.AssetName );
		
		System.DateTime endDate;
		
		// Daily chapters end today at the chapter's EndTime time of day, so an EndTime of 18:00:00
		// gives today at 18:00. Other categories use the stored EndDate.
		if (chapter.MissionCategory == MissionCategory.Dayly) {
			endDate = new System.DateTime( UniqueComponent<gv>.Instance.Now.DateTimeNow.Year, UniqueComponent<gv>.Instance.Now.DateTimeNow.Month, UniqueComponent<gv>.Instance.Now.DateTimeNow.Day,
										chapter.EndTime.Hours, chapter.EndTime.Minutes, chapter.EndTime.Seconds);
		} else {
			endDate = chapter.EndDate;
		}
		
		limitDate1.text = endDate.ToString("MM月dd日(dddd) HH:mm");
		// Unlike the event path, the countdown is always shown here.
		limitDate2.gameObject.SetActive( true );
		limitDate2.text = MenuHelper.getTimeLimitString( endDate, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty );
	}
	
	//イベントアイテムをクリックした時に、イベント詳細ビューを開くメソッド
	//※このイベントアイコンはイベント詳細ビューにて見る事はできない
	public void onClick_EventItem() {
		Logger.info("click event item");
		// EventInfoData stays null for chapter cells because setChapterData never assigns it.
		if ( EventInfoData != null ) {
			Target.SendMessage( "onClick_EventItem", EventInfoData );
		} else {
			Target.SendMessage( "onClick_ChapterItem", DailyMissionChapterData );
		}
	}
}
