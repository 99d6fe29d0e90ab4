using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;
using UnityLibs;

/// <summary>
/// カスタム装備
/// </summary>
public class CustomEquipment : UniqueComponent<CustomEquipment> {
	/*	================================================================================
		Constant field
	 	================================================================================ */
#region
	#pragma warning disable 0169, 0414, 0219
	#pragma warning restore
#endregion	
	
	/*	================================================================================
		Enum
	 	================================================================================ */
#region
#endregion	
	
	/*	================================================================================
		instance field
	 	================================================================================ */
#region
	/// <summary>
	/// スクロールビュー
	/// </summary>
	[SerializeField]
	private GameObject scrollView = null;
	
	/// <summary>
	/// 武器・車体を設置する親
	/// </summary>
	[SerializeField]
	private GameObject parent = null;
#endregion
	
	
	/*	================================================================================
		properties
	 	================================================================================ */
#region	
	private CompleteCallback Callback {
		get;
		set;
	}
#endregion
	
	
	/*	================================================================================
		delegate
	 	================================================================================ */
#region
	public delegate void CompleteCallback();
#endregion


	/*	================================================================================
		Function
	 	================================================================================ */
#region
	/**
	 *	Use this for initialization
	 */
	private void Start() {
		// Starts hidden; open() is the only path that shows it.
		this.deactivate();
	}
	
	/**
	 *	カスタム装備を開く
	 *	@params : [ ComleteCallback callback : トランジション終了時にやる処理 ]
	 *	@return : [ void : なし ]
	 */
	public void open( CompleteCallback callback = null ) {
		this.activate( true );
		this.setData();
		
		// Replaced on every open, so open() without an argument drops any earlier callback.
		this.Callback = callback;
	}
	
	/**
	 *	カスタム装備を閉じる
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	public void close() {
		// Each call starts its own run, so calling close twice fires the callback twice. Starting
		// it by name allows StopCoroutine("closeCoroutine").
		base.StartCoroutine( "closeCoroutine" );
	}
	 
	/**
	 *	カスタム装備を閉じるコルーチン
	 *	@params : [ void : なし ]
	 *	@return : [ IEnumerator : 自分 ]
	 */
	private IEnumerator closeCoroutine() {
		base.destroyAllChilds( this.parent );
			
		yield return null;
		 
		// Deactivation, resetCustomEquipment and the callback all run one frame after close() was
		// called.
		this.deactivate();
		 
		UniqueComponent<gv>.Instance.resetCustomEquipment();
		 
		// コールバックがある場合はコールバックする
		if ( this.Callback != null ) {
			this.Callback();
		}
	}

	/**
	 *	データを設定
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	private void setData() {
		// 子要素をすべて削除
		base.destroyAllChilds( this.parent );

		// A null list leaves the panel empty rather than failing.
		if ( UniqueComponent<gv>.Instance.CustomEquipmentList != null ) {
			for ( int i = 0; i < UniqueComponent<gv>.Instance.CustomEquipmentList.Count; i++ ) {
				// 装備リストを作成
				var customEquipmentItem = UI_CustomEquipmentItem.create( this.parent, this.gameObject, UniqueComponent<gv>.Instance.CustomEquipmentList[ i ] );
			}	
		}

		// The parent must carry a CustomEquipmentGrid, or the Reposition call below throws.
		NGUIUtils.resetScroll( this.scrollView, this.parent );
		var grid = this.parent.GetComponent<CustomEquipmentGrid>();
		grid.Reposition();
	}
	
	/**
	 *	クリック時
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	public void onClick_Close() {
		Logger.info( "====onClick_Close====" );
		
		this.close();
	}

	/**
	 *	武器利用不可能ボタン
	 *	@params : [ Rebirth1.Model.UnlockWeapon unlockWeapon : アンロック武器 ]
	 *	@return : [ void : なし ]
	 */
	public void onClick_UnlockWeapon( Rebirth1.Model.UnlockWeapon unlockWeapon ) {
		Logger.info( "====onClick_UnlockWeapon====" );
		
		// close only starts the coroutine, so the assignment and menu select below run before the
		// panel is deactivated and before resetCustomEquipment.
		this.close();
		
		UniqueComponent<gv>.Instance.UnlockSelectWeapon = unlockWeapon;
		UniqueComponent<MenuController>.Instance.select( "Menu_Custom_Weapon_Create", true );
	}

	/**
	 *	車体作成ボタン
	 *	@params : [ Rebirth1.Model.UnlockBike unlockBike : アンロックバイク ]
	 *	@return : [ void : なし ]
	 */
	public void onClick_UnlockBike( Rebirth1.Model.UnlockBike unlockBike ) {	
		Logger.info( "====onClick_UnlockBike====" );
		
		this.close();

		UniqueComponent<gv>.Instance.UnlockSelectBike = unlockBike;
		UniqueComponent<MenuController>.Instance.select( "Menu_Custom_Bike_Create", true );
	}

	/**
	 *	武器選択ボタン
	 *	@params : [ Rebirth1.Model.Weapon weapon : 武器 ]
	 *	@return : [ void : なし ]
	 */
	public void onClick_Weapon( Rebirth1.Model.Weapon weapon ) {	
		Logger.info( "====onClick_Weapon====" );
		
		this.close();

		UniqueComponent<gv>.Instance.CustomSelectedWeapon = weapon;
		UniqueComponent<MenuController>.Instance.select( "Menu_Custom_Weapon_Strengthen", true );
	}

	/**
	 *	車体選択ボタン
	 *	@params : [ Rebirth1.Model.Bike bike : 車体 ]
	 *	@return : [ void : なし ]
	 */
	public void onClick_Bike( Rebirth1.Model.Bike bike ) {	
		Logger.info( "====onClick_Bike====" );

		this.close();

		UniqueComponent<gv>.Instance.CustomSelectedBike = bike;
		UniqueComponent<MenuController>.Instance.select( "Menu_Custom_Bike_Strengthen", true );
	}
#endregion
}
