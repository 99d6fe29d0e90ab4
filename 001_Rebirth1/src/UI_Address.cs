/*
 * Lists the supporters the player has called and shows the current AP. onEnter turns off the
 * shared back button, fills the AP label and requests the supporter list. The reply builds one row
 * per supporter and fades the screen in. Tapping a supporter stores it in gv.CheckSupporterData
 * and opens the character info screen, and another button opens the achievement list.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs;

public class UI_Address : MenuContents  ,GetSupporterListListener.IEventListener{

	[SerializeField]
	private GameObject parent;						// 招集した助っ人（大）生成位置
	[SerializeField]
	private UILabel AP;
	
	//--------------------------------------------------
	// MenuContents
	//--------------------------------------------------
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		UniqueComponent<CommonInformation> .Instance.setCommonBackNonActive ();	//コモンインフォの戻るボタン表示を非活性

		AP.text = UniqueComponent<gv> .Instance.My.AP.ToString ();
		
		//招集した助っ人リスト取得
		RequestHelper.getSupporterList (this);
	}
	
	public override void onLeave(CompleteEventHandler handler){

		base.onLeave(handler);
		
		destroyAllChilds(parent);
    }


	//--------------------------------------------------
	// GetSupporterListListener
	//--------------------------------------------------
	public void onGetSupporterList(List<Supporter> list)
	{
		createSupporterList (list);
		startFadeIn ();
	}

	public void onGetSupporterListFailed()
	{
		Logger.info ("onGetSupporterListFailed");

		// This failure carries no code of its own, so a fixed code goes to the common handler;
		// only Title is acted on, and there is no retry.
		MenuHelper.processCommonError (218, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
	}

	//--------------------------------------------------
	// 招集者一覧生成
	//--------------------------------------------------
	private void createSupporterList(List<Supporter> list)
	{
		// A reply that arrives while this object is inactive builds nothing.
		if (gameObject.activeSelf == false) {
			return;
		}
		// Rows are cleared before the empty check, so an empty reply leaves an empty list.
		destroyAllChilds(parent);
		
		if (list == null || list.Count == 0) {
			return;
		}

		foreach (Supporter supporter in list){
			UI_SupportItem.create(this.gameObject, parent, supporter);
		}
		
		NGUIUtils.resetScroll(parent, parent);
	}


	//--------------------------------------------------
	// ボタンイベント
	//--------------------------------------------------
	//招集してもらったキャラクターへ
	public void onClick_SupportItem(Supporter supporter)
	{
		Logger.info("onClick_SupportItem() supporter.Id=" + supporter.Id);
		
		//画面設定
		UniqueComponent<gv>.Instance.CheckSupporterData = supporter;
			
		// CheckSupporterData is set just before the screen change.
		UniqueComponent<MenuController>.Instance.select("Menu_Address_CharacterInfo", true);
		
	}

	//アチーブメント
	public void onClick_AchievementList()
	{
		Logger.info ("onClick_AchievementList");
		UniqueComponent<MenuController>.Instance.select("Menu_Others_AchievementList", true);
	}


}
