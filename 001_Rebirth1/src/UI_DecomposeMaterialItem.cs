/*
 * Builds one cell of the decomposition list that shows a required material's icon, background,
 * rarity and count, and reports taps to the target object through onClick_MaterialIcon. If the
 * cell already holds item data, it sends that data directly. Otherwise it asks the server for the
 * item by MaterialId and forwards the response from onGetItem. A failed lookup is handled as a
 * missing-item error that can send the player back to the title scene.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

//分解メニューの下画面で使われるアイテムの部品
public class UI_DecomposeMaterialItem : MyMonoBehaviour ,GetItemListener.IEventListener{

	[SerializeField] private UISprite icon;
	[SerializeField] private UISprite iconBackground;
	[SerializeField] private UISprite rarity;
	[SerializeField] private UILabel count;
	[SerializeField] private UIButton button;
	[SerializeField] private GameObject filter;

	private GameObject Target { get; set; }
	
	public string MaterialId { get; set; }
	
	private Item ItemData { get; set; }

	//分解用システムの武器合成必要アイテムセルの生成メソッド
	public static GameObject create( GameObject parent, GameObject target, Rebirth1.Model.Weapon.CompositionMaterial decomposeMaterial ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_DecomposeMaterialItem", "UI_DecomposeMaterialItem", parent);
		UI_DecomposeMaterialItem script = obj.GetComponent<UI_DecomposeMaterialItem>();
		
		script.count.text = string.Format(Localization.Get("Message_Menu_Custom_Weapon_DecompositionWeapon_ItemCount"), decomposeMaterial.Count);

		script.MaterialId = decomposeMaterial.ItemId;

		script.Target = target;
		
		AssetBundleHelper.Instance.loadIcon (script.icon.gameObject, decomposeMaterial);
		NGUIUtils.setSprite( script.iconBackground.gameObject, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, decomposeMaterial.Rarity, decomposeMaterial.IconBackground) );
		
		script.rarity.spriteName = MenuHelper.getRaritySpriteName( decomposeMaterial.Rarity );

		return obj;
	}
	
	//分解用システムの装備合成必要アイテムセルの生成メソッド
	public static GameObject create( GameObject parent, GameObject target, Rebirth1.Model.Bike.CompositionMaterial decomposeMaterial ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_DecomposeMaterialItem", "UI_DecomposeMaterialItem", parent);
		UI_DecomposeMaterialItem script = obj.GetComponent<UI_DecomposeMaterialItem>();
		
		script.count.text = string.Format(Localization.Get("Message_Menu_Custom_Weapon_DecompositionWeapon_ItemCount"), decomposeMaterial.Count);

		script.MaterialId = decomposeMaterial.ItemId;

		script.Target = target;
		
		AssetBundleHelper.Instance.loadIcon (script.icon.gameObject, decomposeMaterial);
		NGUIUtils.setSprite( script.iconBackground.gameObject, MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, decomposeMaterial.Rarity, decomposeMaterial.IconBackground) );
		
		script.rarity.spriteName = MenuHelper.getRaritySpriteName( decomposeMaterial.Rarity );

		return obj;
	}

	//アイテムデータをセットし、かつ選択不可部品のフィルター処理を行うメソッド
	public void setItemData(Item item)
	{
		ItemData = item;
		
		// A null item greys the cell and disables its button. A non-null item does not switch the
		// filter off or re-enable the button.
		if(item == null)
		{
			filter.SetActive(true);
			button.enabled = false;
		}
	}

	//アイテムをクリックしたときに参照するビューを詳細ビューモードに切り換えるメソッド
	public void onClick_Item() {
		
		if ( ItemData != null ) {
			Target.SendMessage( "onClick_MaterialIcon", ItemData );
		} else {
			// The fetched item is not stored in ItemData, so each tap on a cell without data sends
			// another request.
			RequestHelper.getItem( this, MaterialId );
		}
	}
		
	//アイテムセルをタップしたときにサーバにリクエストを送信して詳細情報を取得する。
	public void onGetItem(Item response) {
		
		Logger.info("===onGetitem===");
		
		if ( response != null ) {
            Target.SendMessage("onClick_MaterialIcon", response);
		}
	}
	
	public void onGetItemFailed() {
		Logger.info("===onGetItemFailed===");
		
		// Any lookup failure is reported as Error_Item_Not_Exists whatever its cause, and only the
		// Title outcome is acted on here.
		MenuHelper.processCommonError(ErrorCode.Error_Item_Not_Exists, delegate(CommonErrorHelper.Type type) {
			if(type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
	}
}
