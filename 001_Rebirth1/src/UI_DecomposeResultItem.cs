/*
 * Creates and fills a cell for one material obtained from decomposition: icon, rarity-based
 * background, rarity sprite, NEW badge, localized name, and the count formatted through the same
 * item-count message the decomposition material cells use.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

//分解の結果と分解確認画面に表示されるセルの部品を管理するクラス
public partial class UI_DecomposeResultItem : MyMonoBehaviour {

	[SerializeField] private UISprite iconBg;
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject isNew;
	[SerializeField] private UISprite rarity;
	[SerializeField] private UILabel count;
	[SerializeField] private GameObject countSuccess;
	[SerializeField] private UILabel name;

	//分解結果のセルを生成するメソッド
	public static GameObject create(GameObject parent, Rebirth1.Model.Item material) {
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_DecomposeResultItem", "UI_DecomposeResultItem", parent );
		UI_DecomposeResultItem script = obj.GetComponent<UI_DecomposeResultItem>();
		
		script.setData( material );
		
		return obj;
	}

	//分解で得た素材の内容をセルに表示するメソッド
	public void setData(Rebirth1.Model.Item material) {
		AssetBundleHelper.Instance.loadIcon(icon, material);
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, material.Rarity, material.IconBackground);
		rarity.spriteName = MenuHelper.getRaritySpriteName(material.Rarity);
		isNew.SetActive(material.IsNew);
		count.text = string.Format(Localization.Get("Message_Menu_Custom_Weapon_DecompositionWeapon_ItemCount"), material.Count);
		name.text = Localization.Get(material.Name);
	}
}
