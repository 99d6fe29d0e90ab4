/*
 * Shows one supporter as a selectable list entry. create instantiates the prefab, stores the
 * object that receives SendMessage callbacks, and calls setSupporter, which fills the labels,
 * loads the icon and requests the skill list. While the supporter's SortieTime lies ahead of the
 * game clock, the entry is dimmed, its skills are hidden, and Update redraws a countdown each
 * frame until that time passes. Clicks reach Target either as a selection or as an out-on-sortie
 * notice. Recovery runs through a shop confirmation, a server request and the listener callbacks,
 * which show a result, redraw the entry and forward the new data to Target.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using static SupporterGrid;
using UnityEngine;
using UnityLibs;

public class UI_SupportSelectItem : MonoBehaviour, GetSupporterSkillListListener.IEventListener, RecoverySupporterListener.IEventListener,  ISupporter
{
	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private UILabel sortieSliderTime;
	[SerializeField]
	private UILabel sortie;
	[SerializeField]
	private GameObject sortieFilter;
	[SerializeField]
	private GameObject[] skillObjects;
	[SerializeField]
	private MenuHelper.SupportSkillChunk[] skill;
	[SerializeField]
	private float ExecutePressTime;
	[SerializeField]
	private float TapCheckDistance;
	private static CommonErrorHelper.CompleteHandler bug;

	/// <summary>
	/// Receives every SendMessage from this entry; create sets it, and it must be set before any
	/// click or recovery callback runs.
	/// </summary>
	private GameObject Target { get; set; }

	private TimeSpan SortieDiffSpan { get; set; }

	public Supporter SupporterData { get;private set; }

	public string SupporterName{ get;private set; }

	private bool IsUpdateTimeValue { get; set; }

	private int PressNumber{ get; set; }

	private DateTime PressStartTime { get; set; }

	private bool IsTap { get;set; }

	private Vector3 TapStartPosition { get;set; }

	/// <summary>
	/// Item used for the pending recovery, kept so the success message can show its count and a
	/// Retry can resend it; null when recovery started from the shop dialog.
	/// </summary>
	private Item RecoveryItem { get; set; }

	/// <summary>
	/// サポーター作成
	/// </summary>
	/// <param name="parent">生成元.</param>
	/// <param name="target">Target.</param>
	/// <param name="supporter">Supporter.</param>
	public static void create(GameObject parent ,GameObject target,Supporter supporter)
	{
		GameObject load = PrefabFactory.create("Prefabs/UI/UI_SupportSelectItem", "UI_SupportSelectItem", parent);
		UI_SupportSelectItem script = load.GetComponent<UI_SupportSelectItem>();
		script.Target = target;

		script.setSupporter(supporter, true);
	}

	private void Update()
	{
		if(IsUpdateTimeValue){

			updateTimeValue();

		}
	}

	/// <summary>
	/// サポーターをset
	/// </summary>
	/// <param name="supporter">サポーター情報</param>
	public void setSupporter(Supporter supporter, bool isGetSkill)
	{
		SupporterData = supporter;

		// Old skill contents are cleared only when a new list will be fetched; the redraw after
		// recovery passes false and keeps the skills already shown.
		if (isGetSkill)
		{
			for (int i = 0; i < skill.Length; i++)
			{
				MenuHelper.releaseSupportSkill(skill[i]);
			}
		}

		name.text = Localization.Get(supporter.Name);
		SupporterName = name.text;

		level.text = string.Format(Localization.Get("Label_Menu_Mission_Supporter_Level"), supporter.Level);
		// This first text uses the clock fields of SortieTime itself; while the countdown is
		// active, Update overwrites it with the remaining time.
		sortieSliderTime.text = string.Format(Localization.Localize("Label_Menu_Mission_Supporter_SortieSliderTime"), supporter.SortieTime.Hour, supporter.SortieTime.Minute, supporter.SortieTime.Second);

		// A SortieTime later than the game clock means the supporter is still out: the filter and
		// countdown are shown, the skills are hidden, and Update starts ticking.
		if (supporter.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow)
		{

			sortie.text = Localization.Localize("Label_Menu_Mission_Supporter_NotSortie");

			sortieSliderTime.gameObject.SetActive(true);
			sortieFilter.SetActive(true);
			foreach (GameObject skill in skillObjects)
			{
				skill.SetActive(false);
			}
			IsUpdateTimeValue = true;
		}
		else
		{
			sortie.text = Localization.Localize("Label_Menu_Mission_Supporter_Sortie");

			sortieSliderTime.gameObject.SetActive(false);
			sortieFilter.SetActive(false);
			foreach (GameObject skill in skillObjects)
			{
				skill.SetActive(true);
			}

			IsUpdateTimeValue = false;
		}

		AssetBundleHelper.Instance.loadIcon(icon, supporter);

		if (isGetSkill) {
			RequestHelper.getSupporterSkillList (this, supporter.SupporterId);
		}
	}

	private void updateTimeValue()
	{
		// Example: SortieTime 12:30:00 and now 12:00:15 give 0:29:45, formatted as hours 0,
		// minutes 29, seconds 45. Once the time passes, the entry switches to the available state
		// and stops the per-frame updates.
		if(SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow){
			var diffTime = SupporterData.SortieTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
			SortieDiffSpan = diffTime;
			sortieSliderTime.text = string.Format(Localization.Get("Label_Menu_Mission_Supporter_SortieSliderTime"), diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
		}else{

			sortieSliderTime.gameObject.SetActive(false);
			sortieFilter.SetActive (false);
			foreach (var skill in skillObjects) 
			{
				skill.SetActive (true);
			}

			sortie.text = Localization.Localize("Label_Menu_Mission_Supporter_Sortie");
			IsUpdateTimeValue = false;
		}

	}

	/// <summary>
	/// 所持スキルの取得通知からバウンドするメソッド
	/// </summary>
	public void onGetSupporterSkillList(List<SupporterSkill> list)
	{
		Logger.info ("===onGetSupporterSkillList===");

		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// response that arrives after the entry is gone is dropped.
		if (this == null)
			return;

		// Slots are filled pairwise up to the shorter length: five skills and three slots fill
		// three, and any extra slots stay released.
		for (int i = 0 ; i < list.Count && i < skill.Length; i++)
		{
			Logger.info (string.Format ("skill name is {0}", list [i].Name));
			MenuHelper.setSupportSkill(skill[i], list[i]);
		}
	}

	public void onGetSupporterSkillListFailed()
	{
		Logger.error ("===onGetSupporterSkillListFailed===");
		MenuHelper.processCommonError (218, new CommonErrorHelper.CompleteHandler ((CommonErrorHelper.Type type) => {

			if(type == CommonErrorHelper.Type.Title){
				MenuHelper.changeSceneTitle();
			} 
		}));
	}

	/// <summary>
	/// サポーター選択
	/// </summary>
	public void onClick_Support()
	{
		Logger.info ("On Click Support");

		// Checks the game clock again at click time, so the choice follows the current time and
		// not the label state.
		if (SupporterData.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow) {
			onClick_CanNotSortie ();
		} else {
			Target.SendMessage ("onClick_Supporter", SupporterData);
		}
	}
		
	/// <summary>
	/// 押した時
	/// </summary>
	public void onPress_Support()
	{
		//デバッグ用
		Logger.info ("On Press Support");
		this.IsTap = true;
		PressStartTime = DateTime.Now;
		TapStartPosition = this.gameObject.transform.position;

	}

	/// <summary>
	/// 離した時
	/// </summary>
	public void onRelease_Support()
	{
		//デバッグ用
		Logger.info ("On Release Support");
		this.IsTap = false;

	}

	/// <summary>
	/// 選択できない（外出中）
	/// 外出中をクリックした時の処理
	/// </summary>
	public void onClick_CanNotSortie()
	{
		// Publishes the name and the last computed countdown span through the shared gv instance,
		// so Target can read them there after the message.
		UniqueComponent<gv>.Instance.SelectedSupporterName= SupporterData.Name;
		UniqueComponent<gv>.Instance.SelectedSupporterSortieDiffSpan = SortieDiffSpan;
		Target.SendMessage("onClick_CanNoSortieSupporter",this);
	}


	/// <summary>
	/// リカバリー確認のためのダイアログ情報
	/// </summary>
	public void showShopMessageBox()
	{
		
		// A confirmation calls recoverySupporter without an item, so RecoveryItem becomes null and
		// a success shows the plain message.
		UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.RecoverSupport, new ShopMessageBox.ClickEventHandler(delegate(ShopMessageBox.Selected selected)
		{
			if (selected == ShopMessageBox.Selected.Yes)
			{
				recoverySupporter();
			}
		}));
	}

	/// <summary>
	/// サポーターリカバリー
	/// </summary>
	public void recoverySupporter(Item recoveryItem = null)
	{
		RecoveryItem = recoveryItem;
		RequestHelper.recoverySupporter(this, SupporterData, recoveryItem);
	}
		
	/// <summary>
	/// サポーターリカバリーをした時に通知からバウンドするメソッド
	/// </summary>
	/// <param name="response">サポーターリカバリー通知.</param>
	public void onRecoverySupporter(RecoverySupporterResponse response)
	{
		Logger.info("onRecoverySupporter");
		// The item message appears only when the returned SortieTime is still ahead and an item
		// was used; its counts show before and after one use, for example 3 and 2.
		if (response.Result.SortieTime > UniqueComponent<gv>.Instance.Now.DateTimeNow && RecoveryItem != null) {
			UniqueComponent<IconMessageBox>.Instance.open (string.Empty,
				string.Format(Localization.Get("Menu_Supportn_Recovery_Supporter_NoSortieItemCount")
					, RecoveryItem.Count
					, RecoveryItem.Count - 1),  IconMessageBox.Kind.Ok);
			UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Material,RecoveryItem,RecoveryItem.Rarity,RecoveryItem.IconBackground);
			UniqueComponent<IconMessageBox>.Instance.setIconInfo (false, false, false, false);
			UniqueComponent<IconMessageBox>.Instance.setTopMessage (string.Format (Localization.Get ("Menu_Supportn_Recovery_Supporter_NoSortieMessage")
				, Localization.Get (response.Result.Name)
				, RecoveryItem.EffectValue/60
			));
		} else {
			UniqueComponent<MessageBox>.Instance.open (string.Empty, Localization.Get ("Menu_Supportn_Recovery_Supporter"),  MessageBox.Kind.Ok);
		}
		// Redraws with the returned data without refetching skills, then forwards the same data to
		// Target.
		setSupporter(response.Result, false);
		Target.SendMessage("onRecoverySupporter", response.Result);
	}

	public void onRecoverySupporterFailed(int errorCode)
	{
		// Closes the loading indicator and the shop dialog before any error message opens.
		UniqueComponent<NowLoading>.Instance.hide();
		UniqueComponent<ShopMessageBox>.Instance.close();

		Logger.info("onRecoverySupporterFailed");
		// Two codes get their own message; every other code goes to the common error flow, where
		// Retry resends with the same RecoveryItem.
		switch (errorCode)
		{
		case 39:
			UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Gem_Not_Enough"),  MessageBox.Kind.Ok);
			break;
			
		case 265:
			UniqueComponent<MessageBox>.Instance.open ("Failed", string.Format(Localization.Get ("Error_Supporter_Already_Standby"), Localization.Get(SupporterData.Name)),  MessageBox.Kind.Ok);
			// For this code Target is still told of a recovery, using the data this entry already
			// holds.
			Target.SendMessage("onRecoverySupporter", SupporterData);
			break;
			
		default:
			MenuHelper.processCommonError (errorCode, new CommonErrorHelper.CompleteHandler ((CommonErrorHelper.Type type) => {
				if (type == CommonErrorHelper.Type.Title) {
						MenuHelper.changeSceneTitle();
				} else if (type == CommonErrorHelper.Type.Retry) {
					recoverySupporter(RecoveryItem);
				}
			}));
			break;
		}
	}
}
