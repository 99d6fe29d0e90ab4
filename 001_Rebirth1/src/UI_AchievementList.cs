/*
 * Shows the player's achievements and claims their rewards, one at a time or all at once. onEnter
 * clears old rows, takes over the back button and requests the list. The reply is sorted by
 * numeric Id and becomes one row per achievement, all starting as dummies; createList keeps them
 * by position, and rows swap in their full object once they scroll into range. A single claim
 * stores the achievement and index, saves AP and crystal, and sends the request; success shows a
 * before/after box and recounts what is still unclaimed. Claim-all is sent only while
 * MenuHelper.IsAPAllReceipt is false. Failures show messages for known codes or go to the common
 * handler, which can retry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_AchievementList : MenuContents, ReceiveAchievementListener.IEventListener, GetAchievementListListener.IEventListener, ReceiveAchievementAllListener.IEventListener {	
	
	//--------------------------------------------------
	// インスペクタ
	//--------------------------------------------------
	[SerializeField]
	private GameObject scrollView;			//アチーブメントケース

	[SerializeField]
	private GameObject parent;				//生成位置

	[SerializeField]
	private UILabel AP;
		

	//--------------------------------------------------
	// フィールド
	//--------------------------------------------------
	//AP報酬獲得前
	private long BeforeAP{ get; set; }

	/// <summary>
	/// This and BeforeAP are saved before a receive request; the success boxes show them next to
	/// the current values.
	/// </summary>
	private long BeforeGem { get; set; }


	//--------------------------------------------------
	// MenuContents
	//--------------------------------------------------
	public override void onEnter(CompleteEventHandler handler)
	{

		base.onEnter(handler);
		
		//Listの削除
		destroyAllChilds(parent);
		
		//共通Informationのボタン割込み
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		
		//Request
		RequestHelper.getAchievementList(this);
	}
	
	public override void onLeave(CompleteEventHandler handler){
		
		destroyAllChilds(parent);
		
		// Both lists are dropped on leave and rebuilt by the next list reply.
		achievementList = null;
		createList = null;
		
		base.onLeave(handler);
    }
	

	//--------------------------------------------------
	// ボタンイベント
	//--------------------------------------------------
	public void onClick_Back(){
		UniqueComponent<MenuController>.Instance.back ();
	}
	

	//--------------------------------------------------
	// GetAchievementListListener
	//--------------------------------------------------
	public void onGetAchievementList(List<Achievement> list){
		createAchievementList (list);
		AP.text = UniqueComponent<gv> .Instance.My.AP.ToString ();
		startFadeIn ();
	}

	public void onGetAchievementListFailed(){
		Logger.info ("アチーブメントリスト取得失敗");

		// This failure carries no code of its own, so a fixed code goes to the common handler;
		// only Title is acted on, so no retry is offered.
		MenuHelper.processCommonError (218, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
	}

	//リスト生成
	List<Achievement> achievementList = null;	//アチーブメントリスト
	/// <summary>
	/// Slot i holds the row object for the i-th achievement after sorting; onCreate_AchievementItem
	/// puts the full row in place of its dummy.
	/// </summary>
	List<GameObject> createList = null;			//生成したUIのリスト
	private void createAchievementList(List<Achievement> list){
		Logger.info ("createAchievementList() list=" + list);
		Logger.info ("achievement conut = " + (list == null ? 0 : list.Count));
		// Rows are cleared before the empty check, so an empty or null reply leaves no old rows
		// behind.
		destroyAllChilds(parent);

		if (list == null || list.Count == 0) {
			return;
		}

		list.Sort ((Achievement x, Achievement y) => {
			// Ids are compared as numbers, so "10" sorts after "9"; an Id that is not a number
			// makes int.Parse throw.
			return int.Parse (x.Id) - int.Parse (y.Id);
		});

		achievementList = list;

		createList = new List<GameObject> ();
		for (int i = 0; i < list.Count; i++) {
			// isDummy is left at its default of true, so every row starts as a dummy.
			createList.Add(UI_AchievementItem.create(this.gameObject, parent, list[i], i, getListObjectName(list[i])));
		}
		
		NGUIUtils.resetScroll(scrollView, parent);
	}

	//UI_AchievementItemからのCallback
	public void onCreate_AchievementItem(UI_AchievementItem item, GameObject go) {
		// item.Index matches the slot because rows were created in the same order as createList.
		createList [item.Index] = go;
	}
	
	//--------------------------------------------------
	// リストアイテム
	//--------------------------------------------------
	private Achievement SelectedAchievement;
	private int SelectedListIndex;	//リストのナンバー
	
	private string getListObjectName(Achievement achievement){
		return "Achievement - "+ achievement.Id;
	}


	//--------------------------------------------------
	// Item押下・受取り・API
	//--------------------------------------------------

	//Item押したCallback
	private void onClick_Receive(UI_AchievementItem item){
		Logger.info ("onClick_Receive() achievement.Id=" + item.AchievementData.Id);
		SelectedAchievement = item.AchievementData;
		// The index is used after the reply to find both the row in createList and the entry in
		// achievementList.
		SelectedListIndex = item.Index;
				
		//受取る
		receiveAchievementPoint();
	}
	
	private void receiveAchievementPoint(){
		// Saved right before the request, so the box compares against the values just before this
		// claim.
		BeforeAP = UniqueComponent<gv>.Instance.My.AP;										// AP, GEMの値を取っておく
		BeforeGem = UniqueComponent<gv>.Instance.My.Crystal;								// AP, GEMの値を取っておく

		RequestHelper.receiveAchievement (this, SelectedAchievement);
	}

	//AP or 石を獲得処理
	public void onReceiveAchievement(ReceiveAchievementResponse response)
	{
		string message = Localization.Get ("Message_Menu_Others_AchievementList_Received");
		UniqueComponent<ShopMessageBox>.Instance.open(Localization.Get("Caption_Menu_Others_AchievementList_Received"), message, BeforeGem, UniqueComponent<gv>.Instance.My.Crystal, Localization.Get ("Label_Address_AP"), BeforeAP, UniqueComponent<gv>.Instance.My.AP, ShopMessageBox.Kind.Ok, new ShopMessageBox.ClickEventHandler(delegate(ShopMessageBox.Selected selected) {
			//アチーブメントボタンの折込表示
			createList [SelectedListIndex].GetComponent<UI_AchievementItem> ().setReceipted ();
			// The AP label is refreshed only when the result box is closed.
			AP.text = UniqueComponent<gv>.Instance.My.AP.ToString ();
		}));
	
		// The list entry is marked at once, without waiting for the box to close, so the count
		// below already leaves it out.
		achievementList [SelectedListIndex].IsReceipt = true;

		//全て受け取ったかチェック
		int clearedCount = 0;
		for (int index = 0; index < achievementList.Count; index ++) {
			// Counts achievements that are cleared but not yet received. For example, three
			// cleared with two received gives 1, so the flag below becomes false.
			if (achievementList [index].IsClear & !achievementList [index].IsReceipt) {
				clearedCount ++;
			}
		}

		MenuHelper.IsAPAllReceipt = (clearedCount <= 0);

		//Home画面Icon表示
		MenuHelper.UpdateAPWork ();
    }

	public void onReceiveAchievementFailed(int errorCode)
	{
		Logger.error ("===call onReceiveAchievementFailed===");
		
		switch (errorCode) {
		//未達成ミッション Error 216
		case ErrorCode.Error_Achievement_Not_Yet_Achieved:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Achievement_Not_Yet_Achieved"), MessageBox.Kind.Ok, null);
			break;
			//受け取り済 Error 217
		case ErrorCode.Error_Achievement_Arleady_Receipt:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Achievement_Arleady_Receipt"), MessageBox.Kind.Ok, null);
			break;
			//ミッションポイントが上限値を超えている
		case ErrorCode.Error_Over_Achievement_Point_Count:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Over_Achievement_Point_Count"), MessageBox.Kind.Ok, null);
			break;
			//石が上限Error(gem = Crystal)
		case 237:
			UniqueComponent<MessageBox>.Instance.open("Error_Message", Localization.Localize("Error_Over_Gem_Limit"), MessageBox.Kind.Ok, null);
			break;
		default:
			MenuHelper.processCommonError(
				errorCode,
				delegate(CommonErrorHelper.Type type) {
					if (type == CommonErrorHelper.Type.Title) {
						MenuHelper.changeSceneTitle ();
					} else if (type == CommonErrorHelper.Type.Retry) {
						receiveAchievementPoint ();
					}
				}
			);
			break;
		}
	}

	//--------------------------------------------------
	// 全て受け取る
	//--------------------------------------------------
	public void onClick_ReceiveAll()
	{
		Logger.info ("onClick_ReceiveAll()");
		BeforeAP = UniqueComponent<gv>.Instance.My.AP;
		BeforeGem = UniqueComponent<gv>.Instance.My.Crystal;

		// When the flag is already true, the tap only refreshes the snapshots and sends nothing.
		if (! MenuHelper.IsAPAllReceipt) {

			RequestHelper.receiveAchievementAll (this);
		}
	}

	public void onReceiveAchievementAll(ReceiveAchievementAllResponse response)
	{
		string message = string.Format (Localization.Get ("Message_Menu_Others_AchievementList_ReceivedAll"), response.count);
		UniqueComponent<ShopMessageBox>.Instance.open(Localization.Get("Caption_Menu_Others_AchievementList_ReceivedAll"), message, BeforeGem, UniqueComponent<gv>.Instance.My.Crystal, Localization.Get("Label_Address_AP"), BeforeAP, UniqueComponent<gv>.Instance.My.AP, ShopMessageBox.Kind.Ok, delegate(ShopMessageBox.Selected selected) {
			//アチーブメントボタンの折込表示
			for (int i = 0; i < createList.Count; i ++) {
				UI_AchievementItem script = createList[i].GetComponent<UI_AchievementItem>();
				if(script != null){
					// Only rows whose receive button is enabled are changed; full rows switch
					// their visuals here.
					if(script.IsEnableReceiveButton){
						if(script.IsCreated){
							script.setReceipted ();
						} else {
							script.AchievementData.IsReceipt = true;
						}
					}
				}
			}
			AP.text = UniqueComponent<gv>.Instance.My.AP.ToString ();
		});

		// Every cleared achievement is marked on the shared objects the rows also hold, so a dummy
		// that becomes a full row later fills itself in as received.
		foreach (Achievement a in achievementList) {
			if (a.IsClear) {
				a.IsReceipt = true;
			}
		}
	
		// Set to true directly, without the recount used for single claims.
		MenuHelper.IsAPAllReceipt = true;
		
		MenuHelper.UpdateAPWork ();
	}

	public void onReceiveAchievementAllFailed(int errorCode)
	{
		Logger.error ("===call onReceiveAchievementAllFailed===");
		
		switch (errorCode) {
		case ErrorCode.Error_Achievement_Not_Exist:
			//未達成対象が存在しない Error 241
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Achievement_Not_Exist"), MessageBox.Kind.Ok, null);
			break;

		case ErrorCode.Error_Over_Achievement_Point_Count:
			//ミッションポイントが上限値を超えている
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Over_Achievement_Point_Count"), MessageBox.Kind.Ok, null);
			break;

		//石が上限Error(gem = Crystal)
		case ErrorCode.Error_Over_Gem_Limit:
			UniqueComponent<MessageBox>.Instance.open("Error_Message", Localization.Localize("Error_Over_Gem_Limit"), MessageBox.Kind.Ok, null);
			break;
		default:
			MenuHelper.processCommonError(
				errorCode,
				delegate(CommonErrorHelper.Type type) {
					if (type == CommonErrorHelper.Type.Title) {
						MenuHelper.changeSceneTitle ();
					} else if (type == CommonErrorHelper.Type.Retry) {
						// Retry resends directly rather than through onClick_ReceiveAll, so
						// BeforeAP and BeforeGem keep their earlier values.
						RequestHelper.receiveAchievementAll (this);
					}
				}
			);
			break;
		}
    }

}
