/*
 * Edits the player's self-introduction. onEnter registers onClick_Back as the shared back handler
 * and loads the current introduction into the input, and the input's submit handler strips line
 * breaks and cuts the text to maxCommentLength. Decide sends the text through RequestHelper with
 * this screen as the listener. The server's answer comes back through the two listener methods:
 * success returns to the previous menu, and failure shows an error or hands the code to the common
 * error handling.
 */
using UnityEngine;
using Rebirth1.Network;
using UnityLibs;

public class UI_OthersChangeComment : MenuContents
		, ChangeSelfIntroductionListener.IEventListener
{
	#region SerializeField
	[SerializeField]
	private UIInput comment;
	
	/// <summary>
	/// Default 20, which the inspector can override; a 25-character entry keeps its first 20
	/// characters.
	/// </summary>
	[SerializeField]
	private int maxCommentLength = 20;		// サーバ側と揃える
	#endregion


	#region onEnter
	//オーバーライド　開始時の挙動
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
		
		this.comment.value = UniqueComponent<gv>.Instance.My.Introduction;
		
		this.startFadeIn();
	}
	#endregion	
	
	
	#region イベント処理
	//テキストボックスが変更された
	public void onSubmit_InputComment()
	{
		// Removes every CR and LF, so a pasted "ab\r\ncd" becomes "abcd" before the length check.
		comment.value = comment.value.Replace("\r",string.Empty).Replace("\n",string.Empty);
		
		if(comment.value.Length > maxCommentLength){
			comment.value = comment.value.Substring(0,maxCommentLength);
		}
	}
	
	//ボタン「決定」が押された時に呼ばれる
	public void onClick_Decide()
	{
		Logger.info("Click => Decide");

		this.changeSelfIntroduction ();
	}

	/// <summary>
	/// Also called by the Retry path of onChangeSelfIntroductionFailed. Text that trimStringSpace
	/// reduces to nothing is not sent; the user sees the empty-input error and the field is
	/// cleared. Other text is sent as typed, untrimmed.
	/// </summary>
	private void changeSelfIntroduction ()
	{
		if (MenuHelper.trimStringSpace(this.comment.value).Length > 0)
		{
			RequestHelper.changeSelfIntroduction (this, this.comment.value);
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
			
			this.comment.value = string.Empty;
		}
	}
	
	//ボタン「元に戻す」が押された時に呼ばれる
	public void onClick_Restore()
	{
		Logger.info("Click => Restore");
		// Discards the edit by reloading the introduction held in gv.
		this.comment.value = UniqueComponent<gv>.Instance.My.Introduction;
	}
	
	//ボタン「戻る」が押された時に呼ばれる
	public void onClick_Back()
	{
		Logger.info("Click => Back");
		UniqueComponent<MenuController>.Instance.back();
	}
	
	//ChangeSelfIntroductionListener.IEventListener
	public void onChangeSelfIntroduction (ChangeSelfIntroductionResponse response)
	{
		Logger.info("===onChangeSelfIntroduction===");
		
		UniqueComponent<MenuController>.Instance.back();
	}
	
	//ChangeSelfIntroductionListener.IEventListener
	public void onChangeSelfIntroductionFailed (int errorCode)
	{
		Logger.error("===onChangeSelfIntroductionFailed===");
		// Codes 11, 43, 227 and 231 each open an OK box with their own localized text, with 227
		// reusing the empty-input message. Any other code goes to processCommonError, where Title
		// returns to the title scene, Retry resends the current field value and other types do
		// nothing.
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
                            this.changeSelfIntroduction();
						}
					}
				);
				break;
		}
	}
	#endregion
}
