/*
 * Fills one item icon. It picks the picture, and it shows the level, over-limit and anti-enemy
 * markers only for equipment-like types. It always sets the background and rarity sprites through
 * MenuHelper. Any type other than Gil, Crystal or None loads its picture asynchronously. The asset
 * name comes from Item2eIcon and cIconManager.getName, and the result is handed to
 * AssetBundleHelper. Item2eIcon is the static mapping from item type to icon kind that this lookup
 * relies on.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Model;

namespace Rebirth1.Duel
{
  public class mbMissionResultItemIcon : MonoBehaviour
  {
    [SerializeField]
    private GameObject m_icon = null;// アイコン

    [SerializeField]
    private UISprite m_iconBg;  // アイコン背景
    [SerializeField]
    private UISprite m_rarity;      //レアリティ
    [SerializeField]
    private UILabel m_itemLevel = null;// アイテムレベル

    [SerializeField]
    private UILabel m_itemOverLimitText = null;// オーバーリミットの回数
    [SerializeField]
    private GameObject m_itemOverLimit = null;// オーバーリミットアイコン

    [SerializeField]
    private GameObject m_isAntiEnemy = null;// 逆ザンピン敵出現中アイコン

    public void setData(GameEnum.Item itemType, int itemID, GameEnum.Rarity rarity, GameEnum.IconBackground iconBackground, long itemLevel, long equipOverLimitCount, System.DateTime antiEnemyStartDate, System.DateTime antiEnemyEndDate)
    {
      // Gil and Crystal use fixed built-in sprites; an item of no kind loads no picture at
      // all.
      if (itemType == GameEnum.Item.Gil || itemType == GameEnum.Item.Crystal)
      {
        UISprite sprite = m_icon.GetComponent<UISprite>();
        sprite.spriteName = (itemType == GameEnum.Item.Gil ? "ic_gil_l" : "ic_jem_l");
      }
      else if (itemType != GameEnum.Item.None)
      {
        // アイコンの画像は非同期で取得する
        IAssetBundleIcon mdl_icon = new Item();

        // The asset name depends on both the icon kind and the item ID; a type that maps to NONE
        // still reaches this line unless it is None itself.
        mdl_icon.AssetName = cIconManager.getName(Item2eIcon(itemType), itemID);
        AssetBundleHelper.Instance.loadIcon(m_icon.gameObject, mdl_icon);
      }

      // Only Weapon, Bike and Materia show the level, over-limit and anti-enemy parts; every other
      // type hides all three in the else branch.
      if (itemType == GameEnum.Item.Weapon || itemType == GameEnum.Item.Bike || itemType == GameEnum.Item.Materia)
      {
        m_itemLevel.gameObject.SetActive(true);
        // The level gets an LV prefix, e.g. 12 gives LV12.
        m_itemLevel.text = "LV" + itemLevel;

        // The over-limit icon shows only for a positive count, but its text is always formatted
        // with the count as argument 0.
        m_itemOverLimit.SetActive(equipOverLimitCount > 0);
        m_itemOverLimitText.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), equipOverLimitCount);

        if (UniqueComponent<gv>.Instance != null && UniqueComponent<gv>.Instance.Now != null)
        {
          // Both ends of the date window are inclusive; with no current server time available, the
          // mark is hidden.
          this.m_isAntiEnemy.SetActive(antiEnemyStartDate <= UniqueComponent<gv>.Instance.Now.ServerTime && UniqueComponent<gv>.Instance.Now.ServerTime <= antiEnemyEndDate);
        }
        else
        {
          this.m_isAntiEnemy.SetActive(false);
        }

      }
      else
      {
        m_itemLevel.gameObject.SetActive(false);
        m_itemOverLimit.SetActive(false);
        m_isAntiEnemy.SetActive(false);
      }

      m_iconBg.spriteName = MenuHelper.getIconBgSpriteName(itemType, rarity, iconBackground);
      m_rarity.spriteName = MenuHelper.getRaritySpriteName(rarity);
    }

    //========================================================================
    /// <summary>
    /// アイテムを eIcon に変換する関数
    /// </summary>
    /// <param name="itemCategory">アイテム種側</param>
    /// <returns>アイコン種別</returns>
    public static eIcon Item2eIcon(GameEnum.Item itemCategory)
    {
      // Types with no case of their own, such as None, map to NONE.
      eIcon icon = eIcon.NONE;
      switch (itemCategory)
      {
        case GameEnum.Item.Bike:
          icon = eIcon.BIKE;
          break;

        case GameEnum.Item.Material:
          icon = eIcon.INGREDIENT;
          break;

        case GameEnum.Item.Materia:
          icon = eIcon.MATERIA;
          break;

        case GameEnum.Item.Weapon:
          icon = eIcon.WEAPON;
          break;

        case GameEnum.Item.Gil:
          icon = eIcon.GIL;
          break;

        case GameEnum.Item.Crystal:
          icon = eIcon.GEM;
          break;

        case GameEnum.Item.Costume:
          icon = eIcon.COSTUME;
          break;

        case GameEnum.Item.Supporter:
          icon = eIcon.SUPPORTERa;
          break;

        case GameEnum.Item.Icon:
          icon = eIcon.USERICON;
          break;

        default:
          icon = eIcon.NONE;
          break;
      }

      return icon;
    }
  }
}
