/*
 * Holds the tutorial's menu screens, keyed by GameObject name, and switches between them one at a
 * time. select leaves the current menu through its onLeave; that callback clears CurrentMenuName
 * and enters the requested menu. finish leaves the current menu without entering another. The
 * shared UI parts uiCommon and commonMenu start hidden and are handed to callers through getters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアルのメニューを管理する
/// </summary>
public class TutorialMenuController : UniqueComponent<TutorialMenuController> {
	/*  ================================================================================
		Constant field
	================================================================================ */
#region 
	#pragma warning disable 0169, 0414, 0219
#endregion
	
	
	/*  ================================================================================
		Enum
	================================================================================ */
#region 
#endregion
	
	
	/*  ================================================================================
		instance field
	================================================================================ */
#region 
	/// <summary>
	/// UIを管理する共通のUIパーツ
	/// </summary>
	[SerializeField]
	private UI_TutorialUICommon uiCommon = null;
	
	/// <summary>
	/// UIを管理する共通のUIパーツ
	/// </summary>
	[SerializeField]
	private UI_TutorialCommonMenu commonMenu = null;
	
	/// <summary>
	/// メニューリスト
	/// </summary>
	[SerializeField]
	private List<TutorialMenuContents> menuList = null;
	
	/// <summary>
	/// メニューのノード（メニュー名がキー）
	/// </summary>
	private Dictionary<string, TutorialMenuContents > menuNode = new Dictionary<string, TutorialMenuContents >();
#endregion
	
	
	/*  ================================================================================
		properties
	================================================================================ */
#region
	private string CurrentMenuName
	{
		// Null until a menu has been entered, and null again after leaving one; select and finish
		// branch on that.
		get;
		set;
	}
#endregion
	
	
	/*  ================================================================================
		Function
	================================================================================ */
#region
	#pragma warning restore
	
	/**
	 *  初期化
	 */
	protected override void initialize() {
		this.CurrentMenuName = null;
		
		this.uiCommon.gameObject.SetActive( false );
		this.commonMenu.gameObject.SetActive( false );
		
		foreach ( TutorialMenuContents menuContents in this.menuList ) {
			// Dictionary.Add throws on a repeated key, so every entry in menuList needs a distinct
			// GameObject name.
			this.menuNode.Add( menuContents.gameObject.name, menuContents );
			
			// デバックで表示する場合があるので、ここで非表示にしてます
			menuContents.gameObject.SetActive( false );
		}
	}
	
	/**
	 *  Use this for initialization
	 */
	private void Start() {
	}
	
	/**
	 *  メニューを選択
	 *  @params : [ string name : 選択するメニューの名前 ]
	 *  @return : [ void : なし ]
	 */
	public void select( string name ) {
		Logger.info( "TutorialMenuController.select() name=" + name );
		
		// 進行状況を設定する
		UniqueComponent<UI_Tutorial>.Instance.startProgress( name );
		
		// Selecting the menu that is already current does nothing beyond the progress update
		// above.
		if ( this.CurrentMenuName != name ) {
			// 最初は、CurrentMenuNameはnullが入っている
			if ( this.CurrentMenuName != null ) {
				// The next menu is entered from inside the onLeave callback. The base
				// TutorialMenuContents.onLeave invokes that callback at once, after hiding the
				// shared UI and this menu.
				this.menuNode[ this.CurrentMenuName ].onLeave(
					() => {
						this.CurrentMenuName = null;
						this.onEnterNextMenu( name );
					}
				);
			}
			else {
				this.onEnterNextMenu( name );
			}
		}
	}
	
	/**
	 *  メニューを遷移
	 *  @params : [ string name : 遷移するメニューの名前 ]
	 *  @return : [ void : なし ]
	 */
	private void onEnterNextMenu( string name ) {
		// An unknown name is ignored. After a leave, this keeps CurrentMenuName null, so no menu
		// is current.
		if ( !this.menuNode.ContainsKey( name ) ) {
			return;
		}
		this.CurrentMenuName = name;
		
		// The base onEnter invokes its handler straight away, so an empty callback is passed here.
		this.menuNode[ this.CurrentMenuName ].onEnter(
			() => {
			}
		);
	}
	
	/**
	 *  UIを管理するコンポーネントを取得する
	 *  @params : [ void : なし ]
	 *  @return : [ UI_TutorialUICommon : UIを管理するコンポーネント ]
	 */
	public UI_TutorialUICommon getUICommon() {
		return this.uiCommon;
	}
	
	/**
	 *  UIを管理するコンポーネントを取得する
	 *  @params : [ void : なし ]
	 *  @return : [ UI_TutorialCommonMenu : UIを管理するコンポーネント ]
	 */
	public UI_TutorialCommonMenu getCommonMenu() {
		return this.commonMenu;
	}
	
	/**
	 *  現在のメニューを取得する
	 *  @params : [ void : なし ]
	 *  @return : [ TutorialMenuContents : UIを管理するコンポーネント ]
	 */
	public TutorialMenuContents getCurrentMenu() {
		// Valid only while a menu is current; a null CurrentMenuName makes the dictionary lookup
		// throw.
		return this.menuNode[ this.CurrentMenuName ];
	}
	
	/**
	 *  チュートリアルを終了する
	 *  @params : [ void : なし ]
	 *  @return : [ void : なし ]
	 */
	public void finish() {
		this.uiCommon.gameObject.SetActive( false );
		this.commonMenu.gameObject.SetActive( false );
		
		// With no current menu, finish only hides the shared UI parts.
		if ( this.CurrentMenuName != null ) {
			this.menuNode[ this.CurrentMenuName ].onLeave(
				() => {
					this.CurrentMenuName = null;
				}
			 );
		}
	}
#endregion

}
