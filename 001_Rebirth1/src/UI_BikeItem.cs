/*
 * Shows one bike as a cell in the bike and unlock-bike grids, and builds the real cell only when
 * needed. create first builds a light placeholder from the dummy prefab, adds this component with
 * IsCreated false, and stores parent, target, bike and message names on it. Update waits one
 * frame. Once the placeholder's world y lies strictly between -1.125 and 1.125, it calls create
 * again with isDummy false, puts the real cell at the same local position, sends OnCreateMessage
 * to the target and destroys the placeholder. The real cell fills its widgets through setBikeData
 * and setDispType, and a tap sends OnClickMessage to the target.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

public class UI_BikeItem : ListItemBase, BikeGrid.IBike, UnlockBikeGrid.IUnlockBike
{
	/// <summary>ポジションし終わる判定の値</summary>
	private const float ENABLE_TOP = 1.125f;
	/// <summary>ポジションし終わる判定の値</summary>
	private const float ENABLE_BOTTOM = -1.125f;

	/// <summary>
	/// Order matters: NoneDefence through HolyDefence are turned into GameEnum.Element by
	/// subtracting NoneDefence, so they must follow that enum's order from its zero value; for
	/// example FireDefence (6) minus NoneDefence (5) gives element 1.
	/// </summary>
	public enum DispType
	{
		HitPoint,				// HP値を表示する
		Handling,				// 制御値を表示する
		Acceleration,			// 加速値を表示する
		TotalDefence,			// 防御総合値を表示する
		PhysicalDefence,		// 物理防御値を表示する
		NoneDefence,			// None防御値を表示する
		FireDefence,			// Fire防御値を表示する
		ThunderDefence,			// Thunder防御値を表示する
		FreezeDefence,			// Freeze防御値を表示する
		WaterDefence,			// Water防御値を表示する
		AirDefence,				// Air防御値を表示する
		EarthDefence,			// Earth防御値を表示する
		GravityDefence,			// Gravity防御値を表示する
		PoisonDefence,			// Poison防御値を表示する
		HolyDefence,			// Holy防御値を表示する
	}

	// ======================================================= //
	// Inspectorアクセス用メンバ
	// ======================================================= //
	[SerializeField]
	private GameObject	icon;
	[SerializeField]
	private UISprite	iconBg;
	[SerializeField]
	private GameObject	newObject;
	[SerializeField]
	private GameObject	equipObject;
	[SerializeField]
	private GameObject	favoriteObject;
	[SerializeField]
	private GameObject	isAntiEnemy;
	[SerializeField]
	private UISprite	rarity;
	[SerializeField]
	private UILabel		name;
	[SerializeField]
	private UILabel		level;
	[SerializeField]
	private GameObject	parameter;
	[SerializeField]
	private UILabel parameterLabel;
	[SerializeField]
	private UILabel parameterValue;
	[SerializeField]
	private UISprite	element;
	[SerializeField]
	private UISprite	elementText;
	[SerializeField]
	private GameObject	overLimitObject;
	[SerializeField]
	private UILabel     overLimitLabel;
	[SerializeField]
	private GameObject makoCompositionObject;
	[SerializeField]
	private UILabel     makoCompositionLabel;
	[SerializeField]
	private GameObject	touchFilter;

	// ======================================================= //
	// 内部利用メンバ
	// ======================================================= //
	private GameObject Parent { get; set; }
	/// <summary>
	/// Object that receives OnCreateMessage and OnClickMessage through SendMessage; when it is
	/// null, no notification is sent.
	/// </summary>
	private GameObject Target;
	/// <summary>
	/// Set only by the UnlockBike overload of create; when not null, Update rebuilds through that
	/// overload and a tap sends this instead of BikeData.
	/// </summary>
	public UnlockBike UnlockBikeData { get; private set; }
	public Bike BikeData { get; private set; }
	/// <summary>
	/// Method names called on Target by SendMessage; a null or empty name skips the call.
	/// </summary>
	private string OnCreateMessage { get; set; }
	private string OnClickMessage { get; set; }
	/// <summary>生成済みかどうかのフラグ</summary>
	public bool IsCreated { get; set; }

	/// <summary>生成を1フレーム遅らせるためのフラグ</summary>
	private bool UpdateDelay { get; set; }
	/// <summary>表示パラメーターのタイプ</summary>
	private DispType ParameterDispType { get; set; }

	/// <summary>
	/// アイテムを生成する（インスタンスの生成）
	/// </summary>
	/// <param name="parent">規定の階層（テンプレートと親は同じにする）</param>
	/// <param name="target">通知先の指定</param>
	/// <param name="bike">バイク情報</param>
	/// <param name="onCreateMessage">通知先でのメソッド名（生成時）</param>
	/// <param name="onClickMessage">通知先でのメソッド名（タッチ時）</param>
	/// <param name="dispType">表示するパラメータタイプ</param>
	/// <param name="isDummy">ダミーの生成フラグ</param>
	public static UI_BikeItem create(GameObject parent, GameObject target, Bike bike
		, string onCreateMessage = null, string onClickMessage = null, DispType dispType = DispType.HitPoint, bool isDummy = true, UI_BikeItem item = null)
	{
		GameObject			itemObject;
		UI_BikeItem			itemController;

		// Real cell: IsCreated and ParameterDispType must be set before setBikeData, because
		// setBikeData does nothing while IsCreated is false and ends by applying
		// ParameterDispType.
		if (!isDummy) {
			itemObject = PrefabFactory.create ("Prefabs/UI/UI_BikeItem", "UI_BikeItem_" + bike.Id, parent);
			itemController = itemObject.GetComponent<UI_BikeItem> ();
			itemController.IsCreated = true;
			itemController.ParameterDispType = dispType;
			itemController.setBikeData (bike);
		} else {
			// Placeholder: the dummy prefab is sized to the parent and gets a UI_BikeItem added at
			// runtime, whose serialized widget fields stay unassigned, so IsCreated false keeps
			// setBikeData and setDispType away from them.
			itemObject = PrefabFactory.create ("Prefabs/UI/UI_DummyItem", "UI_BikeItem_" + bike.Id, parent);
			itemObject.GetComponent<UI_DummyItem> ().setSpriteSize (parent);
			itemController = itemObject.AddComponent<UI_BikeItem> ();
			itemController.IsCreated = false;
		}

		// Stored on both kinds so a placeholder holds everything Update needs to build its real
		// cell.
		itemController.Parent = parent;
		itemController.Target = target;
		itemController.BikeData = bike;
		itemController.OnCreateMessage = onCreateMessage;
		itemController.OnClickMessage = onClickMessage;
		// False makes Update wait one frame before it checks the position.
		itemController.UpdateDelay = false;
		itemController.ParameterDispType = dispType;

		// Only Update passes item, the placeholder being replaced, so its tutorial filter flag
		// carries over to the real cell.
		if (item != null) {
			itemController.IsTutorialFilter = item.IsTutorialFilter;
		}
		
		return itemController;
	}

	public static UI_BikeItem create(GameObject parent, GameObject target, UnlockBike unlockBike
		, string onCreateMessage = null, string onClickMessage = null, DispType dispType = DispType.HitPoint, bool isDummy = true)
	{
		// Converts the UnlockBike with Bike.createBike for display and keeps the original for the
		// rebuild in Update and for tap handling.
		UI_BikeItem itemController = create (parent, target, Bike.createBike (unlockBike), onCreateMessage, onClickMessage, dispType, isDummy);
		itemController.UnlockBikeData = unlockBike;
		return itemController;
	}

	private void Update()
	{
		// Only placeholders act here; on a real cell Update does nothing.
		if (!IsCreated) {
			if (UpdateDelay) {
				// World y must lie strictly between ENABLE_BOTTOM and ENABLE_TOP: y 0.5 builds the
				// cell this frame, while y 1.2 or exactly -1.125 keeps waiting.
				if (gameObject.transform.position.y < ENABLE_TOP) {
					if (gameObject.transform.position.y > ENABLE_BOTTOM) {
						UI_BikeItem itemController;
						if (UnlockBikeData != null) {
							itemController = create (Parent, Target, UnlockBikeData, OnCreateMessage, OnClickMessage, ParameterDispType, false);
						} else {
							itemController = create (Parent, Target, BikeData, OnCreateMessage, OnClickMessage, ParameterDispType, false, this);
						}
						// Both objects share Parent, so copying the local position puts the real
						// cell where the placeholder was.
						itemController.transform.localPosition = gameObject.transform.localPosition;
						// The new controller is passed so the target can swap its reference from
						// the placeholder to the real cell.
						if (Target != null && !string.IsNullOrEmpty (OnCreateMessage)) {
							Target.SendMessage (OnCreateMessage, itemController);
						}
						// Removes the placeholder once its replacement exists.
						DelayedDestroy.destroy (gameObject, 0f);
					}
				}
			} else {
				// The first Update after creation only sets the flag, so building starts no
				// earlier than the next frame.
				UpdateDelay = true;
			}
		}
	}

	public void setBikeData(Bike bike)
	{
		// Ignored on placeholders; on a real cell it replaces BikeData and refreshes every widget
		// from it.
		if (IsCreated) {
			Logger.info ("Bike Asset: " + bike.AssetName);
			BikeData = bike;
			AssetBundleHelper.Instance.loadIcon (icon, BikeData);
			iconBg.spriteName = MenuHelper.getIconBgSpriteName (GameEnum.Item.Bike, BikeData.Rarity);
			name.text = Localization.Get (BikeData.Name);
			newObject.gameObject.SetActive (BikeData.IsNew);
			// The equip marker shows for the equipped bike or any bike in a preset; setPresetEquip
			// gets true only for a preset bike that is not the one currently equipped.
			equipObject.gameObject.SetActive (BikeData.Id == gv.Instance.My.EquipBikeId||gv.Instance.My.isPresetBike(BikeData.Id));
			MenuHelper.setPresetEquip(equipObject,(BikeData.Id != gv.Instance.My.EquipBikeId)&&gv.Instance.My.isPresetBike(BikeData.Id));
			favoriteObject.gameObject.SetActive (BikeData.Protected);
			isAntiEnemy.SetActive (BikeData.isAntiEnemyEnable (gv.Instance.Now.ServerTime));
			rarity.spriteName = MenuHelper.getRaritySpriteName (BikeData.Rarity);
			// Shown as current level over limit level, for example 12/40.
			level.text = string.Format ("{0}/{1}", BikeData.Level, BikeData.CurrentLimitLevel);
			setDispType (ParameterDispType);
			// Each badge shows only when its count is above zero; the label text is set either
			// way.
			overLimitObject.SetActive (BikeData.CompositionCount > 0);
			overLimitLabel.text = string.Format(Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"),BikeData.CompositionCount);
			makoCompositionObject.SetActive (BikeData.MakoCompositionFrameCount > 0);
			makoCompositionLabel.text = string.Format(Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"),BikeData.MakoCompositionFrameCount);
		}
	}

	/// <summary>
	/// 表示タイプの設定
	/// </summary>
	public void setDispType(GridBase.SortType sortType)
	{
		// Maps a grid sort key to the stat shown, so the cell displays the value the grid sorts
		// by; any other sort key falls back to HitPoint.
		if (sortType == GridBase.SortType.HitPoint) {
			ParameterDispType = DispType.HitPoint;
		} else if (sortType == GridBase.SortType.Handling) {
			ParameterDispType = DispType.Handling;
		} else if (sortType == GridBase.SortType.Acceleration) {
			ParameterDispType = DispType.Acceleration;
		} else if (sortType == GridBase.SortType.Defence) {
			ParameterDispType = DispType.TotalDefence;
		} else if (sortType == GridBase.SortType.DefenceElementPhysical) {
			ParameterDispType = DispType.PhysicalDefence;
		} else if (sortType == GridBase.SortType.DefenceElementNone) {
			ParameterDispType = DispType.NoneDefence;
		} else if (sortType == GridBase.SortType.DefenceElementFire) {
			ParameterDispType = DispType.FireDefence;
		} else if (sortType == GridBase.SortType.DefenceElementThunder) {
			ParameterDispType = DispType.ThunderDefence;
		} else if (sortType == GridBase.SortType.DefenceElementFreeze) {
			ParameterDispType = DispType.FreezeDefence;
		} else if (sortType == GridBase.SortType.DefenceElementWater) {
			ParameterDispType = DispType.WaterDefence;
		} else if (sortType == GridBase.SortType.DefenceElementAir) {
			ParameterDispType = DispType.AirDefence;
		} else if (sortType == GridBase.SortType.DefenceElementEarth) {
			ParameterDispType = DispType.EarthDefence;
		} else if (sortType == GridBase.SortType.DefenceElementGravity) {
			ParameterDispType = DispType.GravityDefence;
		} else if (sortType == GridBase.SortType.DefenceElementPoison) {
			ParameterDispType = DispType.PoisonDefence;
		} else if (sortType == GridBase.SortType.DefenceElementHoly) {
			ParameterDispType = DispType.HolyDefence;
		} else {
			ParameterDispType = DispType.HitPoint;
		}
		// Applies the chosen type through the DispType overload.
		setDispType (ParameterDispType);
	}

	/// <summary>
	/// 表示するパラメータタイプを変更する
	/// </summary>
	/// <param name="dispType">表示するパラメータタイプ</param>
	public void setDispType(DispType dispType)
	{
		// The type is stored even on a placeholder, so a type chosen before the real cell exists
		// is passed on when Update builds it.
		ParameterDispType = dispType;
		if (IsCreated) {
			switch (ParameterDispType) {
			case DispType.HitPoint:
				// Plain stats hide the element icon; defence types show it.
				element.gameObject.SetActive (false);
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_HitPoint");
				parameterValue.text = BikeData.HitPoint.ToString ();
				break;
			case DispType.Handling:
				element.gameObject.SetActive (false);
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Handling");
				parameterValue.text = BikeData.Handling.ToString ();
				break;
			case DispType.Acceleration:
				element.gameObject.SetActive (false);
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Acceleration");
				parameterValue.text = BikeData.Acceleration.ToString ();
				break;
			case DispType.TotalDefence:
				element.gameObject.SetActive (false);
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_TotalDefence");
				parameterValue.text = BikeData.getTotalDefence ().ToString ();
				break;
			// Physical defence uses fixed sprites and the Defence value rather than an entry of
			// DefenceElement.
			case DispType.PhysicalDefence:
				element.gameObject.SetActive (true);
				element.spriteName = "icon_mt10a";
				elementText.spriteName = "ic_ele0010";
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Defence");
				parameterValue.text = BikeData.Defence.ToString ();
				break;
			case DispType.NoneDefence:
			case DispType.FireDefence:
			case DispType.ThunderDefence:
			case DispType.FreezeDefence:
			case DispType.WaterDefence:
			case DispType.AirDefence:
			case DispType.EarthDefence:
			case DispType.GravityDefence:
			case DispType.PoisonDefence:
			case DispType.HolyDefence:
				// The element index is the offset from NoneDefence: ThunderDefence (7) minus 5
				// gives 2, which picks the sprites and DefenceElement[2].
				GameEnum.Element elementType = (GameEnum.Element)((int)ParameterDispType - (int)DispType.NoneDefence);
				element.gameObject.SetActive (true);
				element.spriteName = MenuHelper.getElementTypeSpriteName(elementType);
				elementText.spriteName = MenuHelper.getElementTypeTextSpriteName(elementType);
				parameterLabel.text = Localization.Get ("Label_Menu_Common_Bike_Defence");
				parameterValue.text = BikeData.DefenceElement [(int)elementType].ToString ();
				break;
			}
		}
	}

	////////////////////////////////////////////////////////////
	// ボタン操作
	////////////////////////////////////////////////////////////
	public void onClick_BikeItem()
	{
		Logger.info ("====onClick_BikeItem====");
		// Nothing is sent without a target and a method name; an unlock cell reports its
		// UnlockBike, any other cell its Bike.
		if (Target != null && !string.IsNullOrEmpty (OnClickMessage)) {
			if (UnlockBikeData != null) {
				Target.SendMessage (OnClickMessage, UnlockBikeData);
			} else {
				Target.SendMessage (OnClickMessage, BikeData);
			}
		}
	}

	public void setDisplayTouchFilter(bool isDisplay)
	{
		touchFilter.SetActive (isDisplay);
	}
}
