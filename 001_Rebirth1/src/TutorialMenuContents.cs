using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// チュートリアルのメニュー項目の表示関連の親クラス
/// </summary>
public class TutorialMenuContents : MyMonoBehaviour {
	/// <summary>
	/// ハンドラ
	/// </summary>
	public delegate void CompleteEventHandler();
	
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
	/// フィルター
	/// </summary>
	[SerializeField]
	protected List<GameObject> filters = null;
	
	/// <summary>
	/// 説明
	/// </summary>
	[SerializeField]
	protected GameObject explanation = null;
#endregion
	
	
	/*  ================================================================================
		properties
	================================================================================ */
#region
	/// <summary>
    /// 有効にするのか無効にするのか
    /// </summary>
    public bool Enable {
        set {
            // Write-only: menus are shown or hidden by assigning this, never read back through it.
            base.activate( value );
        }
    }
	
	/// <summary>
	/// ハンドラ
	/// </summary>
	public CompleteEventHandler Handler {
		get;
		set;
	}
	
	/// <summary>
	/// 進行状況（０からスタートする）
	/// </summary>
	protected int Step {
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
	 *  チュートリアルメニューに入った時に行う
	 *  @params : [ CompleteEventHandler handler : 終了時のイベント ]
	 *  @return : [ void : なし ]
	 */
	public virtual void onEnter( CompleteEventHandler handler ) {
		this.Enable = true;
		
		UniqueComponent<UI_Tutorial>.Instance.showStep( true );	// ステップを表示
		
		this.Step = 0;
		this.Handler = handler;
		
		// The handler runs synchronously before onEnter returns, so Step and Handler are already
		// reset when it fires.
		this.Handler();
	}
	
	/**
	 *  チュートリアルメニューから出る時に行う
	 *  @params : [ CompleteEventHandler handler : 終了時のイベント ]
	 *  @return : [ void : なし ]
	 */
	public virtual void onLeave( CompleteEventHandler handler ) {
		UniqueComponent<UI_Tutorial>.Instance.hideIconFinger();
		
		// どのメニューでも基本非表示にする必要があるので、ここで非表示にする
		UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().Enable = false;
		UniqueComponent<TutorialMenuController>.Instance.getUICommon().Enable = false;
		this.Enable = false;
		
		this.Handler = handler;
		// The leave callback replaces Handler and runs before onLeave returns;
		// TutorialMenuController.select relies on this to enter the next menu within the same
		// call.
		this.Handler();
	}
	
	/**
	 *  フィルターを設定する（指定したボタン以外を無効化する）
	 *  @params : [ int enableButtonIndex : 有効化するボタンのインデックス ]
	 *  @return : [ void : なし ]
	 */
	public virtual void setEnableButtonFilters( int enableButtonIndex ) {
		this.Enable = true;
		
		for ( int i = 0; i < this.filters.Count; i++ ) {
			// Every filter except the one at enableButtonIndex is shown. An index outside
			// 0..Count-1 leaves all filters shown.
			this.filters[ i ].SetActive( i != enableButtonIndex );
		}
	}
	
	/**
	 *  フィルターを設定する（指定したボタン以外を無効化する）
	 *  @params : [ List<int> enableButtonIndexList : 有効化するボタンのインデックスリスト ]
	 *  @return : [ void : なし ]
	 */
	public virtual void setEnableButtonFilters( List<int> enableButtonIndexList ) {
		this.Enable = true;
		
		for ( int i = 0; i < this.filters.Count; i++ ) {
			bool isSelf = true;	// 自分か
			
			// isSelf ends true only when i is absent from the list. An empty list shows every
			// filter, and duplicate indices change nothing.
			foreach ( int index in enableButtonIndexList ) {
				// 無効化するボタンのインデックスが自分自身の場合
				if ( i == index ) {
					isSelf = false;
				}
			}
			
			this.filters[ i ].SetActive( isSelf );
		}
	}
	
	/**
	 *  フィルターを設定する（指定したボタンを全て有効か無効にする）
	 *  @params : [ bool enable : 有効にするかどうか ]
	 *  @return : [ void : なし ]
	 */
	public virtual void setActiveButtonFilters( bool enable ) {
		this.Enable = true;
		
		for ( int i = 0; i < this.filters.Count; i++ ) {
			this.filters[ i ].SetActive( enable );
		}
	}
	
	/**
	 *  フィルターを設定する（指定したボタンを有効か無効にする）
	 *  @params : [ int enableFilterButtonIndex : 有効にするフィルターボタンのインデックス
					bool enable : 有効にするかどうか ]
	 *  @return : [ void : なし ]
	 */
	public virtual void setActiveButtonFilter( int enableFilterButtonIndex, bool enable ) {
		// Unlike the other setters, this does not set Enable, and an index outside 0..Count-1
		// throws ArgumentOutOfRangeException.
		this.filters[ enableFilterButtonIndex ].SetActive( enable );
	}
	
	
	/**
	 *  フィルターのレイアウトを取得（ボタンの作成に使用する）
	 *  @params : [ int filterIndex : フィルターインデックス ]
	 *  @return : [ GameObject : フィルターにあるレイアウトのゲームオブジェクト ]
	 */
	public GameObject getFilterObjectParent( int filterIndex ) {
		// The filter must have a parent transform; a root-level filter makes this throw.
		return this.filters[ filterIndex ].transform.parent.gameObject;
	}

	
	/**
	 *  説明の表示、非表示
	 *  @params : [ bool enable : 表示か非表示 ]
	 *  @return : [ void : なし ]
	 */
	public virtual void setActiveExplanation( bool enable ) {
		if ( this.explanation != null ) {
			this.explanation.SetActive( enable );
		}
	}
#endregion	
	

}
