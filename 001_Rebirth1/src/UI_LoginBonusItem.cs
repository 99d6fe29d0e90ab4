/*
 * Creates one day's cell of the login bonus list from a prefab and fills it from a
 * gv.LoginBonusData. It sets the icon, the background with its shadow and effect, and the rarity.
 * It adds a level badge for costumes, bikes and weapons, an over-limit note when CompositionCount
 * is positive, and the day label. dayCount is zero-based, and its comparison with todayCount
 * decides between the received mark and the highlight effect.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_LoginBonusItem : MyMonoBehaviour
{
	//Object
	[SerializeField]
	private UISprite icon;
    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private UISprite iconBgShadow;
    [SerializeField]
    private UISprite iconBgEffect;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private GameObject level;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private GameObject overLimit;
    [SerializeField]
    private UILabel overLimitLabel;
    [SerializeField]
    private UILabel dayCountLabel;
    [SerializeField]
    private UISprite getMark;
    [SerializeField]
    private GameObject getEffect;
    [SerializeField]
    private UIAtlas iconAtlas;

    public static GameObject create(GameObject parent, gv.LoginBonusData gift, int dayCount, int todayCount)
	{
		var g = PrefabFactory.create (
			"Prefabs/UI/UI_LoginBonusItem", "LoginBonusItem",
			parent, true);
		var script = g.GetComponent<UI_LoginBonusItem> ();
        script.setData(gift, dayCount, todayCount);
		return g;
	}

    private void setData(gv.LoginBonusData gift, int dayCount, int todayCount)
	{
        // アイコン
        if (gift.ItemType == GameEnum.Item.Gil || gift.ItemType == GameEnum.Item.Crystal)
		{
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.atlas = iconAtlas;
			sprite.spriteName = gift.ItemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l";
		}
		else
		{
            // Other items load their icon with the gift itself as the asset model.
            AssetBundleHelper.Instance.loadIcon(icon.gameObject, gift);
        }

        // 背景
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(gift.ItemType, gift.Rarity, gift.IconBackground);
        iconBgShadow.spriteName = MenuHelper.getIconBgSpriteName(gift.ItemType, gift.Rarity, gift.IconBackground);
        iconBgEffect.spriteName = MenuHelper.getIconBgEffectSpriteName(gift.IconBackground);
        // レアリティ
        rarity.spriteName = MenuHelper.getRaritySpriteName(gift.Rarity);
        // レベル
        level.SetActive(gift.ItemType == GameEnum.Item.Costume 
            || gift.ItemType == GameEnum.Item.Bike
            || gift.ItemType == GameEnum.Item.Weapon);
        // The level text is set for every item, even when the badge is hidden.
        levelLabel.text = "LV" + gift.Level;
        // 報酬後の所持数
        overLimit.SetActive(gift.CompositionCount > 0);
        overLimitLabel.text
            = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"),
                gift.CompositionCount);
		// dayCount is zero-based, so the label shows dayCount + 1: index 0 reads as day 1.
		dayCountLabel.text = string.Format(Localization.Get("Label_Menu_LoginBonus_DayCount"), dayCount + 1);
		// Earlier days get the received mark and the current day gets the effect; with todayCount
		// 3, days 0 to 2 show the mark, day 3 shows the effect and later days show neither.
		getMark.gameObject.SetActive(dayCount < todayCount);
        getEffect.SetActive(dayCount == todayCount);
    }
}
