/*
 * Shows a bike's stats before and after an equip choice, either as two full status panels or as
 * one comparison window. create builds the prefab, stores the message target, and then calls
 * setData and setDispType in that order. On its first call, setData builds the two child
 * UI_BikeStatus panels; later calls only refresh them. It also fills the comparison labels from
 * the after-bike, with signed differences from the before-bike. The tab handlers switch which of
 * the three views is active, and the change button hides the screen and hands control back to
 * Target.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Model;
using GameEnum;
using NGUIUtils = UnityLibs.NGUIUtils;

/// <summary>
/// 装備決定時オートバトルステータス比較画面
/// </summary>
public class UI_BikeStatusComparison : MyMonoBehaviour 
{
	[SerializeField]
	private GameObject equipedStatusParent;		// 現在の装備状態
	[SerializeField]
	private GameObject selectedStatusParent;		// 決定時の装備状態

	[SerializeField]
	private GameObject statusComparisonWindow;	// 比較ステータスウィンドウ全体

	/// <summary>
	/// The list is indexed by the integer value of StatusDispType (Before 0, Comparision 1, After
	/// 2), so the tab order set in the inspector must follow the enum order.
	/// </summary>
	[SerializeField]
	private List<UIButton> tabsButtonList;		// 比較ステータスウィンドウ上のタブ
	[SerializeField]
	private UnityEngine.Color selectedButtonColor;		// 選択したボタンの色

	[SerializeField]
	private UILabel name;				// 筐体の名前
	[SerializeField]
	private GameObject icon;			// 筐体のアイコン
	[SerializeField]
	private GameObject iconBackground;	// 筐体アイコンの背景
	[SerializeField]
	private GameObject isEquip;			// 装備中の表示
	[SerializeField]
	private GameObject isProtect;		// 売却ち外マークの表示
	[SerializeField]
	private GameObject isNew;			// NEWマークの表示
	[SerializeField]
	private GameObject isAntiEnemy;		// 敵の退け表示
	[SerializeField]
	private UISprite rarity;			// レアリティ情報
	[SerializeField]
	private UILabel level;				// レベル情報

	[SerializeField]
	private UILabel hitPoint;			// ボディ
	[SerializeField]
	private UILabel hitPointAddValue;
	[SerializeField]
	private UILabel acceleration;		// エンジン
	[SerializeField]
	private UILabel accelerationAddValue;
	[SerializeField]
	private UILabel handling;			// ハンドル
	[SerializeField]
	private UILabel handlingAddValue;
	[SerializeField]
	private UILabel defence;			// 装甲
	[SerializeField]
	private UILabel defenceAddValue;
	[SerializeField]
	private UILabel[] defenceElement;	// 耐性
	[SerializeField]
	private UILabel[] defenceElementAddValue;

	[SerializeField]
	private GameObject overLimitObject;	// 超過してるマークの表示するオブジェクト
	[SerializeField]
	private UILabel overLimitLabel;		// 超過してるマークの超過数を表示するラベル
	[SerializeField]
	private GameObject makoCompositionObject;	// 魔鋼合成済みマークの表示するオブジェクト
	[SerializeField]
	private UILabel makoCompositionLabel;		// 魔鋼合成済みマークの合成枠数を表示するラベル

	/// <summary>
	/// Receives the change message and is passed to both child status panels, so it must be set
	/// before the first setData, which create ensures.
	/// </summary>
	private GameObject Target {get; set;}
	private Bike BeforeBikeData {get; set;}
	private Bike AfterBikeData { get; set; }

	/// <summary>
	/// 現在の状態か決定状態か比較表示かを判別する状態
	/// </summary>
	public enum StatusDispType {
		Before,
		Comparision,
		After
	}

	private StatusDispType DispType {get; set;}

	private GameObject BeforeBikeWindow {get; set;}
	private GameObject AfterBikeWindow {get; set;}

	void Awake()
	{
		// An alpha of zero is taken to mean the colour was left unset in the inspector, so it
		// falls back to opaque yellow.
		if ( selectedButtonColor.a == 0 ) {
			selectedButtonColor = new Color( 1.0f, 1.0f, 0, 1 ); // 黄色
		}
	}

	public static GameObject create( GameObject target, GameObject parent, Bike beforeBikeData, Bike afterBikeData, StatusDispType dispType = StatusDispType.Comparision )
	{
		GameObject o = PrefabFactory.create( "Prefabs/UI/UI_BikeStatusComparison", "UI_BikeStatusComparison", parent, true );
		UI_BikeStatusComparison uinst = o.GetComponent< UI_BikeStatusComparison >();
		// Target is assigned before setData because the first setData passes it to the child
		// panels it creates.
		uinst.Target = target;
		uinst.setData( beforeBikeData, afterBikeData );
		uinst.setDispType( dispType );

		return o;
	}

	public void setData( Bike beforeBikeData, Bike afterBikeData )
	{
		BeforeBikeData = beforeBikeData;
		AfterBikeData = afterBikeData;

		//装備前後ステータスの作成
		if (BeforeBikeWindow == null && AfterBikeWindow == null )
		{
			// The child panels are created only on the first call, both with the comparison
			// window's panel depth; later calls reuse them and only push the new bike data.
			UIPanel panel = statusComparisonWindow.GetComponent<UIPanel>();
			int depth = panel.depth;
			BeforeBikeWindow = UI_BikeStatus.create( Target, equipedStatusParent, beforeBikeData, null, false, false, false, UI_BikeStatus.DefaultTab.BaseStatus, 0, depth );
			BeforeBikeWindow.transform.localPosition = Vector3.zero;
			depth = panel.depth;
			AfterBikeWindow = UI_BikeStatus.create( Target, selectedStatusParent, afterBikeData, null, false, false, false, UI_BikeStatus.DefaultTab.BaseStatus, 0, depth );
			AfterBikeWindow.transform.localPosition = Vector3.zero;
		}
		else
		{
			BeforeBikeWindow.GetComponent<UI_BikeStatus>().setData( BeforeBikeData, null, false, false, false, UI_BikeStatus.DefaultTab.BaseStatus, 0 );
			AfterBikeWindow.GetComponent<UI_BikeStatus>().setData( AfterBikeData, null, false, false, false, UI_BikeStatus.DefaultTab.BaseStatus, 0 );
		}
		
		//筐体基本情報
		name.text = Localization.Get( AfterBikeData.Name );
		AssetBundleHelper.Instance.loadIcon( icon, AfterBikeData );
		NGUIUtils.setSprite( iconBackground, MenuHelper.getIconBgSpriteName( GameEnum.Item.Bike, AfterBikeData.Rarity, 0 ) );
		// The equipped mark shows for the currently equipped bike or for any preset bike; the flag
		// in the next call is true only for a preset bike that is not the current one.
		isEquip.SetActive( AfterBikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || UniqueComponent<gv>.Instance.My.isPresetBike( AfterBikeData.Id ) );
		MenuHelper.setPresetEquip( isEquip, AfterBikeData.Id != UniqueComponent<gv>.Instance.My.EquipBikeId && UniqueComponent<gv>.Instance.My.isPresetBike( AfterBikeData.Id ) );
		isProtect.SetActive( AfterBikeData.Protected );
		isNew.SetActive( AfterBikeData.IsNew );
		isAntiEnemy.SetActive( AfterBikeData.isAntiEnemyEnable( UniqueComponent<gv>.Instance.Now.ServerTime ) );
		rarity.spriteName = MenuHelper.getRaritySpriteName( AfterBikeData.Rarity );
		// Shows the level against the limit, e.g. Level 12 and CurrentLimitLevel 40 give 12/40.
		level.text = string.Format( "{0}/{1}", AfterBikeData.Level, AfterBikeData.CurrentLimitLevel );

		hitPoint.text = AfterBikeData.HitPoint.ToString();
		// Differences are after minus before; e.g. HitPoint 1200 after and 1000 before gives
		// addOperator(200), the up-value text with 200, while equal values give an empty label.
		hitPointAddValue.text = addOperator( AfterBikeData.HitPoint - BeforeBikeData.HitPoint );
		acceleration.text = AfterBikeData.Acceleration.ToString();
		accelerationAddValue.text = addOperator( AfterBikeData.Acceleration - BeforeBikeData.Acceleration );
		handling.text = AfterBikeData.Handling.ToString();
		handlingAddValue.text = addOperator( AfterBikeData.Handling - BeforeBikeData.Handling );
		defence.text = AfterBikeData.Defence.ToString();
		// Unlike the three stats above, the defence difference label is also hidden outright when
		// the difference is zero.
		defenceAddValue.gameObject.SetActive( ! ( AfterBikeData.Defence - BeforeBikeData.Defence == 0 ) );
		defenceAddValue.text = addOperator( AfterBikeData.Defence - BeforeBikeData.Defence );
		// Loops over the after-bike's resistances, so defenceElement, defenceElementAddValue and
		// BeforeBikeData.DefenceElement must hold at least that many entries.
		for ( int i = 0; i < AfterBikeData.DefenceElement.Length; ++i ) {
			// A zero resistance shows the localized zero text without an outline instead of the
			// number.
			if ( AfterBikeData.DefenceElement[i] == 0 ) {
				defenceElement[i].text = Localization.Get( "Label_Menu_Custom_Weapon_Element_Zero" );
				defenceElement[i].effectStyle = UILabel.Effect.None;
			} else {
				defenceElement[i].text = AfterBikeData.DefenceElement[i].ToString();
				defenceElement[i].effectStyle = UILabel.Effect.Outline;
			}
			defenceElementAddValue[i].gameObject.SetActive( ! ( AfterBikeData.DefenceElement[i] - BeforeBikeData.DefenceElement[i] == 0 ) );
			defenceElementAddValue[i].text = addOperator( AfterBikeData.DefenceElement[i] - BeforeBikeData.DefenceElement[i] );
		}
		// Each mark is shown only for a count above zero, while its label text is formatted
		// regardless.
		overLimitObject.SetActive( 0 < AfterBikeData.CompositionCount );
		overLimitLabel.text = string.Format( Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), AfterBikeData.CompositionCount );
		makoCompositionObject.SetActive( 0 < AfterBikeData.MakoCompositionFrameCount );
		makoCompositionLabel.text = string.Format( Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), AfterBikeData.MakoCompositionFrameCount );
	}
	
	public void setDispType( StatusDispType dispType )
	{
		DispType = dispType;

		// Exactly one of the three views is active for each enum value, and the matching tab is
		// highlighted through the enum's integer value.
		equipedStatusParent.SetActive( dispType == StatusDispType.Before );
		selectedStatusParent.SetActive( dispType == StatusDispType.After );
		statusComparisonWindow.SetActive( dispType == StatusDispType.Comparision );

		changeButtonColor( (int) dispType );
	}

	/// <summary>
	/// タブリストからボタンを探し色を変える
	/// </summary>
	/// <param name="selectTabsListIndex">変更するボタンのタブリスト上のインデックス</param>
	private void changeButtonColor( int selectTabsListIndex )
	{
		//選択したボタン以外は初期状態
		for ( int i = 0; i < tabsButtonList.Count; ++i ) {
			// Only the selected tab gets the highlight colour and every other tab is reset, so
			// switching tabs never leaves two tabs highlighted.
			if( i == selectTabsListIndex ) {
				tabsButtonList[i].defaultColor = selectedButtonColor;
			}
			else {
				tabsButtonList[i].ResetDefaultColor();
			}
		}
	}

	private Materia getCorrectMateria( string materiaName )
	{
		return new Materia(){
			AssetBundleName = materiaName,
		};
	}

	/// <summary>
	/// ステータス上昇下降によって記号は%と同様とは限らないため個別に移いたします。
	/// </summary>
	/// <param name="value">増減値</param>
	/// <returns>数値の前にくっつける記号</returns>
	private string addOperator( long value )
	{
		// Positive and negative values use separate localized formats, and a negative value is
		// passed as its magnitude, so -30 is formatted as 30 by the down-value text.
		if ( value > 0 ) {
			return string.Format( Localization.Get( "Label_WeaponStatusComparison_StatusUpValue" ), value );
		} else if ( value < 0 ) {
			return string.Format( Localization.Get( "Label_WeaponStatusComparison_StatusDownValue" ), -1 * value );
		} else {
			return string.Empty;
		}
	}

	/// <summary>
	/// 比較ステータスタブを押したとき
	/// </summary>
	public void onClick_Comparison()
	{
		setDispType( StatusDispType.Comparision );
	}

	/// <summary>
	/// 現在ステータスタブを押したとき
	/// </summary>
	public void onClick_Equiped()
	{
		setDispType( StatusDispType.Before );
	}

	/// <summary>
	/// 決定ステータスタブを押したとき
	/// </summary>
	public void onClick_Selected()
	{
		setDispType( StatusDispType.After );
	}

	/// <summary>
	/// 切り替えボタンを押したとき
	/// </summary>
	public void onClick_Change() 
	{
		// The screen hides itself before notifying Target; Unity's SendMessage calls
		// onClick_StatusComparisonChange on Target's components and by default logs an error if
		// none of them has it.
		gameObject.SetActive( false );
		Target.SendMessage( "onClick_StatusComparisonChange" );
	}

	/// <summary>
	/// キャンセルボタンを押したとき
	/// </summary>
	public void onClick_Cancel() 
	{
		// Cancel only hides the screen and does not notify Target.
		gameObject.SetActive( false );
	}
}
