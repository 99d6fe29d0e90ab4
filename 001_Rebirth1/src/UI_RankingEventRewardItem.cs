/*
 * Builds one reward row for a ranking event. create instantiates the prefab under parent and fills
 * it from one quota and its reward item.
 */
using UnityEngine;
using Rebirth1.Model;

public partial class UI_RankingEventRewardItem : MyMonoBehaviour
{
	[SerializeField]
	private UILabel achieveCount;
	[SerializeField]
	private UILabel itemDescription;
	[SerializeField]
	private GameObject status;

	[SerializeField]
	private UISprite iconBg = null;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private UISprite rarity = null;
	[SerializeField]
	private UIAtlas iconAtlas;

	private GameObject Target { get; set; }

	/// <summary>
	/// Target is stored on the row, but the created GameObject is not returned, so callers reach it
	/// through parent.
	/// </summary>
	public static void create(GameObject target, GameObject parent, Rebirth1.Model.EventInfo eventInfo, gv.EventQuotaData.Quota quota, gv.EventQuotaData.QuotaItem quotaItem)
	{
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RankingEventRewardItem"
		                                       , "UI_RankingEventRewardItem"
		                                       , parent);
		UI_RankingEventRewardItem node = item.GetComponent< UI_RankingEventRewardItem>();
		
		node.Target = target;
		node.setEventMissionRewardData(eventInfo ,quota, quotaItem);
	}

	/// <summary>
	/// Shows the rank range, the reward and whether it is achieved. Gil and gems use the local
	/// atlas; other items load their icon from an asset bundle.
	/// </summary>
	private void setEventMissionRewardData(Rebirth1.Model.EventInfo eventInfo, gv.EventQuotaData.Quota quota, gv.EventQuotaData.QuotaItem quotaItem)
	{
		// A single rank prints alone and a span prints as from～to. For example, 11 and 50 give
		// 11～50, while 1 and 1 give 1.
		this.achieveCount.text = quota.QuotaCount == quota.QuotaCountTo
			? quota.QuotaCount.ToString()
			: string.Format("{0}～{1}", quota.QuotaCount, quota.QuotaCountTo);
		// For example, a localized item name Potion with count 3 shows Potion×3.
		this.itemDescription.text = string.Format("{0}×{1}", Localization.Get(quotaItem.ItemName), quotaItem.ItemCount);
		// The achieved marker follows IsAchieved each time data is set.
		this.status.SetActive(quota.IsAchieved);

		// ItemRarity is cast to the enum. It then selects the background sprite (together with
		// item type and the background field) and the rarity badge.
		GameEnum.Rarity itemRarity = (GameEnum.Rarity)quotaItem.ItemRarity;
		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(quotaItem.ItemType, itemRarity, quotaItem.ItemIconBackground);
		this.rarity.spriteName = MenuHelper.getRaritySpriteName(itemRarity);
		if (quotaItem.ItemType == GameEnum.Item.Gil || quotaItem.ItemType == GameEnum.Item.Crystal)
		{
			UISprite sprite = this.icon.GetComponent<UISprite>();
			sprite.atlas = this.iconAtlas;
			// Gil picks ic_gil_l and Crystal picks ic_jem_l from the assigned atlas.
			sprite.spriteName = quotaItem.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
		}
		else
		{
			AssetBundleHelper.Instance.loadIcon(this.icon, quotaItem.ItemAssetBundleName);
		}
	}
}
