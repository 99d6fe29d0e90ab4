/*
 * Shows one material required for a composition. create fills the icon, background and rarity from
 * the server's material entry and stores the required count. setItemData then compares the
 * player's owned item against that count and marks a shortfall. A click passes the owned item to
 * target; with nothing owned, it first requests the item, and the reply arrives in onGetItem or
 * onGetItemFailed.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;

public class UI_StrengthenMaterialItem : MyMonoBehaviour, GetItemListener.IEventListener
{
  [SerializeField]
  private UISprite icon;
  [SerializeField]
  private UISprite iconBackground;
  [SerializeField]
  private UISprite rarity;
  [SerializeField]
  private UILabel count;
  [SerializeField]
  private UILabel needCount;
  [SerializeField]
  private UIButton button;
  [SerializeField]
  private GameObject filter;
  [SerializeField]
  private UISprite countBackGround;
  private GameObject target;

  public string MaterialId { get; set; }

  private Item ItemData { get; set; }

  private long NeedCount { get; set; }

  public bool IsShort { get; private set; }

  public static GameObject create(GameObject parent, GameObject target, PreCompositionResponse.CompositionMaterial material)
  {
    GameObject gameObject = PrefabFactory.create("Prefabs/UI/UI_StrengthenMaterialItem", "StrengthenMaterialItem", parent, true);
    UI_StrengthenMaterialItem component = gameObject.GetComponent<UI_StrengthenMaterialItem>();
    component.target = target;
    component.MaterialId = material.ItemId;
    component.NeedCount = material.Count;
    AssetBundleHelper.Instance.loadIcon(component.icon.gameObject, material, null, null);
    UnityLibs.NGUIUtils.setSprite(component.iconBackground.gameObject, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, material.Rarity, material.IconBackground));
    component.rarity.spriteName = MenuHelper.getRaritySpriteName(material.Rarity);
    return gameObject;
  }

  public void setItemData(Item item)
  {
    this.ItemData = item;
    // The required count is shown whether or not the player owns any of the material.
    this.needCount.text = this.NeedCount.ToString();
    if (this.ItemData != null)
    {
      this.count.text = item.Count.ToString();
      // For example, owning 3 against a need of 5 turns the count background red and sets IsShort.
      // Owning 5 returns early. IsShort is never cleared here, so it stays true from any earlier
      // shortfall.
      if ((long) item.Count >= this.NeedCount)
        return;
      this.countBackGround.color = MenuHelper.BackGround_Color_Red;
      this.IsShort = true;
    }
    else
    {
      // With no owned item, the entry is also dimmed by the filter and its button component
      // disabled.
      this.countBackGround.color = MenuHelper.BackGround_Color_Red;
      this.filter.SetActive(true);
      this.button.enabled = false;
      this.IsShort = true;
    }
  }

  public void onClick_StrengthenMaterialItem()
  {
    // Owned items go straight to target; otherwise the item data is fetched first.
    if (this.ItemData != null)
      this.target.SendMessage("onClick_MaterialIcon", this.ItemData);
    else
      this.getItem();
  }

  private void getItem()
  {
    RequestHelper.getItem(this, this.MaterialId);
  }

  public void onGetItem(Item response)
  {
    Logger.info("===onGetitem===");
    // A null reply is ignored and nothing is sent to target.
    if (response == null)
      return;
    this.target.SendMessage("onClick_MaterialIcon", response);
  }

  public void onGetItemFailed()
  {
    Logger.info("===onGetItemFailed===");
    // Shows the shared error dialog. Only when the player picks the title option does the game
    // return to the title scene.
    MenuHelper.processCommonError(218, type =>
    {
      if (type != CommonErrorHelper.Type.Title)
        return;
      MenuHelper.changeSceneTitle();
    });
  }
}
