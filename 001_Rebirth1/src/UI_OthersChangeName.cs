/*
 * Edits the player's name. onEnter registers the back handler, loads the current name, enables the
 * decide button and hides its filter. Both the change handler and Decide strip line breaks and cut
 * the text to maxNameLength. Decide then sends it through RequestHelper with this screen as the
 * listener, and the answer arrives through onChangeName, which returns to the previous menu, or
 * onChangeNameFailed.
 */
using UnityEngine;
using Rebirth1.Network;
using UnityLibs;

public class UI_OthersChangeName : MenuContents
		, ChangeNameListener.IEventListener
{
	#region SerializeField
	[SerializeField]
	private UIInput name;
	
	[SerializeField]
	private UIButton decideButton;
	
	[SerializeField]
	private GameObject decideFilter;
	
	/// <summary>
	/// Default 11, overridable in the inspector; a 15-character name keeps its first 11 characters.
	/// </summary>
	[SerializeField]
	private int maxNameLength = 11;			// サーバ側と揃える
	#endregion
	
	#region onEnter
	//オーバーライド　開始時の挙動
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
		
		this.name.value = UniqueComponent<gv>.Instance.My.Name;
		
		this.decideButton.enabled = true;
		this.decideFilter.SetActive(false);
		
		this.startFadeIn();
	}
	#endregion
	
	#region イベント処理
	//テキストボックスが変更された
	public void onChange_Name()
	{
		name.value = name.value.Replace("\r", string.Empty).Replace("\n", string.Empty);
		
		if (name.value.Length > maxNameLength)
		{
			name.value = name.value.Substring(0, maxNameLength);
		}
	}
	
	//ボタン「決定」が押された時に呼ばれる
	public void onClick_Decide()
	{
		// Decide repeats the cleanup itself, so the value sent respects the limit even if
		// onChange_Name did not run for the last edit.
		name.value = name.value.Replace("\r", string.Empty).Replace("\n", string.Empty);
		
		if (name.value.Length > maxNameLength)
		{
			name.value = name.value.Substring(0, maxNameLength);
		}
		
		// A field that is empty after cleanup, such as a lone newline, returns here without any
		// message. A non-empty field that trimStringSpace reduces to nothing reaches changeName
		// instead, which shows the error and clears it.
		if (name.value == string.Empty)
		{
			return;
		}
		
		Logger.info("Click => Decide");

		this.changeName ();
	}

	/// <summary>
	/// Also the Retry target of onChangeNameFailed; it resends whatever the field holds at that
	/// moment.
	/// </summary>
	private void changeName ()
	{
		if (MenuHelper.trimStringSpace(this.name.value).Length > 0)
		{
			RequestHelper.changeName (this, this.name.value);
		}
		else
		{
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Error_Message"),
				Localization.Get("Error_Input_String_Empty"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_MessageBox_Yes",
				"Label_MessageBox_No"
			);
			
			this.name.value = string.Empty;
		}
	}
	
	//ボタン「元に戻す」が押された時に呼ばれる
	public void onClick_Restore()
	{
		Logger.info("Click => Restore");
		this.name.value = UniqueComponent<gv>.Instance.My.Name;
	}
	
	//ボタン「戻る」が押された時に呼ばれる
	public void onClick_Back()
	{
		Logger.info("Click => Back");
		UniqueComponent<MenuController>.Instance.back();
	}
	
	//ChangeNameListener.IEventListener
	public void onChangeName (ChangeNameResponse response)
	{
		Logger.info("===onChangeName===");
		
		UniqueComponent<MenuController>.Instance.back();
	}
	
	//ChangeNameListener.IEventListener
	public void onChangeNameFailed (int errorCode)
	{
		Logger.error("===onChangeNameFailed===");
		// Codes 11, 43, 227 and 231 each open an OK box with their own localized error text. Any
		// other code goes to processCommonError, where Title switches to the title scene, Retry
		// calls changeName again and any other type does nothing.
		switch (errorCode)
		{
			case 11:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Ng_Word_Failed"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
				);
				break;
				
			case 43:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Stamina_Update_Failed"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
				);
				break;
				
			case 227:
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Input_String_Empty"),
					MessageBox.Kind.Ok,
					null,
					MessageBox.Selected.No,
					"Label_MessageBox_Ok",
					"Label_MessageBox_Yes",
					"Label_MessageBox_No"
				);
				break;

			case 231:
				UniqueComponent<MessageBox>.Instance.open(
   					Localization.Get("Error_Message"),
   					Localization.Get("Error_Invalid_Word"),
   					MessageBox.Kind.Ok,
   					null,
   					MessageBox.Selected.No,
   					"Label_MessageBox_Ok",
   					"Label_MessageBox_Yes",
   					"Label_MessageBox_No"
   					);
				break;

			default:
				MenuHelper.processCommonError(
					errorCode,
					delegate(CommonErrorHelper.Type type)
					{
						if (type == CommonErrorHelper.Type.Title)
						{
							MenuHelper.changeSceneTitle();
						}
						else if (type == CommonErrorHelper.Type.Retry)
						{
                            this.changeName();
						}
					}
				);
				break;
		}
	}
	#endregion
}
