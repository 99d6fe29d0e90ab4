/*
 * Shows the owned count and capacity for one storage category, with a (+) button that opens the
 * matching shop extension dialog. create sets the category before calling setCustomData, because
 * both setCustomData and onClick_Extend switch on it. After the shop dialog returns Ok, the labels
 * are rebuilt from the current counts.
 */
using System;
using UnityEngine;

public class UI_CustomBox : MyMonoBehaviour
{
		/// <summary>
		/// カスタマイズするカテゴリの種類
		/// </summary>
		public enum CustomType
		{
				Weapon,		// 武器
				Materia,	// マテリア
				Bike,		// バイク
				Costume,	// コスチューム
				Material,	// 素材
				Friend,		// フレンド
		}
		
		private CustomType
				SelectedCustomType;
		
		[SerializeField]
		private UILabel boxLabel;	// 倉庫の名称
		[SerializeField]
		private UILabel boxValue;	// 倉庫の容量
		[SerializeField]
		private UIButton plusButton;		// プラスボタン
		
		/// <summary>
		/// インスタンスを作成
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="pos">ポジション</param>
		/// <param name="type">カスタマイズタイプ</param>
		public static void create (
				GameObject parent,
				Vector3 pos,
				CustomType type)
		{
				// 倉庫情報を取得して表示するだけのクラス
				
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomBox", "UI_CustomBox", parent, true);
				obj.transform.localPosition = pos;
				
				// The type must be set before setCustomData, which reads SelectedCustomType to
				// choose the labels.
				obj.GetComponent<UI_CustomBox> ().SelectedCustomType = type;
				
				obj.GetComponent<UI_CustomBox> ().setCustomData ();
		}
		
		private void Awake ()
		{
				UI_ButtonLabelColor.setActive (plusButton, true, true);
		}
		
		/// <summary>
		/// 自分の情報をセットする。
		/// </summary>
		public void setCustomData ()
		{
				String boxLbl = string.Empty;
				String boxVal = string.Empty;
				
				// Costume and Material have no case here, so both labels are set to the initial
				// string.Empty.
				switch (SelectedCustomType) {
				case CustomType.Weapon:
						boxLbl = Localization.Get ("Label_UI_CustomBox_WeaponBox");
						boxVal = string.Format (Localization.Get ("Label_UI_CustomBox_Value"), gv.Instance.My.WeaponCount, gv.Instance.My.LimitedWeaponCount);
						break;
						
				case CustomType.Materia:
						boxLbl = Localization.Get ("Label_UI_CustomBox_MateriaBox");
						var materiaVal = gv.Instance.My.MateriaCount;

						// チュートリアルでマテリアを増やす演出を行う場合には、表示の数を増やす。
						if (gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen && 
								UniqueComponent<MenuController>.Instance.CurrentMenuName != "Menu_Custom_Weapon_ChangeMateria") {
							// Example: with an actual MateriaCount of 1, this tutorial case still
							// formats 2 against LimitedMateriaCount. The real count is shown again
							// once the current menu is Menu_Custom_Weapon_ChangeMateria.
							materiaVal = 2;
						}

						boxVal = string.Format (Localization.Get ("Label_UI_CustomBox_Value"), materiaVal, gv.Instance.My.LimitedMateriaCount);
						break;
						
				case CustomType.Bike:
						boxLbl = Localization.Get ("Label_UI_CustomBox_BikeBox");
						boxVal = string.Format (Localization.Get ("Label_UI_CustomBox_Value"), gv.Instance.My.BikeCount, gv.Instance.My.LimitedBikeCount);
						break;
						
				case CustomType.Friend:
						boxLbl = Localization.Get ("Label_UI_CustomBox_FriendBox");
						boxVal = string.Format (Localization.Get ("Label_UI_CustomBox_FriendValue"), gv.Instance.My.FriendCount, gv.Instance.My.LimitedFriendCount);
						break;
						
				default:
						break;
				}
				
				boxLabel.text = boxLbl;
				boxValue.text = boxVal;

				// チュートリアル中のプラスボタンの押下は、禁止。
				if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial ()) {
						// The button is re-evaluated on every setCustomData call, including the
						// refresh after a shop purchase.
						plusButton.isEnabled = false;
				} else {
						plusButton.isEnabled = true;
				}
		}
		
		/// <summary>
		/// (+)ボタンが押された際の処理
		/// </summary>
		public void onClick_Extend ()
		{
				Logger.info ("Click => Custom_Extend");
				
				// ボタンを押した際のメッセージボックス
				switch (SelectedCustomType) {
				case CustomType.Weapon:
						openShopMessageBox (GameEnum.Shop.ExtendWeapon);
						break;
						
				case CustomType.Materia:
						openShopMessageBox (GameEnum.Shop.ExtendMateria);
						break;
						
				case CustomType.Bike:
						openShopMessageBox (GameEnum.Shop.ExtendBike);
						break;
						
				case CustomType.Material:
						openShopMessageBox (GameEnum.Shop.ExtendMaterial);
						break;
						
				case CustomType.Friend:
						openShopMessageBox (GameEnum.Shop.ExtendFriend);
						break;
						
				default:
						break;
				}
		}
		
		/// <summary>
		/// ショップボックスを開く
		/// </summary>
		/// <param name="shopType">ショップタイプ</param>
		private void openShopMessageBox (GameEnum.Shop shopType)
		{
				UniqueComponent<ShopMessageBox>.Instance.open (shopType, 
						(ShopMessageBox.Selected selected) => {
						// Only an Ok result refreshes the labels. Any other result leaves the old
						// counts shown.
						if (selected == ShopMessageBox.Selected.Ok) {
								// OKの場合は表示を更新する
								setCustomData ();
						}
				}, null);
		}
}
