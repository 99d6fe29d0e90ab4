/*
 * Builds list items for customizable weapons and bikes in two stages. A lightweight dummy fetches
 * its weapon or bike from the server, using the unlock variant when the entry's CustomType is
 * Create. While the item stays unrealised, Update waits until the dummy is within a vertical band
 * of world positions and its data has arrived. It then creates a full item at the same local
 * position and destroys the dummy. The full item fills its icon, labels and badges from the data.
 * A click forwards the data by SendMessage to Target, where an unlock handler takes precedence
 * over a plain one.
 */
using System;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityEngine;

public class UI_CustomEquipmentItem : ListItemBase, GetWeaponListener.IEventListener, GetBikeListener.IEventListener, GetUnlockWeaponListener.IEventListener, GetUnlockBikeListener.IEventListener, CustomEquipmentGrid.ICustomEquipment
{
		private GameObject Target { get; set; }
		private GameObject Parent { get; set; }

		public gv.CustomEquipment CustomEquipmentData{ get; private set; }
		public Weapon WeaponData { get; private set; }
		public Bike BikeData { get; private set; }
		public UnlockWeapon UnlockWeaponData { get; set; }
		public UnlockBike UnlockBikeData { get; set; }
		
		// 実体が生成済みかどうか
		public bool IsCreated { get; set; }
		
		// Updateを有効にするかどうかのフラグ
		private bool UpdateDelay { get; set; }

		/// <summary>
		/// Builds the dummy: IsCreated=false keeps setWeaponData/setBikeData from touching the
		/// dummy's missing widgets. setCustomEquipmentData starts the server fetch whose callbacks
		/// fill WeaponData or BikeData.
		/// </summary>
		public static UI_CustomEquipmentItem create (GameObject parent, GameObject target, gv.CustomEquipment customEquipment)
		{
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_DummyItem", "UI_CustomEquipmentItem_Dummy_" + customEquipment.Id.ToString (), parent, true);
        obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
				var item = obj.AddComponent<UI_CustomEquipmentItem> ();
				item.Parent = parent;
				item.Target = target;
				item.IsCreated = false;
				item.UpdateDelay = false;
				item.setCustomEquipmentData (customEquipment);

				return item;
		}
		
		/// <summary>
		/// IsCreated is set to true before setWeaponData, because that method returns immediately
		/// when IsCreated is false. This item's Update then does nothing.
		/// </summary>
		public static UI_CustomEquipmentItem create (GameObject parent, GameObject target, gv.CustomEquipment customEquipment, Weapon weapon)
		{
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomEquipmentItem", "UI_CustomEquipmentItem_Weapon_" + weapon.Id.ToString (), parent, true);
				var item = obj.GetComponent<UI_CustomEquipmentItem>();
				item.Parent = parent;
				item.Target = target;
				item.IsCreated = true;
				item.UpdateDelay = false;
				item.setWeaponData (customEquipment, weapon);
				
				return item;
		}
		
		public static UI_CustomEquipmentItem create (GameObject parent, GameObject target, gv.CustomEquipment customEquipment, Bike bike)
		{
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomEquipmentItem", "UI_CustomEquipmentItem_Bike_" + bike.Id.ToString (), parent, true);
				var item = obj.GetComponent<UI_CustomEquipmentItem>();
				item.Parent = parent;
				item.Target = target;
				item.IsCreated = true;
				item.UpdateDelay = false;
				item.setBikeData (customEquipment, bike);
				
				return item;
		}
		
		/// <summary>
		/// The UnlockWeapon is converted into a Weapon for display and is kept as UnlockWeaponData,
		/// so that clicks go to onClick_UnlockWeapon.
		/// </summary>
		public static UI_CustomEquipmentItem create (GameObject parent, GameObject target, gv.CustomEquipment customEquipment, UnlockWeapon unlockWeapon)
		{
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomEquipmentItem", "UI_CustomEquipmentItem_Weapon_" + unlockWeapon.Id.ToString (), parent, true);
				var item = obj.GetComponent<UI_CustomEquipmentItem>();
				item.Parent = parent;
				item.Target = target;
				item.IsCreated = true;
				item.UpdateDelay = false;
				item.setWeaponData (customEquipment, Weapon.createWeapon (unlockWeapon), unlockWeapon);
				
				return item;
		}
		
