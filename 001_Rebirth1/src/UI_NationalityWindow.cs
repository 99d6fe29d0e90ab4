/*
 * Lets the player change nationality. Enabling the window requests the country list; the reply
 * fills a popup and a name-to-id map and preselects the player's current country by name.
 * Confirming in a Yes/No box sends the id mapped to the selected name; success shows a message and
 * closes the window, and failure is handled by error code.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_NationalityWindow : MyMonoBehaviour, ChangeNationalityListener.IEventListener, GetNationalityListListener.IEventListener {

	// 国籍選択
	[SerializeField]
    private UIPopupList NationalityPopup;
	
	[SerializeField]
    private UILabel NationalityLabel;

	private string selectedNationality;
	/// <summary>
	/// Maps each country's display name to its id; names are the popup items and ids are what the
	/// request sends.
	/// </summary>
	private Dictionary<string,string> nationalityList;

	void OnEnable() {

		RequestHelper.getNationalityList(this);	// 国リスト取得要求
	
	}

	public void onClick_ChangeNationality() {
		
		Logger.info("Click => ChangeNationality");

		UniqueComponent<MessageBox>.Instance.open(
			Localization.Get("Caption_ChangeNationality"),
			string.Format(Localization.Get("Message_ChangeNationality"), this.selectedNationality.ToString()),
			MessageBox.Kind.YesNo,

			delegate(MessageBox.Selected selected) {

			if (MessageBox.Selected.Yes == selected) {
					ChangeNationality ();
			} 
		},
			MessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Confirm_ChangeNationality_Yes",
			"Label_Menu_Cancel"
		);
	}

	private void ChangeNationality() {
		// Looks up the id by the selected name, so a name not in the map throws
		// KeyNotFoundException.
		RequestHelper.changeNationality(this, this.nationalityList[this.selectedNationality.ToString()]);
	}

	// 戻る
	public void onClick_CancelNationality() {
		Logger.info("Click => CancelNationality");
		
		// ウィンドウ閉じる
		gameObject.SetActive(false);
	}

	// 国切り替え時のイベント
	public void onChange_Nationality() {
		this.selectedNationality = this.NationalityPopup.GetComponent<UIPopupList>().value;
		this.NationalityLabel.text = this.selectedNationality;
		Logger.info("Select Nationality => " + this.selectedNationality);
	}

	// 国リスト取得
	public void onGetNationalityList(List<Nationality> list) {
		Logger.info("===call onGetNationality===");

		List<string> nationalityName = new List<string>();
		Dictionary<string,string> nationality = new Dictionary<string, string> ();

		foreach(Nationality n in list) {
			// Dictionary.Add throws on a repeated name, so the list needs unique names.
			nationality.Add (n.Name, n.Id);
			nationalityName.Add (n.Name);

			// The label is set only when a name equals the player's current nationality; otherwise
			// it keeps its earlier text.
			if(n.Name == UniqueComponent<gv>.Instance.My.Nationality) {
				NationalityLabel.text = n.Name;
			}

		}

		// The initial selection is whatever the label shows.
		this.selectedNationality = NationalityLabel.text;
		NationalityPopup.items = nationalityName;
		this.nationalityList = nationality;

	}

	public void onGetNationalityListFailed() {
		Logger.info("===call onGetNationalityFailed===");
		// Reports a list failure with code 0 and takes no action on the result.
		MenuHelper.processCommonError(0, delegate(CommonErrorHelper.Type type) {
		});
	}

    public void onChangeNationality(ChangeNationalityResponse response) {
		Logger.info("===call onChangeNationality===");

        UniqueComponent<MessageBox>.Instance.open(
			Localization.Get("Caption_ChangeNationality_Success"),
			string.Format(Localization.Get("Message_ChangeNationality_Success"), this.selectedNationality.ToString()),
			MessageBox.Kind.Ok
		);
		gameObject.SetActive(false);
    }

    public void onChangeNationalityFailed(int errorCode) {
		Logger.info("===call onChangeNationalityFailed===");
		
		switch (errorCode) {
		// Code 43 shows its own message; any other code goes to the common error handler, where
		// Retry resends the same change.
		case 43:
			
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Error_Message"),
				Localization.Get("Error_Stamina_Update_Failed"),
				MessageBox.Kind.Ok
			);
			break;
		default:
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if(type == CommonErrorHelper.Type.Title) {	
					MenuHelper.changeSceneTitle();	// タイトルへ遷移
				} else if(type == CommonErrorHelper.Type.Retry) {
					ChangeNationality();
				}
			});
			break;
		}
    }
}
