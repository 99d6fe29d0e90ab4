/*
 * Creates and fills one row of the invite reward list. create instantiates the prefab, stores
 * target in Target and calls setInviteRewardData with the reward and the invite count it needs.
 * The row shows the required count and a cleared mark once the player's invite count in gv has
 * reached it. It also shows the item icon and background, the item name with its count, and the
 * rarity sprite.
 */
using UnityEngine;
using Rebirth1.Model;

//! Menu_InviteCode
public class UI_InviteRewardItem : MyMonoBehaviour {

    //Object
    [SerializeField]
    private UILabel inviteCount;

    [SerializeField]
    private UILabel itemDescription;

    [SerializeField]
    private GameObject status;

    //Icon
    [SerializeField]
    private UISprite iconBg;

    [SerializeField]
    private GameObject icon;
    
    [SerializeField]
    private UISprite rarity;

    //Atlas
    [SerializeField]
    private UIAtlas iconAtlas;

    //Others
    private GameObject Target { get; set; }

	//*************************************************************
	public static void create(GameObject target, GameObject parent, gv.InviteInfoData.InviteRewardData.RewardData rewardData, long inviteQuota)
    {
        var g = PrefabFactory.create("Prefabs/UI/UI_InviteRewardItem", "UI_InviteRewardItem", parent, true);
        var script = g.GetComponent<UI_InviteRewardItem>();
        script.Target = target;
        script.setInviteRewardData(rewardData, inviteQuota);
    }

    //*************************************************************
    public void setInviteRewardData(gv.InviteInfoData.InviteRewardData.RewardData rewardData, long inviteQuota)
    {
        string itemName = string.Empty;

        //条件
        inviteCount.text = string.Format(Localization.Get("Menu_Other_InviteCodeReward_Invited"), inviteQuota);

        //条件クリア状態
        status.SetActive(inviteQuota <= UniqueComponent<gv>.Instance.InviteInfo.InviteCount);
        
        //アイコンと名前
        if (rewardData.ItemType == GameEnum.Item.Gil || rewardData.ItemType == GameEnum.Item.Crystal)
        { 
            UISprite sprite = icon.GetComponent<UISprite>();
            sprite.atlas = iconAtlas;
            sprite.spriteName = rewardData.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
			
			itemName = rewardData.ItemType == GameEnum.Item.Gil ? Localization.Get("Label_Menu_Gift_Gil") : Localization.Get("Label_Menu_Gift_Jem");
        }
        else if (rewardData.ItemType == GameEnum.Item.AchievementPoint)
        { 
            UISprite sprite = icon.GetComponent<UISprite>();
            sprite.atlas = iconAtlas;
            sprite.spriteName = "ic_ap_l";

            itemName = Localization.Get("Label_Menu_Gift_AP");
        }
        else
        {
            AssetBundleHelper.Instance.loadIcon(icon, MenuHelper.getAssetBundleModel(rewardData.ItemType, rewardData.AssetName));
            // Name is converted with ToString and used as the localization key.
            itemName = Localization.Get(rewardData.Name.ToString());
        }
        
        //背景色
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(rewardData.ItemType, (GameEnum.Rarity)rewardData.Rarity, (GameEnum.IconBackground)rewardData.IconBackground);

        //説明
        itemDescription.text = itemName + " × " + rewardData.Count;

        //レアリティ
        rarity.spriteName = MenuHelper.getRaritySpriteName((GameEnum.Rarity)rewardData.Rarity);
    }
}