		public static UI_CustomEquipmentItem create (GameObject parent, GameObject target, gv.CustomEquipment customEquipment, UnlockBike unlockBike)
		{
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomEquipmentItem", "UI_CustomEquipmentItem_Bike_" + unlockBike.Id.ToString (), parent, true);
				var item = obj.GetComponent<UI_CustomEquipmentItem>();
				item.Parent = parent;
				item.Target = target;
				item.IsCreated = true;
				item.UpdateDelay = false;
				item.setBikeData (customEquipment, Bike.createBike (unlockBike), unlockBike);
				
				return item;
		}
    
    /// <summary>
    /// This is the band of world-space y values, exclusive at both ends, in which a dummy is turned
    /// into a full item.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;
    
		private void Update ()
		{
				// Only dummies act here. Each frame they check the band and whether a fetch
				// callback has set WeaponData or BikeData. If a fetch failed, the data stays null
				// and the dummy is never replaced.
				if (IsCreated == false) {
						if (UpdateDelay == true) {
								// カスタムリスト情報生成フラグがオフの場合には、リストアイテムを実体化する。
					      if (gameObject.transform.position.y < ENABLE_TOP) {
					          if (gameObject.transform.position.y > ENABLE_BOTTOM) {
						    			if ((WeaponData != null) || (BikeData != null)) {
						    					// 実体生成
						    					UI_CustomEquipmentItem item;
						    					if (WeaponData != null) {
						    							item = UI_CustomEquipmentItem.create (Parent, Target, CustomEquipmentData, WeaponData);
						    							// This must follow create: the Weapon overload
						    							// passes no unlock data, so setWeaponData sets
						    							// UnlockWeaponData to null, and this line restores
						    							// it.
						    							item.UnlockWeaponData = UnlockWeaponData;
						    					} else {
						    							item = UI_CustomEquipmentItem.create (Parent, Target, CustomEquipmentData, BikeData);
						    							item.UnlockBikeData = UnlockBikeData;
						    					}
						    					// The full item takes the dummy's local position,
						    					// and then the dummy is destroyed, so the list slot
						    					// is filled without a gap.
						    					item.transform.localPosition = gameObject.transform.localPosition;
						    					
						    					// ダミー要素は削除する。
						    					DelayedDestroy.destroy (gameObject, 0);
					    				}
					          }
				          }
				      } else {
				          // The first Update only sets UpdateDelay, so the position check begins
				          // on the following frame.
				          UpdateDelay = true;
				      }
				}
		}
		
		[SerializeField]
		private GameObject
				icon;
		[SerializeField]
		private UISprite	
				iconBg;
		[SerializeField]
		private GameObject
				newObject; // New表示用Object
		[SerializeField]
		private GameObject
				equipObject; // 装着中表示用Object
		[SerializeField]
		private GameObject
				favoriteObject; // お気に入り表示用Object
		[SerializeField]
		private GameObject
				isAntiEnemy; // 対敵制圧モード表示用Object
		[SerializeField]
		private UISprite
				rarity;		// レアリティ表示用スプライト
		[SerializeField]
		private UILabel
				name;		// 名前表示用ラベル
		[SerializeField]
		private UILabel
				level; 		// レベル表示用ラベル
		[SerializeField]
		private UILabel
				parameterLabel;	// 表示パラメータ用文字列
		[SerializeField]
		private UILabel
				parameterValue;	// 表示パラメータ用値ラベル
		[SerializeField]
		private GameObject
				overLimitObject; // かさまし数値表示用Object
		[SerializeField]
		private UILabel
				overLimitLabel; // かさまし数値表示用ラベル
		[SerializeField]
		private GameObject
				makoCompositionObject; // マコ結晶フレーム数表示用Object
		[SerializeField]
		private UILabel
				makoCompositionLabel; // マコ結晶フレーム数表示用ラベル
		[SerializeField]
		private UILabel
				customTypeLabel;	// カスタム種別による表示を切り替える文言
		
		/// <summary>
		/// Routing: a Weapon item type with CustomType Create calls getUnlockWeapon, and any other
		/// Weapon calls getWeapon. Every non-Weapon item type is treated as a bike in the same way.
		/// </summary>
		private void setCustomEquipmentData (gv.CustomEquipment customEquipment)
		{
				CustomEquipmentData = customEquipment;
				
				if (customEquipment.ItemType == GameEnum.Item.Weapon) {
						
						if (customEquipment.CustomType == GameEnum.CustomExecuteType.Create) {
								RequestHelper.getUnlockWeapon(this, customEquipment.Id);
						} else {
								RequestHelper.getWeapon(this, customEquipment.Id);
						}
						
				} else {
						
						if (customEquipment.CustomType == GameEnum.CustomExecuteType.Create) {
								RequestHelper.getUnlockBike(this, customEquipment.Id);
						} else {
								RequestHelper.getBike(this, customEquipment.Id);
						}
						
				}
		}
	
