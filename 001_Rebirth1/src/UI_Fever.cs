/*
 * Shows the player's fever state: a friend count, a gauge filled from the fever point total, and a
 * status label with remaining time that Update refreshes every frame from gv. Tapping charge asks
 * for confirmation, then spends crystals through a shop request. On success the display is
 * refreshed, a notice opens, and the optional target receives onChargeFeverGauge with the
 * response's great-success probability. Known failure codes show a message; other errors go to the
 * common handler, which may retry the same request.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using GameEnum;

public class UI_Fever : MyMonoBehaviour, UseCrystalListener.IEventListener {
	[SerializeField] private UILabel feverFriendLabel;
	[SerializeField] private UILabel feverGaugeLabel;
	[SerializeField] private UISlider feverGaugeSlider;
	[SerializeField] private GameObject feverLimitTime;
	
	private const int UseGem = 1;
	
	private GameObject Target { get; set; }
	
	private string fever;
	private string notFever;
	
	//情報を元にフィーバーの内容を更新する。
	void Update (){
		if (UniqueComponent<gv>.Instance.MyFeverInfo.isFever()) {
			feverGaugeLabel.text = fever;
			feverLimitTime.GetComponent<UILabel>().text
				= string.Format(Localization.Get("Label_UI_Fever_Gauge_Limit_Time"),
				                UniqueComponent<gv>.Instance.MyFeverInfo.getFeverSpanString());
			feverLimitTime.gameObject.SetActive(true);
		} else {
			feverGaugeLabel.text = notFever;
			feverLimitTime.GetComponent<UILabel>().text
				= string.Format(Localization.Get("Label_UI_Fever_Gauge_Limit_Time"),
				                UniqueComponent<gv>.Instance.MyFeverInfo.getFeverSpanString());
			// Outside fever, the time text is still rebuilt but its object is hidden.
			feverLimitTime.gameObject.SetActive(false);
		}
	}
	
	//フィーバー表示部品を生成し、現在の状態を反映させるメソッド
	public static void create( GameObject parent, Vector3 pos, GameObject target = null ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_Fever", "UI_Fever", parent);
		UI_Fever script = obj.GetComponent<UI_Fever>();
		
		obj.transform.localPosition = pos;
		script.setFeverStatus();
		// Target may be null; onUseCrystal checks it before sending.
		script.Target = target;
	}
	
	//フィーバーのアップデートの際に表示する内容を操作するメソッド
	public void setFeverStatus () {
		feverFriendLabel.text = string.Format(Localization.Get("Label_UI_Fever_Friend"), UniqueComponent<gv>.Instance.MyFeverInfo.FriendCount.ToString());
		// The point total is divided by 10000 to give the slider value, so 2500 points fill a
		// quarter of the gauge.
		feverGaugeSlider.value = UniqueComponent<gv>.Instance.MyFeverInfo.Point / 10000f;
		fever = Localization.Get("Label_UI_Fever_Gauge_Fever");
		notFever = Localization.Get("Label_UI_Fever_Gauge_Normal");
	}
	
	public void onClick_ChargePoint() {
		Logger.info ("Click => Custom_ChargePoint");
		
		UniqueComponent<MessageBox>.Instance.open(
			Localization.Get("Caption_UI_Fever_Check"),
			string.Format(Localization.Get("Message_UI_Fever_Check"),
			              UseGem, UniqueComponent<gv>.Instance.My.Crystal, UniqueComponent<gv>.Instance.My.Crystal-UseGem),
			MessageBox.Kind.YesNo,
			delegate (MessageBox.Selected selected) {
				if(selected == MessageBox.Selected.Yes) {
					useCrystall();
				}
			},
			okText: "Label_MessageBox_Ok",
			yesText: "Confirm_UI_Fever_Check_Yes",
			noText: "Label_Menu_Cancel");
	}
	
	private void useCrystall() {
		// Shop.ChargeFeverGauge names the purchase, and the result comes back to this object as a
		// crystal listener.
		RequestHelper.useCrystal (this, Shop.ChargeFeverGauge, null);
	}
	
	public void onUseCrystal(UseCrystalResponse response) {
		Logger.info ("===call onExtendFriend===");
		
		setFeverStatus();
		
		UniqueComponent<MessageBox>.Instance.open(
			Localization.Get("Caption_UI_Fever_Invoke"),
			Localization.Get("Message_UI_Fever_Invoke"),
			MessageBox.Kind.Ok);
		
		if( Target != null){ Target.SendMessage("onChargeFeverGauge", response.GreatSuccessProb );}
	}
	
	public void onUseCrystalFailed(int errorCode) {
		Logger.error("===call onExtendFriendFailed===");
		
		switch (errorCode) {
		case ErrorCode.Error_Crystal_Not_Enough:
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Error_Message"),
				Localization.Get("Error_Crystal_Not_Enough"),
				MessageBox.Kind.Ok);
			break;
		case ErrorCode.Error_Shop_Not_Exist:
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Error_Message"),
				Localization.Get("Error_Shop_Not_Exist"),
				MessageBox.Kind.Ok);
			break;
		default:
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if(type == CommonErrorHelper.Type.Title) {
					MenuHelper.changeSceneTitle();
				}
				else if(type == CommonErrorHelper.Type.Retry) {
					useCrystall();
				}
			});
			break;
		}
	}
}
