/*
 * Runs the login-bonus sequence for either the campaign or the fixed-day bonus. open records the
 * shown date and starts a coroutine. After startDirectionSecond, that coroutine plays the cut-in
 * tweens and starts a stopwatch. Update then plays the start sound once after
 * seStartDirectionSecond and ends the cut-in after directionSec. Ending the cut-in, by timer or
 * tap, swaps to the panel for today's bonus. The OK press shows the next bonus, if one exists,
 * before close clears the matching bonus data and runs the callback.
 */
using UnityEngine;
using System.Diagnostics;
using System.Collections;
using Rebirth1.Model;

public class CampaignLoginBonus : UniqueComponent<CampaignLoginBonus>
{
	public enum BonusType
	{
		Campaign,
		FixedDay,
	}

	public delegate void CompleteCallback();

	[SerializeField]
	private GameObject cutInDirection;

	[SerializeField]
	private GameObject todayNextBonus;

	[SerializeField]
	private float directionSec;

	/// <summary>
	/// 演出を開始するまでの秒数
	/// </summary>
	[SerializeField]
	private float startDirectionSecond;

	[SerializeField]
	private float seStartDirectionSecond;

	[SerializeField]
	private AudioClip seClipStartDirection;

	[SerializeField]
	private UITweener[] loginBonusTweeners;

	[SerializeField]
	private UITweener[] tweens;

	[SerializeField]
	private UILabel campaignName;
	[SerializeField]
	private UILabel detailHeader;
	[SerializeField]
	private UILabel detailFooter;

	[SerializeField]
	private UILabel itemName;
	[SerializeField]
	private UISprite iconBg;
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UISprite rarity;

	[SerializeField]
	private GameObject todayEffect;

	[SerializeField]
	private UIAtlas iconAtlas;

	/// <summary>
	/// Null until the cut-in tweens start, and set back to null by close; Update does nothing while
	/// it is null.
	/// </summary>
	private Stopwatch stopwatch;
	/// <summary>
	/// Set once the cut-in sound has played; until then taps on the cut-in are ignored.
	/// </summary>
	private bool isPlayDirectionSe = false;

	/// <summary>
	/// 今日のボーナス、翌日以降のボーナス、どっちの演出の状態か
	/// </summary>
	private bool isClickTodayBonus;

	private CampaignLoginBonus.CompleteCallback Callback
	{
		get;
		set;
	}

	private CampaignLoginBonus.BonusType BonusTypeData
	{
		get;
		set;
	}

	private gv.CampaignLoginBonusData LoginBonusData
	{
		get;
		set;
	}

	void Start()
	{
		deactivate ();
	}

	private void Update()
	{
		if (stopwatch != null) {
			if (cutInDirection.activeSelf == true) {
				// Settings are in seconds and the stopwatch counts milliseconds, so a
				// seStartDirectionSecond of 1.5 fires once ElapsedMilliseconds reaches 1500.
				if(isPlayDirectionSe == false && stopwatch.ElapsedMilliseconds >= this.seStartDirectionSecond * 1000.0f)
				{
					isPlayDirectionSe = true;
					Rebirth1.Sys.cSe.PlayOneShot(this.seClipStartDirection);
				}


				// Reaching directionSec ends the cut-in just as a tap would, and hiding
				// cutInDirection stops this check from running again. If directionSec is below
				// seStartDirectionSecond, the call returns early each frame until the sound has
				// played.
				if (stopwatch.ElapsedMilliseconds >= directionSec*1000.0f) {
					this.onCLick_CutInDirection();
				}
			}
		}
    }

	public void open(CampaignLoginBonus.BonusType type, CampaignLoginBonus.CompleteCallback callback = null)
	{
		activate(true);
		BonusTypeData = type;

		switch(BonusTypeData)
		{
		case BonusType.Campaign:
			LoginBonusData = UniqueComponent<gv>.Instance.CampaignLoginBonus;
			break;
		case BonusType.FixedDay:
			LoginBonusData = UniqueComponent<gv>.Instance.FixedDayLoginBonus;
			break;
		}

		Callback = callback;

		// 表示したら日付を保存する
		// 時刻比較できないので、日付で。
		MenuHelper.LoginBonusShowedDate = UniqueComponent<gv>.Instance.Now.ServerTime.Date.ToString();

		StartCoroutine(startDirection());

	}

	public void close()
	{
		deactivate();
		stopwatch = null;
		switch(BonusTypeData)
		{
		case BonusType.Campaign:
			UniqueComponent<gv>.Instance.CampaignLoginBonus = null;
			break;
		case BonusType.FixedDay:
			UniqueComponent<gv>.Instance.FixedDayLoginBonus = null;
			break;
		}


		if(Callback != null)
			Callback.Invoke ();
	}

	// 演出はじめ
	private IEnumerator startDirection()
	{
		isPlayDirectionSe = false;
		isClickTodayBonus = false;

		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			// Tweens are reset and disabled so nothing animates during the startDirectionSecond
			// wait; they are reset again right before Play.
			tween.enabled = false;
		}
		
		cutInDirection.SetActive(true);
		todayNextBonus.SetActive(false);