		// Get Unlock Weapon Listener
		public void onGetUnlockWeapon (UnlockWeapon unlockWeapon)
		{
				Logger.info ("====onGetUnlockWeapon====");
				UnlockWeaponData = unlockWeapon;
				// WeaponData is set as well as UnlockWeaponData, because Update tests only
				// WeaponData/BikeData before creating the full item.
				WeaponData = Weapon.createWeapon (unlockWeapon);
		}
		public void onGetUnlockWeaponFailed ()
		{
				Logger.info ("====onGetUnlockWeaponFailed====");
				// Only the Title result acts, by returning to the title scene. The data stays
				// null.
				MenuHelper.processCommonError (218, // 218 = データ保持の期限が過ぎているのでアプリを再起動しろというエラー
						(CommonErrorHelper.Type type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle ();
						}
				});
		}
		
		// Get Unlock Bike Listener
		public void onGetUnlockBike (UnlockBike unlockBike)
		{
				Logger.info ("====onGetUnlockBike====");
				UnlockBikeData = unlockBike;
				BikeData = Bike.createBike (unlockBike);
		}
		public void onGetUnlockBikeFailed ()
		{
				Logger.info ("====onGetUnlockBikeFailed====");
				MenuHelper.processCommonError (218, // 218 = データ保持の期限が過ぎているのでアプリを再起動しろというエラー
						(CommonErrorHelper.Type type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle ();
						}
				});
		}
		
		// Get Weapon Listener
		public void onGetWeapon (Weapon weapon)
		{
				Logger.info ("====onGetWeapon====");
				WeaponData = weapon;
		}
		public void onGetWeaponFailed ()
		{
				Logger.info ("====onGetWeaponFailed====");
				MenuHelper.processCommonError (218, // 218 = データ保持の期限が過ぎているのでアプリを再起動しろというエラー
						(CommonErrorHelper.Type type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle ();
						}
				});
		}
		
		// Get Bike Listener
		public void onGetBike (Bike bike)
		{
				Logger.info ("====onGetBike====");
				BikeData = bike;
		}
		public void onGetBikeFailed ()
		{
				Logger.info ("====onGetBikeFailed====");
				MenuHelper.processCommonError (218, // 218 = データ保持の期限が過ぎているのでアプリを再起動しろというエラー
						(CommonErrorHelper.Type type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle ();
						}
				});
		}
		
		private void setWeaponData (gv.CustomEquipment customEquipment, Weapon weapon, UnlockWeapon unlockWeapon = null)
		{
				// This guard keeps dummy items, whose prefab lacks these widgets, from being
				// filled.
				if (IsCreated == false) {
						return;
				}
				// The level shows Level over LimitLevel plus OverLimitLevel. Example: Level 10,
				// LimitLevel 40 and OverLimitLevel 5 give "10/45".
				Logger.info ("Weapon Asset: " + weapon.AssetName);
				
				CustomEquipmentData = customEquipment;
				
				WeaponData = weapon;
				UnlockWeaponData = unlockWeapon;

        AssetBundleHelper.Instance.loadIcon(icon, WeaponData);
				
				// アイコンの背景指定
				iconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Weapon, WeaponData.Rarity);
				
				// 名前の反映
				name.text = Localization.Get (weapon.Name);
				
				// レベルの反映
				level.text = string.Format ("{0}/{1}", WeaponData.Level, WeaponData.LimitLevel + WeaponData.OverLimitLevel);
				
				// 装着中のアイコンの利用
				equipObject.SetActive (weapon.Id == gv.Instance.My.EquipWeaponId || gv.Instance.My.isPresetWeapon(weapon.Id));
				// The equip mark is shown for the equipped weapon or a preset weapon. The preset
				// style is passed as true only when the weapon is a preset and not the equipped
				// one. So a weapon that is both equipped and a preset gets false.
				MenuHelper.setPresetEquip (equipObject, weapon.Id != gv.Instance.My.EquipWeaponId && gv.Instance.My.isPresetWeapon(weapon.Id));
				
				// New表示の利用
				newObject.SetActive (WeaponData.IsNew);
				
				// お気に入りの利用
				favoriteObject.SetActive (WeaponData.Protected);

				// (強力な武器表示)
				isAntiEnemy.SetActive(WeaponData.isAntiEnemyEnable(gv.Instance.Now.ServerTime));
				
				// レアリティ表示の変更
				rarity.spriteName = MenuHelper.getRaritySpriteName (WeaponData.Rarity);
				
				// 強化エリアのかさまし表示の状態を設定する
				overLimitObject.SetActive (WeaponData.CompositionCount > 0);
				// The label text is set even when its object is hidden because CompositionCount is
				// 0.
				overLimitLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), WeaponData.CompositionCount);

				makoCompositionObject.SetActive (WeaponData.MakoCompositionFrameCount > 0);
				makoCompositionLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), WeaponData.MakoCompositionFrameCount);
				
				// 表示するパラメータを変更
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Weapon_TotalAttackPower");
				parameterValue.text = WeaponData.getTotalAttackPower ().ToString ();
				
				customTypeLabel.text = Localization.Get (
						CustomEquipmentData.CustomType == GameEnum.CustomExecuteType.Create ?
						"Label_UI_CustomEquipmentItem_Create" :
						"Label_UI_CustomEquipmentItem_Strengthen");
						
				// The GilShortage flag of the custom entry is passed to enableFilter after all
				// widgets are filled.
				enableFilter(CustomEquipmentData.GilShortage);
		}
		
		private void setBikeData (gv.CustomEquipment customEquipment, Bike bike, UnlockBike unlockBike = null)
		{
				if (IsCreated == false) {
						return;
				}
				
				// This mirrors setWeaponData, with three differences: the level limit comes from
				// CurrentLimitLevel alone, the parameter shown is HitPoint, and the equip and
				// preset checks use the bike ids.
				Logger.info ("Bike Asset: " + bike.AssetName);

				CustomEquipmentData = customEquipment;

				BikeData = bike;
				UnlockBikeData = unlockBike;

        AssetBundleHelper.Instance.loadIcon(icon, BikeData);
				
				// アイコンの背景指定
				iconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Bike, BikeData.Rarity);
				
				// 名前の反映
				name.text = Localization.Get (bike.Name);
				
				// レベルの反映
				level.text = string.Format ("{0}/{1}", BikeData.Level, BikeData.CurrentLimitLevel);
				
				// 装着中のアイコンの利用
				equipObject.gameObject.SetActive (BikeData.Id == gv.Instance.My.EquipBikeId || gv.Instance.My.isPresetBike(BikeData.Id));
				MenuHelper.setPresetEquip (equipObject, BikeData.Id != gv.Instance.My.EquipBikeId && gv.Instance.My.isPresetBike(BikeData.Id));
				
				// New表示の利用
				newObject.gameObject.SetActive (BikeData.IsNew);
				
				// お気に入りの利用
				favoriteObject.gameObject.SetActive (BikeData.Protected);

				// (強力な武器表示)
				isAntiEnemy.SetActive(BikeData.isAntiEnemyEnable(gv.Instance.Now.ServerTime));
				
				// レアリティ表示の変更
				rarity.spriteName = MenuHelper.getRaritySpriteName (BikeData.Rarity);
				
				// 強化エリアのかさまし表示の状態を設定する
				overLimitObject.SetActive (BikeData.CompositionCount > 0);
				overLimitLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), BikeData.CompositionCount);

				makoCompositionObject.SetActive (BikeData.MakoCompositionFrameCount > 0);
				makoCompositionLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), BikeData.MakoCompositionFrameCount);

				// 表示するパラメータを変更
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_HitPoint");
				parameterValue.text = BikeData.HitPoint.ToString ();
				
				customTypeLabel.text = Localization.Get (
						CustomEquipmentData.CustomType == GameEnum.CustomExecuteType.Create ?
						"Label_UI_CustomEquipmentItem_Create" :
						"Label_UI_CustomEquipmentItem_Strengthen");
						
				enableFilter(CustomEquipmentData.GilShortage);
		}
		
		/// <summary>
		/// アイテムを押したときの処理
		/// </summary>
		public void onClick_Item ()
		{
				Logger.info ("====onClick_Item====");
				// Unlock data is checked first: unlock items also carry a WeaponData or BikeData
				// made from the unlock data, so checking the plain data first would call the wrong
				// handler.
				if (UnlockWeaponData != null) {
						Target.SendMessage ("onClick_UnlockWeapon", UnlockWeaponData);
				} else if (UnlockBikeData != null) {
						Target.SendMessage ("onClick_UnlockBike", UnlockBikeData);
				} else if (WeaponData != null) {
						Target.SendMessage ("onClick_Weapon", WeaponData);
				} else if (BikeData != null) {
						Target.SendMessage ("onClick_Bike", BikeData);
				}
		}
}
