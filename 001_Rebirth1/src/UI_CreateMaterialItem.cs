/*
 * Shows one material needed to create a weapon or bike. The icon, background and rarity come from
 * the material at creation, and setItemData later compares the player's stock with the needed
 * count. A click passes the item to the target's onClick_MaterialIcon, fetching it by MaterialId
 * first when no item was given.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;


public class UI_CreateMaterialItem : MyMonoBehaviour, GetItemListener.IEventListener
{
	#region 属性
	
	[SerializeField]
	private UISprite icon;
	
    [SerializeField]
    private UISprite iconBackground;

    [SerializeField]
    private UISprite rarity;
	
	[SerializeField]
	private GameObject iconFilter;
	
	[SerializeField]
	private GameObject countPanel;
	
	[SerializeField]
    private UILabel needCount;

    [SerializeField]
    private UILabel currentCount;
	
	[SerializeField]
    private UISprite countSprite;

    [SerializeField]
    private UIButton button;

    private GameObject Target { get; set; }

	public string MaterialId { get; set;}
	
	private Item ItemData { get; set;}

	private long NeedCount { get; set; }

    #endregion

    /// <summary>
    /// Both create overloads do the same setup, one for weapon materials and one for bike
    /// materials. NeedCount must be set here before setItemData uses it.
    /// </summary>
    public static GameObject create(GameObject parent, GameObject target, UnlockWeapon.CreateMaterial material)
    {
        GameObject obj = PrefabFactory.create("Prefabs/UI/UI_CreateMaterialItem", "UI_CreateMaterialItem", parent, true);
        UI_CreateMaterialItem item = obj.GetComponent<UI_CreateMaterialItem>();
        item.Target = target;

	    AssetBundleHelper.Instance.loadIcon(item.icon.gameObject, material);
		NGUIUtils.setSprite(item.iconBackground.gameObject, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, material.Rarity, material.IconBackground));
        item.rarity.spriteName = MenuHelper.getRaritySpriteName(material.Rarity);

        item.MaterialId = material.MaterialId;
        item.NeedCount = material.Count;
        return obj;
    }

    public static GameObject create(GameObject parent, GameObject target, UnlockBike.CreateMaterial material)
    {
        GameObject obj = PrefabFactory.create("Prefabs/UI/UI_CreateMaterialItem", "UI_CreateMaterialItem", parent, true);
        UI_CreateMaterialItem item = obj.GetComponent<UI_CreateMaterialItem>();
        item.Target = target;

        AssetBundleHelper.Instance.loadIcon(item.icon.gameObject, material);
        NGUIUtils.setSprite(item.iconBackground.gameObject, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, material.Rarity, material.IconBackground));
        item.rarity.spriteName = MenuHelper.getRaritySpriteName(material.Rarity);

        item.MaterialId = material.MaterialId;
        item.NeedCount = material.Count;

        return obj;
    }
    
    /// <summary>
    /// A null item is treated as a held count of zero.
    /// </summary>
    public void setItemData(Item item)
    {
    	ItemData = item;
    	
    	// Shows the needed count. With 5 needed and 3 held, the count backdrop turns red and 3 is
    	// shown; with 5 held, the colour is left as it was.
    	countPanel.SetActive(true);
    	needCount.text = NeedCount .ToString();
    	
    	if (item != null)
    	{
    		if (item.Count < NeedCount)
    		{
    			countSprite.color = MenuHelper.BackGround_Color_Red;
    		}
    		
	    	currentCount.text = item.Count .ToString();
    	}
    	else
    	{
    		// With no item, the count is shown as 0 in red, the icon is covered by the filter and
    		// the button component is disabled.
    		countSprite.color = MenuHelper.BackGround_Color_Red;
    		iconFilter.SetActive(true);
    		button.enabled = false;
    		currentCount.text = "0";
    	}
    }

    public void onClick_Item()
    {
		// An item from setItemData is sent at once. Otherwise the item is requested by MaterialId,
		// and onGetItem forwards the reply.
		if(ItemData != null){
			Target.SendMessage("onClick_MaterialIcon", ItemData);
			return;
		}

		RequestHelper.getItem (this, MaterialId);
		return;
    }
    
    
	#region onGetItem:	アイテム詳細取得監聽
	public void onGetItem(Item response) 
	{
		Logger.info("===onGetitem===");
		// A null response is ignored without feedback.
		if (response != null) {
			Target.SendMessage("onClick_MaterialIcon", response);
		} else {
			return;
		}
	}
	
	public void onGetItemFailed() 
	{
		Logger.info("===onGetItemFailed===");
        // Uses the fixed error code 218; only the Title choice acts.
        MenuHelper.processCommonError(218,
		                              delegate(CommonErrorHelper.Type type) {
		                              	if (type == CommonErrorHelper.Type.Title) {
		                              		MenuHelper.changeSceneTitle();
		                              	} else {
		                              		return;
		                              	}
		                              }
		                              );
	}
	#endregion
}
