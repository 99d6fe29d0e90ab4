/*
 * Creates an enemy info cell with name, defence, rare mark, and either the enemy's icon or a
 * question mark for enemies not yet defeated. Every element slot is first reset to a dimmed icon
 * and an empty label. Each element whose attribute is weak, strong, invalid or absorption then
 * lights its slot in white with the matching localized word. elementIcon and elementLabel are
 * indexed in step with elementOrder, so both need at least as many entries.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

/// <summary>
/// 雑魚敵の敵情報表示に使用
/// </summary>
public class UI_EnemyInfoItem : MonoBehaviour {
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject questionIcon;
	[SerializeField] private UILabel name;
	[SerializeField] private UILabel defence;
	[SerializeField] private UISprite[] elementIcon;
	[SerializeField] private UILabel[] elementLabel;
	[SerializeField] private GameEnum.Element[] elementOrder;
	[SerializeField] private Color elementIconDisableColor;
	[SerializeField] private GameObject rareIcon;

	/// <summary>
	/// 新しくインスタンスを生成する。まだ倒していない敵はアイコンの代わりに「？」を表示する
	/// </summary>
	public static void create( GameObject parent, Enemy enemy ) {
		GameObject o = PrefabFactory.create("Prefabs/UI/UI_EnemyInfoItem", "UI_EnemyInfoItem", parent, true);
		UI_EnemyInfoItem uinst = o.GetComponent<UI_EnemyInfoItem>();

		uinst.name.text = Localization.Get( enemy.Name );
		uinst.defence.text = enemy.DefencePower.ToString();
		uinst.rareIcon.SetActive( enemy.IsRareEnemy );
		uinst.icon.SetActive( enemy.IsDefeated );
		uinst.questionIcon.SetActive( !enemy.IsDefeated );
		// The icon is loaded only for defeated enemies, since undefeated ones show the question
		// icon instead.
		if( enemy.IsDefeated ) {
			AssetBundleHelper.Instance.loadIcon( uinst.icon, enemy );
		}

		for( int i = 0; i < uinst.elementOrder.Length; i++ ) {
			uinst.elementIcon[ i ].spriteName = MenuHelper.getElementTypeSpriteName( uinst.elementOrder[ i ] );
			uinst.elementIcon[ i ].color = uinst.elementIconDisableColor;
			uinst.elementLabel[ i ].text = string.Empty;
		}

		for( int i = 0; i < enemy.ElementAttribute.Length; i++ ) {
			string attributeName = string.Empty;
			switch( enemy.ElementAttribute[ i ] ) {
				case ElementAttribute.Weak:			attributeName = Localization.Get( "UI_EnemyInfoItem_WeakAttribute" );			break;
				case ElementAttribute.Strong:		attributeName = Localization.Get( "UI_EnemyInfoItem_StringAttribute" );			break;
				case ElementAttribute.Invalid:		attributeName = Localization.Get( "UI_EnemyInfoItem_InvalidAttribute" );		break;
				case ElementAttribute.Absorption:	attributeName = Localization.Get( "UI_EnemyInfoItem_AbsorptionAttribute" );	break;
			}

			// Attributes outside the four cases leave the name empty, so their slot stays dimmed.
			// For example, if ElementAttribute[2] is Weak and elementOrder[0] is element 2, slot 0
			// turns white with the weak label.
			if( !string.IsNullOrEmpty( attributeName ) ) {
				// The index into ElementAttribute is the Element enum value; elementOrder picks the slot.
				for( int j = 0; j < uinst.elementOrder.Length; j++ ) {
					if( uinst.elementOrder[ j ] == ( GameEnum.Element ) i ) {
						uinst.elementIcon[ j ].color = new Color( 1.0f, 1.0f, 1.0f );
						uinst.elementLabel[ j ].text = attributeName;
					}
				}
			}
		}
	}
}
