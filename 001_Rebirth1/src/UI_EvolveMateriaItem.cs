/*
 * Creates a material card for evolution that shows the base materia's rarity background, icon,
 * rarity sprite and level text.
 */
using UnityEngine;
using Rebirth1.Model;

//進化合成メニューの材料画面の材料カードを管理するクラス
public class UI_EvolveMateriaItem : MyMonoBehaviour {

	[SerializeField] private UISprite iconBg;
	[SerializeField] private GameObject icon;
	[SerializeField] private UISprite rarity;
	[SerializeField] private UILabel count;
	
	public static GameObject create( GameObject parent, Materia baseMateria ) {
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_EvolveMateriaItem", null, parent, true );
		UI_EvolveMateriaItem script = obj.GetComponent<UI_EvolveMateriaItem>();
		
		script.setData( baseMateria );
		
		return obj;
	}
	
	private void setData( Materia baseMateria ) {
		iconBg.spriteName = MenuHelper.getIconBgSpriteName( GameEnum.Item.Materia, baseMateria.Rarity );
		AssetBundleHelper.Instance.loadIcon(icon, baseMateria);
		rarity.spriteName = MenuHelper.getRaritySpriteName( baseMateria.Rarity );
		
		// Both placeholders take MaxLevel, so a materia with a max level of 30 reads "LV:30/30".
		count.text = string.Format ( "LV:{0}/{0}", baseMateria.MaxLevel );
	}
}
