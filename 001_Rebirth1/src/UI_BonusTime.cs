using UnityEngine;
using Rebirth1.Model;
using System;

/// <summary>
/// バトルシーンにイベントボーナスタイムのリミットを表示するプレハブクラス
/// </summary>
public class UI_BonusTime : MyMonoBehaviour {
	/// <summary>
	/// メッセージの送受信に使う
	/// </summary>
	[SerializeField]
	private GameObject target;

	/// <summary>
	/// ボーナスタイムのリミットを表示するラベル
	/// </summary>
	[SerializeField]
	private UILabel bonusLimitTime;

	/// <summary>
	/// このプレハブのパネル
	/// </summary>
	[SerializeField]
	private UIPanel panel;

	/// <summary>
	/// ボーナスタイムの終了日時
	/// </summary>
	private DateTime endBonusTime;

	/// <summary>
	/// イベント情報
	/// </summary>
	public Rebirth1.Model.EventInfo EventInfoData { get; set; }

	/// <summary>
	/// 新しくインスタンスを生成する
	/// </summary>
	/// <param name="parent">インスタンスを登録する親の GameObject</param>
	/// <returns>生成した GameObject インスタンス</returns>
	public static GameObject create( GameObject parent, Rebirth1.Model.EventInfo eventInfo ) {
		// target is set to the prefab's own object, not to a caller.
		GameObject o = PrefabFactory.create( "Prefabs/UI/UI_BonusTime", "bonusTime", parent, true );
		UI_BonusTime inst = o.GetComponent<UI_BonusTime>();
		inst.target = o;
		inst.setData( eventInfo );
		// This runs after setData, so the first display is already computed when the object is
		// placed at the parent's origin.
		o.transform.localPosition = new UnityEngine.Vector3( 0, 0, 0 );
		return o;
	}

	void Update()
	{
		updateBonusTime();
	}
	
	/// <summary>
	/// イベント情報をセットする
	/// </summary>
	private void setData( Rebirth1.Model.EventInfo eventInfo ) 
	{
		EventInfoData = eventInfo;
		updateBonusTime();
	}

	/// <summary>
	/// 表示している情報を更新する
	/// </summary>
	private void updateBonusTime()
	{
		//ボーナス開始時間が過ぎていた場合は終了時間を更新する
		if ( UniqueComponent<gv>.Instance.BonusTimeStartDate <= UniqueComponent<gv>.Instance.Now.DateTimeNow ) {
			//ボーナス終了日時 ＝ ボーナス開始日時 ＋ ボーナス時間
			endBonusTime = UniqueComponent<gv>.Instance.BonusTimeStartDate + UniqueComponent<gv>.Instance.BonusTime;
		}

		//ボーナス時間内かつイベント採集中であれば
		if ( endBonusTime > UniqueComponent<gv>.Instance.Now.DateTimeNow && EventInfoData.IsRanking ) {
			//残り時間を分数で表示する
			string bonusTime = getBonusTimeString();
			bonusLimitTime.text = string.Format( Localization.Get( "Label_UI_BonusTime_LimitTime" ), bonusTime );
			panel.alpha = 1;
		} else {
			//リミットが来たときは非表示にする
			panel.alpha = 0;
		}
	}

	/// <summary>
	/// ボーナス時間
	/// </summary>
	/// <returns>ボーナス時間</returns>
	private System.TimeSpan getBonusTime()
	{
		//初期化
		System.TimeSpan bonusTime = System.TimeSpan.Zero;

		//ボーナス終了日時が過ぎていない場合は計算する
		if ( endBonusTime > UniqueComponent<gv>.Instance.Now.DateTimeNow ) {
			bonusTime = endBonusTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
			// 分数に切り上げ
			bonusTime = bonusTime.Add( new System.TimeSpan( 0, 1, 0 ) );
		}
		return bonusTime;
	}

	/// <summary>
	/// 残り分数の文字表示を作成する
	/// </summary>
	/// <returns>ボーナス表示用文字列</returns>
	private string getBonusTimeString()
	{
		// The cast to int truncates TotalMinutes.
		return ( ( int )( getBonusTime().TotalMinutes ) ).ToString();
	}
}
