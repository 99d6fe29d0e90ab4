/*
 * Creates an event banner that loads its image from an asset bundle, keeps a bonus time display in
 * step with the event, and forwards taps with its EventInfo to the target. create must build the
 * UI_BonusTime object before calling setData, because setData writes the event into that object's
 * component.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public class UI_EventBannerItem : MyMonoBehaviour {

	[SerializeField] private UISprite sprite;
	[SerializeField] private GameObject bonusTime;
	
	public EventInfo EventInfoData { get; private set; }

	private GameObject Target { get; set; }

	private GameObject bonusTimeTarget { get; set; }
	
	//一括版
	public static void create( GameObject target, GameObject parent, EventInfo eventInfo ) {
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_EventBannerItem", "EventBannerItem - "+ eventInfo.Id, parent );
		UI_EventBannerItem script = obj.GetComponent<UI_EventBannerItem>();
		
		script.Target = target;
		script.EventInfoData = eventInfo;
		
		//ボーナスタイムオブジェクトの生成
		script.bonusTimeTarget = UI_BonusTime.create(script.bonusTime, eventInfo);
		
		script.setData( eventInfo );
	}
	
	public void setData( EventInfo eventInfo ) {
		//ランキングの場合、バナー画像が違うので切り替え
		if ( eventInfo.EventMenuType == GameEnum.EventMenuType.EventMission_RankingResult && eventInfo.RankingResultAssetName != null ) {
			AssetBundleHelper.Instance.loadSprite( sprite.gameObject, eventInfo.RankingResultAssetName ,(GameObject obj) => {
					UIButton _button = sprite.gameObject.transform.parent.gameObject.GetComponent<UIButton>();
					if(_button != null)
					{
					 	_button.normalSprite 		    = sprite.spriteName;
					}
				}, null);
		} 
		//通常
		else if ( eventInfo.AssetName != null ) {
			AssetBundleHelper.Instance.loadSprite( sprite.gameObject, eventInfo.AssetName,(GameObject obj) => {
					UIButton _button = sprite.gameObject.transform.parent.gameObject.GetComponent<UIButton>();
					if(_button != null)
					{
						_button.normalSprite 		    = sprite.spriteName;
					}
				}, null);
		}

		//ボーナスタイムの初期化
		bonusTimeTarget.GetComponent<UI_BonusTime>().EventInfoData = eventInfo;
	}
	
	public void onClick_EventBannerItem() {
		Target.SendMessage( "onClick_EventBannerItem", EventInfoData );
	}
}
