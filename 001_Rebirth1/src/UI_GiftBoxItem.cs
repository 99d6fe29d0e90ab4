/*
 * Represents one gift row, first as a cheap placeholder built from the dummy prefab and later as
 * the full row. Both static create overloads name the object and store the owner, container, gift
 * data and position; only the full-row path calls setData. Each placeholder's Update waits one
 * frame. Once its world y lies inside a fixed band, it builds the real row at the same local
 * position, reports it to UI_GiftBox and destroys itself. The setData overloads funnel Gift and
 * ReceivedGift into one method that fills the labels and sprites.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

public class UI_GiftBoxItem : MyMonoBehaviour, GiftGrid.IGift {

	/// <summary>
	/// World-space y band, exclusive at both ends, inside which a placeholder turns into a real
	/// row; at exactly 1.125 it stays a placeholder.
	/// </summary>
	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	[SerializeField]
	private UISprite iconBg = null;
	[SerializeField]
	private GameObject icon = null;
	[SerializeField]
	private UISprite rarity = null;
	[SerializeField]
	private GameObject isAntiEnemy = null;
	[SerializeField]
	private UILabel name = null;
	[SerializeField]
	private UILabel description = null;
	[SerializeField]
	private GameObject limitDateLabelObj = null;
	[SerializeField]
	private UILabel limitDate = null;
	[SerializeField]
	private UILabel GetDate = null;
	[SerializeField]
	private GameObject countObject = null;
	[SerializeField]
	private UILabel count = null;
	[SerializeField]
	private UILabel level = null;
	[SerializeField]
	private GameObject overLimit = null;
	[SerializeField]
	private UILabel overLimitLabel = null;
	[SerializeField]
	private UIAtlas iconAtlas = null;

	/// <summary>
	/// Object that receives onCreate_GiftBoxItem and click messages; when it is null, both are
	/// skipped.
	/// </summary>
	private GameObject Target { get; set; }
	private GameObject Parent { get; set; }
	/// <summary>
	/// Only one of GiftData and ReceivedGiftData is set, depending on the create overload used;
	/// Update tells them apart by checking whether GiftData is non-null.
	/// </summary>
	public Gift GiftData { get; private set; }
	public ReceivedGift ReceivedGiftData { get; private set; }
	/// <summary>
	/// Row position, used as the slot in UI_GiftBox.CreateList.
	/// </summary>
	public int Index { get; private set; }
	private string Name { get; set; }

	/// <summary>
	/// False for placeholders, which do the lazy build in Update; true for real rows, whose Update
	/// does nothing.
	/// </summary>
	public bool IsCreated { get; set; }
	/// <summary>
	/// Makes a placeholder skip its first Update before its position is tested.
	/// </summary>
	private bool UpdateDelay { get; set; }

	/// <summary>
	/// Names the object from a three-digit index, the Id and the item type: index 7, Id "42" and
	/// Weapon give 007_42_Weapon. Only a real row (isDummy false) loads the full prefab and calls
	/// setData; a placeholder just adds this component to the dummy prefab.
	/// </summary>
	public static GameObject create( GameObject target, GameObject parent, Gift gift, int index, bool isDummy = true ) {
		GameObject instance;
		UI_GiftBoxItem item;
		
		var name = string.Format( "{0:D3}", index ) + "_" + gift.Id.ToString() + "_" + gift.ItemType.ToString();
		if( !isDummy ) {
			instance = PrefabFactory.create( "Prefabs/UI/UI_GiftBoxItem", name, parent, true );
			item = instance.GetComponent<UI_GiftBoxItem>();
			item.setData( gift );
			item.IsCreated = true;
		}
		else {
			instance = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", name, parent, true );
			instance.GetComponent<UI_DummyItem>().setSpriteSize( parent );
			item = instance.AddComponent<UI_GiftBoxItem>();
			item.IsCreated = false;
		}

		item.Target = target;
		item.Parent = parent;
		item.GiftData = gift;
		item.Index = index;
		item.Name = name;
		item.UpdateDelay = false;
		return instance;
	}

	/// <summary>
	/// Same steps for a received gift, stored in ReceivedGiftData instead.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent, ReceivedGift gift, int index, bool isDummy = true) {
		GameObject instance;
		UI_GiftBoxItem item;

		var name = string.Format( "{0:D3}", index ) + "_" + gift.Id.ToString() + "_" + gift.ItemType.ToString();
		if( !isDummy ) {
			instance = PrefabFactory.create( "Prefabs/UI/UI_GiftBoxItem", name, parent, true );
			item = instance.GetComponent<UI_GiftBoxItem>();
			item.setData( gift );
			item.IsCreated = true;
		}
		else {
			instance = PrefabFactory.create( "Prefabs/UI/UI_DummyItem", name, parent, true );
			item = instance.AddComponent<UI_GiftBoxItem>();
			item.IsCreated = false;
		}

		item.Target = target;
		item.Parent = parent;
		item.ReceivedGiftData = gift;
		item.Index = index;
		item.Name = name;
		item.UpdateDelay = false;
		return instance;
	}

	public void Update() {
		if( !this.IsCreated ) {
			if( !this.UpdateDelay ) {
				this.UpdateDelay = true;
				return;
			}
			if( this.gameObject.transform.position.y >= ENABLE_TOP ) {
				return;
			}
			if( this.gameObject.transform.position.y <= ENABLE_BOTTOM ) {
				return;
			}
			GameObject go;
			if( this.GiftData != null ) {
				go = create( this.Target, this.Parent, this.GiftData, this.Index, false );
			}
			else {
				go = create( this.Target, this.Parent, this.ReceivedGiftData, this.Index, false );
			}
			// The real row takes the placeholder's local position so it fills the same slot; the
			// placeholder is then destroyed with zero delay.
			go.transform.localPosition = this.gameObject.transform.localPosition;
			if( this.Target != null ) {
				this.Target.GetComponent<UI_GiftBox>().onCreate_GiftBoxItem( this, go );
			}
			DelayedDestroy.destroy( this.gameObject, 0f );
			return;
		}
	}

	/// <summary>
	/// Unreceived gifts pass isReceived as false, so their time limit is shown.
	/// </summary>
	private void setData( Gift gift ) {
		this.setData( gift.ItemType, gift, gift.Rarity, gift.IconBackground, gift.Name, gift.Message, gift.Count, gift.GetTime, false, gift.LimitedTime, gift.Level, gift.CompositionCount, gift.AntiEnemyStartDate, gift.AntiEnemyEndDate);
	}

	/// <summary>
	/// Received gifts pass their own IsReceived flag.
	/// </summary>
	private void setData( ReceivedGift gift ) {
		this.setData( gift.ItemType, gift, gift.Rarity, gift.IconBackground, gift.Name, gift.Message, gift.Count, gift.GetTime, gift.IsReceived, gift.LimitedTime, gift.Level, gift.CompositionCount, gift.AntiEnemyStartDate, gift.AntiEnemyEndDate);
	}

	/// <summary>
	/// Gil, Crystal and AP use a fixed sprite from iconAtlas and put the count into the name, as in
	/// "&lt;label&gt;×500", with the separate count hidden. Every other type loads its icon from an
	/// asset bundle and shows the count separately, as in "×3".
	/// </summary>
	private void setData( GameEnum.Item itemType, IAssetBundleIcon model, GameEnum.Rarity giftRarity, GameEnum.IconBackground iconBackground, string giftName, string message, long giftCount, System.DateTime getDate, bool isReceived, System.DateTime limitedTime, long giftLevel, long giftOverLimitCount, System.DateTime antiEnemyStartDate, System.DateTime antiEnemyEndDate) {

		if(itemType == GameEnum.Item.Gil || itemType == GameEnum.Item.Crystal) {
			var iconSprite = this.icon.GetComponent<UISprite>();
			iconSprite.atlas = this.iconAtlas;
			iconSprite.spriteName = itemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
			this.name.text = string.Format( "{0}×{1}"
				, Localization.Get( ( itemType == GameEnum.Item.Gil ? "Label_Menu_Gift_Gil" : "Label_Menu_Gift_Jem" ) )
				, giftCount);
			this.countObject.SetActive(false);
		}
		else if(itemType == GameEnum.Item.AchievementPoint) {
			var iconSprite = this.icon.GetComponent<UISprite>();
			iconSprite.atlas = this.iconAtlas;
			iconSprite.spriteName = "ic_ap_l";
			this.name.text = string.Format( "{0}×{1}"
				, Localization.Get( "Label_Menu_Gift_AP" )
				, giftCount);
			this.countObject.SetActive(false);
		}
		else {
			AssetBundleHelper.Instance.loadIcon(this.icon, model, null, null);
			this.name.text = Localization.Get(giftName);
			this.countObject.SetActive(true);
			this.count.text = string.Format( "×{0}", giftCount );
		}

		// The level text is always written but is shown only for Weapon, Bike and Materia.
		this.level.gameObject.SetActive(itemType == GameEnum.Item.Weapon || itemType == GameEnum.Item.Bike || itemType == GameEnum.Item.Materia);
		this.level.text = "LV" + giftLevel;
		
		this.overLimit.SetActive( giftOverLimitCount > 0 );
		this.overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), giftOverLimitCount);

		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(itemType, giftRarity, iconBackground);
		this.rarity.spriteName = MenuHelper.getRaritySpriteName(giftRarity);
		// The marker is active when server time lies in the start-to-end range, with both ends
		// included.
		this.isAntiEnemy.SetActive( antiEnemyStartDate <= UniqueComponent<gv>.Instance.Now.ServerTime && UniqueComponent<gv>.Instance.Now.ServerTime <= antiEnemyEndDate);
		this.description.text = Localization.Get(message);
		this.GetDate.text = string.Format( Localization.Get( "Label_Menu_Gift_GetDayValue" ), getDate.Year, getDate.Month, getDate.Day, getDate.Hour, getDate.Minute );

		// Unreceived rows show the time left until limitedTime, measured against DateTimeNow;
		// received rows show the received label and hide the limit caption object.
		if(!isReceived) {
			this.limitDate.text = MenuHelper.getTimeLimitString(limitedTime, UniqueComponent<gv>.Instance.Now.DateTimeNow, Localization.Get("Label_Common_Empty"));
		}
		else {
			this.limitDate.text = Localization.Get("Label_Menu_Gift_Received");
			this.limitDateLabelObj.SetActive( false );
		}
	}

	/// <summary>
	/// SendMessage calls methods by name, so this reaches the private onClick_GiftBoxItem on the
	/// UI_GiftBox object and passes GiftData.
	/// </summary>
	public void onClick_ListItem() {

		if( this.Target != null ) {
			this.Target.SendMessage( "onClick_GiftBoxItem", this.GiftData );
		}
	}
}
