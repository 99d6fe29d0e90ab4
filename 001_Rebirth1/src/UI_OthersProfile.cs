/*
 * Profile screen: onEnter only fades in, and its three buttons open the icon, comment and name
 * menus through MenuController by key.
 */
using UnityEngine;

public class UI_OthersProfile : MenuContents
{
	#region SerializeField
	[SerializeField]
	private UILabel userId;
	
	[SerializeField]
	private UILabel name;
	
	[SerializeField]
	private UILabel comment;
	
	[SerializeField]
	private UILabel license;
	
	[SerializeField]
	private UISprite icon;
	#endregion

	#region onEnter
	//オーバーライド　開始時の挙動
	public override void onEnter(CompleteEventHandler handler)
	{
		// Unlike the edit screens, no back handler is registered with CommonInformation here.
		base.onEnter(handler);
		
		this.startFadeIn();
	}
	#endregion
	
	#region イベント処理
	//ボタン「ユーザーアイコン」が押された時に呼ばれる
	public void onClick_ChangeIcon()
	{
		Logger.info("Click => ChangeIcon");
		UniqueComponent<MenuController>.Instance.select("Menu_Others_SelectUserIcon");
	}
	
	//ボタン「コメント」が押された時に呼ばれる
	public void onClick_ChangeComment()
	{
		Logger.info("Click => ChangeComment");
		UniqueComponent<MenuController>.Instance.select("Menu_Others_ChangeComment");
	}
	
	//ボタン「名前」が押された時に呼ばれる
	public void onClick_ChangeName()
	{
		Logger.info("Click => ChangeName");
		UniqueComponent<MenuController>.Instance.select("Menu_Others_ChangeName");
	}
	#endregion
}
