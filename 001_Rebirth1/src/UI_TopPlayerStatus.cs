/*
 * Keeps the top player status panel in step with the user record in gv.Instance.My. Each frame,
 * Update calls refreshStatus and then setStatus, which rewrites the gem, gil, gasoline, name,
 * level and experience widgets. While gasoline is at or below its maximum, the shown amount is
 * worked out from the time left until full recovery; above the maximum, an extra overflow slider
 * is shown. The recovery button asks the server for the consumption item list, and a flag blocks
 * repeat clicks until the success or failure callback clears it.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UI_TopPlayerStatus : UniqueComponent<UI_TopPlayerStatus>, Rebirth1.Network.GetConsumptionItemListListener.IEventListener {
	/** ステータス A */
	[SerializeField]
	private GameObject statusAObj;
	/** ステータス B */
	[SerializeField]
	private GameObject statusBObj;
	/** ガソリン現在値 */
	[SerializeField]
	private UILabel gasolineValue;
	/** ガソリン最大値 */
	[SerializeField]
	private UILabel gasolineMaxValue;
	/** ガソリン回復までの時間 */
	[SerializeField]
	private UILabel gasolineUntilRecoverValue;
	/** 魔石数 */
	[SerializeField]
	private UILabel gemValue;
	/** ギル数 */
	[SerializeField]
	private UILabel gilValue;
	/** ガソリン現在値スライダー */
	[SerializeField]
	private UISlider gasolineSlider;
	/** ガソリン最大オーバースライダー */
	[SerializeField]
	private UISlider gasolineSliderMaxOver;
	/** ガソリン最大オーバースライダー(背景) */
	[SerializeField]
	private GameObject gasolineMaxOverBackground;
	/** プレイヤー名 */
	[SerializeField]
	private UILabel name;
	/** プレイヤーレベル */
	[SerializeField]
	private UILabel levelValue;
	/** プレイヤー経験値 */
	[SerializeField]
	private UILabel expValue;
	/** プレイヤー経験値スライダー */
	[SerializeField]
	private UISlider expSlider;
	/** ガソリン回復ボタン */
	[SerializeField]
	private UIButton gasolineRecoveryButton;
	/** ガソリン回復ボタン */
	[SerializeField]
	private UISprite gasolineRecoveryButtonSprite;

	/// <summary>
	/// Chooses which panel half setActive toggles; All toggles both statusAObj and statusBObj.
	/// </summary>
	public enum Parts {
		All = 0,
		StatusA,
		StatusB,
	};

	private long Gasoline { get; set; }
	private long MaxGasoline { get; set; }
	private DateTime RecoverTime { get; set; }
	private long OneRecoverTime { get; set; }

	/// <summary>
	/// Stays true from a recovery click until either network callback runs, so repeat clicks send
	/// no duplicate request.
	/// </summary>
	private bool IsGasolineButtonClickOnce { get; set; }

	protected override void initialize() {
		// Must be read before refreshStatus, because updateGasoline divides by this duration.
		this.OneRecoverTime = gv.Instance.OneRecoverGasolineTime;
		this.IsGasolineButtonClickOnce = false;

		this.refreshStatus();

		UI_ButtonLabelColor.setActive(this.gasolineRecoveryButton, true, true);
	}

	/// <summary>
	/// Redrawing every frame keeps the recovery countdown moving with no other caller.
	/// </summary>
	void Update() {
		this.refreshStatus();
	}

	public void refreshStatus() {
		this.setStatus();
	}

	public void show(UI_TopPlayerStatus.Parts parts = UI_TopPlayerStatus.Parts.All) {
		this.setActive(true, parts);
	}

	public void hide(UI_TopPlayerStatus.Parts parts = UI_TopPlayerStatus.Parts.All) {
		this.setActive(false, parts);
	}

	private void setActive(bool enable, UI_TopPlayerStatus.Parts parts = UI_TopPlayerStatus.Parts.All) {

		switch (parts) {
		case Parts.All:
			this.statusAObj.SetActive(enable);
			this.statusBObj.SetActive(enable);
			break;
		case Parts.StatusA:
			this.statusAObj.SetActive(enable);
			break;
		case Parts.StatusB:
			this.statusBObj.SetActive(enable);
			break;
		}

	}

	private void setStatus() {
		/** ユーザー情報取得 */
		gv.User u = gv.Instance.My;

		this.gemValue.text = string.Format("{0}", u.Crystal);
		// The "#,0" format groups thousands, so 1234567 becomes "1,234,567" and zero still shows
		// "0".
		this.gilValue.text = string.Format("{0:#,0}", u.Gil);

		updateGasoline(u.Gasoline, u.MaxGasoline, u.RecoveryGasolineTime);

		this.name.text = gv.Instance.My.Name;
		this.levelValue.text = gv.Instance.My.Level.ToString();
		// Shows progress within the current level: with PrevExp 100, NextExp 300 and Exp 150, the
		// slider reads 50/200 = 0.25 and the label reads "50 / 200".
		this.expSlider.value = (float)(gv.Instance.My.Exp - gv.Instance.My.PrevExp)/(float)(gv.Instance.My.NextExp - gv.Instance.My.PrevExp);
        this.expValue.text = string.Format("{0} / {1}", gv.Instance.My.Exp - gv.Instance.My.PrevExp, gv.Instance.My.NextExp - gv.Instance.My.PrevExp);
	}

	public void onClickGasolineRecovery() {
		if( this.IsGasolineButtonClickOnce ) {
			return;
		}
		this.IsGasolineButtonClickOnce = true;

		Logger.info("Click => GasolineRecovery");
		Logger.info(string.Format("Gasoline:{0}", this.Gasoline));
		Logger.info(string.Format("Max Gasoline:{0}", this.MaxGasoline));
		Logger.info(string.Format("Recover Time:{0}", this.RecoverTime));

		Rebirth1.Network.RequestHelper.getConsumptionItemList (this);
	}

	public void onGetConsumptionItemList (List<Rebirth1.Model.Item> result) {
		Logger.info("===onGetConsumptionItemList===");
		this.IsGasolineButtonClickOnce = false;

		// Only if this filtered list has entries does the item picker open; otherwise the gasoline
		// shop opens, with an empty selection callback.
		List<Rebirth1.Model.Item> gasolineRecoveryItemList = MenuHelper.getGasolineRecoveryItemList(result);
		// A null or empty recovery list opens the shop's gem recovery in place of the picker.
		if( (gasolineRecoveryItemList != null) && (gasolineRecoveryItemList.Count > 0) ) {
			GasolineRecoveryItemSelect.Instance.open(gasolineRecoveryItemList);
		}
		else {
			ShopMessageBox.Instance.open(GameEnum.Shop.RecoverStamina, (selected) => {}, null);
		}
	}

	public void onGetConsumptionItemListFailed () {
		Logger.info("===onGetConsumptionItemListFailed===");

		this.IsGasolineButtonClickOnce = false;

		// Only a Title result from the common error handler sends the player back to the title
		// scene; other types leave the screen as it is.
		MenuHelper.processCommonError(218 , (type)=>{
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
	}

	private void updateGasoline() {
		TimeSpan ts = this.getRecoverTime();
		// Counts the gasoline units still missing by rounding up: 250 seconds left with
		// OneRecoverTime 60 gives ceil(4.17) = 5.
		double recoveryTime = System.Math.Ceiling((double)ts.TotalSeconds / this.OneRecoverTime);

		// At or below the maximum, the passed Gasoline is not shown; the value comes from the time
		// left instead.
		if (Gasoline <= MaxGasoline) {
			// With a maximum of 50 and 5 missing units this gives 45, clamped into 0..MaxGasoline.
			// When no time is left, the result equals the maximum.
			long tmp = MaxGasoline - (int)recoveryTime;
			tmp = tmp < 0 ? 0 : tmp;
			tmp = tmp > MaxGasoline ? MaxGasoline : tmp;

			this.gasolineValue.text = tmp.ToString() + "/";
			this.gasolineMaxValue.text = this.MaxGasoline.ToString();
			this.gasolineSlider.value = (float)tmp/MaxGasoline;
			this.gasolineSliderMaxOver.gameObject.SetActive(false);
			this.gasolineMaxOverBackground.SetActive(false);

			// Storing the derived value here means getCurrentGasoline returns what the panel
			// shows.
			this.Gasoline = tmp;
		}
		else {
			// OVER MAX GASOLINE
			this.gasolineValue.text = this.Gasoline.ToString() + "/";
			this.gasolineMaxValue.text = this.MaxGasoline.ToString();
			this.gasolineSlider.value = 1.0f;
			// The overflow slider shows the excess as a share of the maximum: 70 with a maximum of
			// 50 gives 0.4.
			this.gasolineSliderMaxOver.value = (float)(this.Gasoline - MaxGasoline)/MaxGasoline;
			this.gasolineSliderMaxOver.gameObject.SetActive(true);
			this.gasolineMaxOverBackground.SetActive(true);
		}

		// Hours are folded into minutes, so 1h 5m 30s is shown as 65 and 30.
		this.gasolineUntilRecoverValue.text = string.Format(Localization.Get("Label_CommonMenu_GaslineUntilRecover"), ts.Hours*60 + ts.Minutes, ts.Seconds);
	}

	/// <summary>
	/// Saves the three inputs before redrawing, because the private overload reads only the
	/// properties.
	/// </summary>
	public void updateGasoline(long gasoline, long maxGasoline, DateTime recoverTime) {
		this.Gasoline = gasoline;
		this.MaxGasoline = maxGasoline;
		this.RecoverTime = recoverTime;

		this.updateGasoline();
	}

	private TimeSpan getRecoverTime() {
		// Clamped to zero once the recovery time has passed, so the countdown and the missing-unit
		// count never go negative.
		return this.RecoverTime > gv.Instance.Now.DateTimeNow ? this.RecoverTime - gv.Instance.Now.DateTimeNow : TimeSpan.Zero;
	}

	public long getCurrentGasoline() {
		return this.Gasoline;
	}

	public void setGasolineRecoveryButtonEnabled(bool enabled) {
		// Turning the button off also greys its sprite, so its look matches whether it can be
		// clicked.
		this.gasolineRecoveryButton.enabled = enabled;
		this.gasolineRecoveryButtonSprite.color = enabled ? Color.white : Color.gray;
	}
}
