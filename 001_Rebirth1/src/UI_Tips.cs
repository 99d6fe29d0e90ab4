/*
 * Shows loading tips that fade in and out and change on click or after a display time.
 * CurrentFadeType drives a small state machine: FadeIn ends in None when the tween finishes, a
 * click in None starts FadeOut, and a finished FadeOut loads tip data again and fades in. A
 * Stopwatch started by setData makes Update act like a click once dispSec has passed.
 */
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Ui_tips
/// 表示方法は以下な感じです。
/// GameObject obj = UI_Tips.create(GameObject([ターゲット]), GameObject([親になる人]))
/// Push時の処理はonClick_Windowで起動
/// </summary>
public class UI_Tips : MyMonoBehaviour
{
	//enum
	private enum FadeType
	{
		None,
		FadeIn,
		FadeOut,
		
	}

	[SerializeField] private UILabel charcterName;
	[SerializeField] private UILabel charcterDescription;
	[SerializeField] private TweenAlpha textTween;
	/// <summary>
	/// Created on the first timed setData and then reused; it stays null when dispSec is zero or
	/// less, so tips then change only on click.
	/// </summary>
	private Stopwatch stopwatch;

	[SerializeField] private float dispSec = 5.0f; // 表示秒数(0以下で終了しない)

	//Tagete
	private GameObject Target{ get; set; }
	private FadeType CurrentFadeType{ get; set; }

	/// <summary>
	/// ゲーム中のTipsを出現します
	/// 生成
	/// </summary>
	/// <param name="target">ターゲット</param>
	/// <param name="parent">親になるGameObject.</param>
	/// <param name="addDepthValue">Add depth value.</param>
	public static GameObject create(GameObject target, GameObject parent,int addDepthValue = 0)
	{
		var load = PrefabFactory.create("Prefabs/UI/UI_Tips", "UI_Tips", parent);
		UI_Tips script = load.GetComponent<UI_Tips>();
		script.Target = target;
		script.setData();
		//プレハブの階層問題によりLocalPostionに変更を加える
		load.transform.localPosition = Vector3.zero;
		return load;
	}

	//データ作る
	private void setData()
	{
		tips.LoadingTips loadingTips = UniqueComponent<gv>.Instance.getLoadingTips();

		if (loadingTips != null)
		{
			charcterName.text = Localization.Get(loadingTips.Name); 
			charcterDescription.text = Localization.Get(loadingTips.Description); 
		}

		//テキストが透ける/出る
		CurrentFadeType = FadeType.FadeIn;
		textTween.from = 0;
		textTween.to = 1;
		textTween.ResetToBeginning();
		textTween.Play();

		// 時間設定あり
		if (this.dispSec > 0) {
			// ストップウォッチ生成
			if (this.stopwatch == null) {
				this.stopwatch = new Stopwatch ();
			}
			this.stopwatch.Start ();
		}
	}


	/// <summary>
	/// CickEvent
	/// </summary>
	public void onClick_Window()
	{
		Logger.info("===call onClick_Window===");

		// A click during either fade skips straight to setData and a fresh fade-in.
		if(CurrentFadeType == FadeType.None)
		{
			//テキストが透ける
			CurrentFadeType = FadeType.FadeOut;
			textTween.from = 1;
			textTween.to = 0;
			textTween.ResetToBeginning();
			textTween.Play();

			// ストップウォッチ消去
			if (this.stopwatch != null) {
				this.stopwatch.Stop ();
				// Reset leaves the stopwatch at zero and stopped, so Update stops firing until
				// setData starts it again.
				this.stopwatch.Reset ();
			}
		}
		else
		{
			//データセット
			setData();
		}
	}

	//とーんあるふぁんとー
	public void onFinished_TweenAlpha()
	{
		switch(CurrentFadeType)
		{
		//透かし書き終わったらページを変える
		case FadeType.FadeOut:
			setData();
			break;
		//表示終わったらタイプを開ける
		case FadeType.FadeIn:
			CurrentFadeType = FadeType.None;
			break;
		}

	}

	private void Update()
	{
		// 表示時間経過チェック
		if (this.stopwatch != null) {
			// With dispSec at 5, this fires once 5000 ms have elapsed.
			if (this.stopwatch.ElapsedMilliseconds >= this.dispSec * 1000f) {
				// TIPS終了のお知らせ舞うぜ(システムメッセージ風)
				this.onClick_Window();
			}
		}
	}
}