		yield return new WaitForSeconds (startDirectionSecond);

		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play();
		}

		stopwatch = new Stopwatch ();
		stopwatch.Start ();

	}

	public void onCLick_CutInDirection()
	{
		Logger.info ("=== onCLick_CutInDirection ===");
		
		// Taps before seStartDirectionSecond return here, so the cut-in cannot be skipped before
		// its sound plays.
		if (isPlayDirectionSe == false) {
			return;
		}

		// The stopwatch is restarted rather than cleared, so Update keeps a non-null stopwatch but
		// stops acting because cutInDirection is now inactive.
		if (stopwatch != null) {
			stopwatch.Stop ();
			stopwatch.Reset ();
			stopwatch.Start ();
		}

		cutInDirection.SetActive (false);
		todayNextBonus.SetActive (true);

		this.campaignName.text = Localization.Get(this.LoginBonusData.CampaignName);
		this.setTodayBonus();

		foreach(UITweener tween in this.loginBonusTweeners)
		{
			tween.ResetToBeginning();
			tween.Play();
		}
	}

	private void setTodayBonus()
	{
		this.setBonus(LoginBonusData.TodayBonus, false);
		this.detailHeader.text = Localization.Get("Label_Menu_CampaignLoginBonus_TodayBonusHeader");
	}

	private void setNextBonus()
	{
		this.todayEffect.SetActive(false);
		this.setBonus(this.LoginBonusData.NextBonus, true);
		this.detailHeader.text = Localization.Get("Label_Menu_CampaignLoginBonus_NextBonusHeader");
	}

	/// <summary>
	/// アイテム欄設定
	/// </summary>
	/// <param name="bonusData"></param>
	private void setBonus(gv.LoginBonusData bonusData, bool isNextBonus)
	{
		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(bonusData.ItemType, bonusData.Rarity, bonusData.IconBackground);
		this.rarity.spriteName = MenuHelper.getRaritySpriteName(bonusData.Rarity);

		// 通貨はアトラスから直接対応する
		if (bonusData.ItemType == GameEnum.Item.Gil || bonusData.ItemType == GameEnum.Item.Crystal) {
			// Gil and Crystal icons come straight from iconAtlas under fixed sprite names; every
			// other item type is loaded through AssetBundleHelper.
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.atlas = this.iconAtlas;
			sprite.spriteName = bonusData.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
		}
		else {
			AssetBundleHelper.Instance.loadIcon(icon.gameObject, bonusData, null);
		}

		this.itemName.text = this.getBonusString(bonusData, isNextBonus);

		// A null Footer leaves the label's previous text in place, so the next-bonus view keeps
		// today's footer when it has none of its own.
		if (bonusData.Footer != null) {
			this.detailFooter.text = Localization.Get(bonusData.Footer);
		}
	}

	private string getBonusString(gv.LoginBonusData bonus, bool isNextBonus)
	{
		// For a next-day bonus the NextBonusItem label comes first and the item text is appended.
		// For example, Gil with Count 500 gives that prefix followed by the Gil format filled with
		// 500.
		string bonusLabel = string.Empty;
		
		// 翌日以降の場合
		if (isNextBonus) {
			bonusLabel = Localization.Get("Label_Menu_CampaignLoginBonus_NextBonusItem");
		}

		if (bonus.ItemType == GameEnum.Item.Gil) {
			bonusLabel += string.Format (Localization.Get ("Label_Menu_LoginBonus_Gil"), bonus.Count);
		} else if (bonus.ItemType == GameEnum.Item.Crystal) {
			bonusLabel += string.Format (Localization.Get ("Label_Menu_LoginBonus_Crystal"), bonus.Count);
		}
		else if (bonus.ItemType == GameEnum.Item.AchievementPoint)
		{
			bonusLabel += string.Format (Localization.Get ("Label_Menu_LoginBonus_AchievementPoint"), bonus.Count);
		}
		else
		{
			bonusLabel += string.Format (Localization.Get ("Label_Menu_CampaignLoginBonus_Item"), Localization.Get(bonus.Name), bonus.Count);
		}
		return bonusLabel;
	}

	/// <summary>
	/// 表示されている今日のボーナス、または翌日以降のボーナスの○を押した際のアクション
	/// </summary>
	public void onClick_TodayNextBonusOk()
	{
		Logger.info ("=== onClick_TodayNextBonusOk ===");

		// This makes OK a two-step press: the first switches to the next bonus, or closes when
		// NextBonus is null; the second always closes. startDirection resets the flag for each
		// opening.
		if (isClickTodayBonus == false) {
			isClickTodayBonus = true;

			if (LoginBonusData.NextBonus != null) {
				this.setNextBonus ();
			} else {
				this.close();
			}
		} else {
			this.close();
		}
	}

	/// <summary>
	/// タップやクリックで呼ばれるので適切に委譲する
	/// </summary>
	public void onClick_Default()
	{
		if (cutInDirection.activeSelf == true) {
			this.onCLick_CutInDirection ();
		} else {
			this.onClick_TodayNextBonusOk();
		}
	}

}
