/*
 * Language screen that shows the current language's localized name and switches Localization
 * between two fixed languages.
 */
using UnityEngine;
using UnityLibs;

public class UI_OthersLanguage : MenuContents
{
	#region SerializeField
	[SerializeField]
	private UILabel selectedLanguage;
	#endregion

	#region onEnter
	//オーバーライド　開始時の挙動
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
		
		this.setData();
		
		this.startFadeIn();
	}
	#endregion
	
	/// <summary>
	/// The label key is built from the stored setting, so English gives
	/// Label_Common_Language_English.
	/// </summary>
	private void setData ()
	{
		this.selectedLanguage.text = Localization.Get("Label_Common_Language_" + GameSetting.LocalizationLanguage);
	}
	
	#region イベント処理
	public void onClick_Japanese () {
		// The setting is stored first, then applied to Localization, then shown, so the label
		// reads the new language.
		GameSetting.LocalizationLanguage = "Japanese";
		Localization.language = GameSetting.LocalizationLanguage;
		this.setData();
	}
	
	public void onClick_English () {
		GameSetting.LocalizationLanguage = "English";
		Localization.language = GameSetting.LocalizationLanguage;
		this.setData();
	}
	
	//ボタン「戻る」が押された時に呼ばれる
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		UniqueComponent<MenuController>.Instance.back();
	}
	#endregion
}
