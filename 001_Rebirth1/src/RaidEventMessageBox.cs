/*
 * Requests the raid event list on open and, if any raid event is listed, activates and shows a
 * banner for the first entry. If there is no raid event, or once the box closes,
 * ShowRaidMessageBox is set true. While rescue push notifications are off, closing first asks
 * whether to turn them on and then reports the outcome; the completion callback runs only after
 * that report's OK, or directly when notifications are already on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class RaidEventMessageBox : UniqueComponent<RaidEventMessageBox>, GetEventInfoListListener.IEventListener {
	
	public delegate void CompleteCallback();
	
	[SerializeField]
	private GameObject banner;
	
	// --------------------------------------
	
	// ハンドラ
	private CompleteCallback Callback { get; set; }
	
	private void Start() {
		this.deactivate();
	}
	
	public void open(CompleteCallback callback = null) {
		// The box isn't activated here; onGetEventInfoList activates it only when the list has an
		// entry.
		this.Callback = callback;
		//EXPレイドタイプの処理実行
		RequestHelper.getEventInfoListByMissionCategory(this, GameEnum.MissionCategory.Raid);
	}

	//レイドEXPタイプ開催時の処理を行う
	public void onGetEventInfoList(List<EventInfo> list) {
		//レイドEXPタイプが開催中の場合は、レイドタイプのバナーを表示する
		if(list.Count > 0) {
			this.activate();
			// Only the first listed event gets a banner.
			UI_EventItem.create(this.gameObject, this.banner, list[0], true);
		} else {
			//レイドEXPタイプが未開催であればメッセージボックスを表示しない
			GameSetting.ShowRaidMessageBox = true;
			if(this.Callback != null){
				this.Callback();
			}
		}
	}
	
	public void onGetEventInfoListFailed() {
		Logger.error("===onGetEventInfoListFailed===");
		
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type) {
			if(type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
		// Because the failure path also goes through close, the push-notification prompt or the
		// callback still follows the error dialog.
		this.close();
	}
	
	public void onClick_Close() {
		Logger.info("====onClick_Close====");
		this.close();
	}
	
	public void close() {
		//不要なバナーの削除
		this.destroyAllChilds(this.banner);
		
		this.deactivate();
		GameSetting.ShowRaidMessageBox = true;
		// With rescue push already on, the prompt is skipped and the callback runs at once.
		if(!GameSetting.PushRescue){
			openConfirmMessageBox();
		} else if (this.Callback != null) {
			this.Callback();
		}
	}

	// OKダイアログ表示
	private void openConfirmMessageBox(){
		// Selecting Yes turns rescue push on and sends both push settings through setConfig; any
		// other choice, including a No close, leaves it off. Either way a result box follows.
		UniqueComponent<MessageBox>.Instance.open(string.Empty,
		                                          Localization.Get("Message_RaidEventMessageBox_ConfirmPushNotification"),
		                                          MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected){
			string msg = string.Empty;
			if(selected == MessageBox.Selected.Yes){
				GameSetting.PushRescue = true;
				UniqueComponent<PushNotification>.Instance.setConfig(GameSetting.PushNotification, GameSetting.PushRescue);
				msg = "Message_RaidEventMessageBox_ResultPushNotification_On";
			} else {
				msg = "Message_RaidEventMessageBox_ResultPushNotification_Off";
			}
			openResultMessageBox(msg);
		}, MessageBox.Selected.No, MessageBox.Default_Ok_Text, "Label_Common_Yes", "Label_Common_No");
	}
	
	private void openResultMessageBox(string messageId){
		UniqueComponent<MessageBox>.Instance.open(string.Empty,
		                                          Localization.Get(messageId),
		                                          MessageBox.Kind.Ok,
			delegate(MessageBox.Selected selected){
			// The result box is an OK box, so both its button and MessageBox.close() report Ok and
			// reach the callback.
			if(selected == MessageBox.Selected.Ok){
				if(this.Callback != null){
					this.Callback();
				}
			}
		}, MessageBox.Selected.Ok, "Label_RaidEventMessageBox_ResultPushNotification_Button", "Label_MessageBox_Yes", "Label_MessageBox_No");
	}
}
