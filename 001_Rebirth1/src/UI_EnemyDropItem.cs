/*
 * Creates a drop item entry under the parent at its origin, with its localized name, rarity
 * markers and icon.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_EnemyDropItem : MonoBehaviour {
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject[] rare;
	[SerializeField] private UILabel name;

	public static void create( GameObject parent, Item item ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_EnemyDropItem", "UI_EnemyDropItem", parent);
		obj.transform.localPosition = Vector3.zero;
		
		UI_EnemyDropItem script = obj.GetComponent<UI_EnemyDropItem>();

		script.name.text = Localization.Get( item.Name );
		
		// Hides the first rare.Length minus rarity markers. For example, five markers and a rarity
		// worth 3 hide indices 0 and 1. setRarity then applies the rarity to the whole array.
		for( int i = 0; i < script.rare.Length - (int)item.Rarity; i++ ) {
			script.rare[i].SetActive( false );
		}

		MenuHelper.setRarity( script.rare, item.Rarity );

		AssetBundleHelper.Instance.loadIcon( script.icon, item );
	}
}
