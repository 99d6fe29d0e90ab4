/*
 * Drives the friend menu screen. On entry it clears and rebuilds the header box under
 * customBoxParent, then asks the server for the friend request list. The screen fades in only when
 * that list comes back, after the sent and received request counts are written into two labels.
 * Each button handler logs the click and switches MenuController to a named sub-menu.
 */
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.Model;
using Rebirth1.Network;

using UnityLibs;

/// <summary>
/// ふれんど.
/// </summary>
public class UI_Friend : MenuContents, GetFriendRequestListListener.IEventListener
{
	[SerializeField]
	GameObject customBoxParent;
	[SerializeField]
	GameObject inheritButton;
	
	[SerializeField]
	private UILabel requestNum;
	[SerializeField]
	private UILabel acceptNum;

	/// <summary>
	/// Hides the invite button on the EXAMIN server setting, or when invites are not usable. Either
	/// condition alone is enough to hide it.
	/// </summary>
	void initialize()
	{
		// サーバー毎の処理-----
		if( Rebirth1_Debug.cDebugSetting.serverIs == Rebirth1_Debug.eServerIs.EXAMIN )
		{
			inheritButton.SetActive( false );
		}

		if( gv.Instance.UsableInvite == false )
		{
			inheritButton.SetActive( false );
		}
	}
	
	/// <summary>
	/// Enter.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		// Runs before the rebuild, so the shared back control is inactive while this screen is
		// shown.
		CommonInformation.Instance.setCommonBackNonActive();
		
		// 一度削除
		this.destroyAllChilds(customBoxParent);
		// Old children are destroyed first, so repeated entries do not stack several custom boxes.
		UI_CustomBox.create(customBoxParent, Vector3.zero, UI_CustomBox.CustomType.Friend);
		
		// 受信申請取得
		RequestHelper.getFriendRequestList(this);
	}

	/// <summary>
	/// フレンド申請取得.
	/// </summary>
	/// <param name="list">List.</param>
	public void onGetFriendRequestList(List< FriendRequest > list)
	{
		int applyCount = 0;
		int receiveCount = 0;
		
		// Example: a list of three requests, two with IsReceive true, gives receiveCount 2 and
		// applyCount 1. An empty list shows 0 for both.
		foreach (var item in list) {
			if( item.IsReceive == true){
				++receiveCount;
			}else{
				++applyCount;
			}
		}
		requestNum.text = string.Format(Localization.Get("Label_Menu_Friend_RequestList_Num"),applyCount);
		acceptNum.text = string.Format(Localization.Get("Label_Menu_Friend_AcceptList_Num"),receiveCount);
		// The fade-in waits for this callback, so the screen stays hidden until the counts are
		// filled.
		startFadeIn();
	}

	/// <summary>
	/// ともだちリストへボタンを押す.
	/// </summary>
	public void onClick_FriendList()
	{
		Logger.info("Click => FriendList");

		MenuController.Instance.select("Menu_Friend_FriendList", true);
	}
	/// <summary>
	/// ともだち検索へボタンを押す.
	/// </summary>
	public void onClick_FriendSearch()
	{
		Logger.info("Click => FriendSearch");

		MenuController.Instance.select("Menu_Friend_FriendSearch", true);
	}
	/// <summary>
	/// ID検索へボタンを押す.
	/// </summary>
	public void onClick_IDSearch()
	{
		Logger.info("Click => IDSearch");

		MenuController.Instance.select("Menu_Friend_IDSearch", true);
	}
	/// <summary>
	/// フレンド受諾リストへボタンを押す.
	/// </summary>
	public void onClick_FriendAccept()
	{
		Logger.info("Click => FriendAccept");

		MenuController.Instance.select("Menu_Friend_AcceptList", true);
	}
	/// <summary>
	/// フレンド申請リストへボタンを押す.
	/// </summary>
	public void onClick_FriendRequest()
	{
		Logger.info("Click => FriendRequest");

		MenuController.Instance.select("Menu_Friend_RequestList", true);
	}
	/// <summary>
	/// フレンド紹介コードへボタンを押す.
	/// </summary>
	public void onClick_InvitationCord()
	{
		Logger.info("Click => InvitationCord");

		MenuController.Instance.select("Menu_Others_InviteCode", true);
	}

}
