/*
 * Data backup prompt: Yes opens the backup URL from GameConfig and then goes back, while No and
 * Back only go back.
 */
using UnityEngine;

public class UI_Others_DataBackup : MenuContents
{
	#region onEnter
	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);

		// The registered back handler is onClick_Back, which only calls back().
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

		this.startFadeIn();
	}
	#endregion

	#region ボタンイベント
	// 「戻る」ボタンが押された時に呼ばれる
	public void onClick_Back()
	{
		UniqueComponent<MenuController>.Instance.back();
	}

	// 「はい」ボタンが押された時に呼ばれる
	public void onClick_Yes()
	{
		Application.OpenURL(GameConfig.getDataBackupUrl());
		UniqueComponent<MenuController>.Instance.back();
	}

	// 「キャンセル」ボタンが押された時に呼ばれる
	public void onClick_No()
	{
		UniqueComponent<MenuController>.Instance.back();
	}
	#endregion
}
