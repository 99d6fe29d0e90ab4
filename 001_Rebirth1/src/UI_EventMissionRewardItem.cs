/*
 * Creates a reward row for one event mission quota. The row shows the count range to reach, the
 * reward's name and amount, its icon and rarity, and markers for level, over-limit composition
 * count and achievement. Currency rewards use sprites from a serialized atlas, while other rewards
 * load their icon from an asset bundle.
 */
using UnityEngine;
using GameEnum;
using Rebirth1.Model;

public partial class UI_EventMissionRewardItem : MyMonoBehaviour {
	
	[SerializeField] private UILabel achieveCount;
	[SerializeField] private UILabel itemDescription;
	[SerializeField] private GameObject status;
	[SerializeField] private UISprite iconBg;
	[SerializeField] private GameObject icon;
	[SerializeField] private UISprite rarity;
	[SerializeField] private GameObject level;
	[SerializeField] private UILabel levelLabel;
	[SerializeField] private GameObject overLimit;
	[SerializeField] private UILabel overLimitLabel;
	[SerializeField] private UIAtlas iconAtlas;
	
	private GameObject Target { get; set; }
	
	public static void create( GameObject target, GameObject parent, EventInfo eventInfo, EventMission.Quota quota, EventMission.QuotaItem quotaItem ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_EventMissionRewardItem", "UI_EventMissionRewardItem", parent);
		UI_EventMissionRewardItem script = obj.GetComponent<UI_EventMissionRewardItem>();
		
		script.Target = target;
		
		script.setEventMissionRewardData( eventInfo, quota, quotaItem );
	}

	/// <summary>
	/// Shows the count range, the reward, its level and over-limit count, and whether it is achieved.
	/// </summary>
	private void setEventMissionRewardData( EventInfo eventInfo, EventMission.Quota quota, EventMission.QuotaItem quotaItem ) {
		// A single count is shown alone: 10 and 10 give "10", while 10 and 20 give "10～20".
		this.achieveCount.text = quota.QuotaCount == quota.QuotaCountTo
			? quota.QuotaCount.ToString()
			: string.Format("{0}～{1}", quota.QuotaCount, quota.QuotaCountTo);
		this.itemDescription.text = string.Format("{0}×{1}", Localization.Get(quotaItem.ItemName), quotaItem.ItemCount);
		this.status.SetActive(quota.IsAchieved);

		// ItemRarity is a number that is cast to the Rarity enum for the sprite lookups below.
		Rarity itemRarity = (Rarity)quotaItem.ItemRarity;
		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(quotaItem.ItemType, itemRarity, quotaItem.ItemIconBackground);
		this.rarity.spriteName = MenuHelper.getRaritySpriteName(itemRarity);
		if (quotaItem.ItemType == GameEnum.Item.Gil || quotaItem.ItemType == GameEnum.Item.Crystal) {
			UISprite sprite = this.icon.GetComponent<UISprite>();
			sprite.atlas = this.iconAtlas;
			sprite.spriteName = quotaItem.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
		} else {
			AssetBundleHelper.Instance.loadIcon(this.icon, quotaItem.ItemAssetBundleName);
		}
		// The level marker appears only for costumes, bikes and weapons, but the label text is set
		// for every type, for example "LV5" for level 5.
		this.level.SetActive(quotaItem.ItemType == GameEnum.Item.Costume || quotaItem.ItemType == GameEnum.Item.Bike || quotaItem.ItemType == GameEnum.Item.Weapon);
		this.levelLabel.text = "LV" + quotaItem.ItemLevel;
		// The over-limit marker shows only for a composition count above zero, yet its text is
		// filled from the localized template either way.
		this.overLimit.SetActive(quotaItem.ItemCompositionCount > 0);
		this.overLimitLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), quotaItem.ItemCompositionCount);
	}
}
