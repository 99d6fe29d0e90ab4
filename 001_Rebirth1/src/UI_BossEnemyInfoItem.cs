/*
 * Fills a boss info prefab for one boss: name and HP, defence, large icon, and a row of element
 * slots showing how the boss reacts to each element. Name and HP come from the selected running
 * raid or rescue raid when one is set in gv, and from the Boss otherwise. create returns nothing,
 * so the built object is reachable only through its parent.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

/// <summary>
/// ボスの敵情報表示に使用
/// </summary>
public class UI_BossEnemyInfoItem : MonoBehaviour {

	/// <summary>
	/// ドロップ筐体アイコンを表示するオブジェクトの親
	/// </summary>
	[SerializeField]
	private GameObject	topDropItemParent;
	/// <summary>
	/// ドロップ筐体アイコンを表示するオブジェクトの親
	/// </summary>
	[SerializeField]
	private GameObject	dropItemParent;

	/// <summary>
	/// 敵アイコン
	/// </summary>
	[SerializeField]
	private GameObject	icon;

	/// <summary>
	/// HP
	/// </summary>
	[SerializeField]
	private UILabel		hp;

	/// <summary>
	/// 防御力
	/// </summary>
	[SerializeField]
	private UILabel		defence;

	/// <summary>
	/// 名前
	/// </summary>
	[SerializeField]
	private UILabel		name;

	/// <summary>
	/// 5属性のアイコン
	/// </summary>
	[SerializeField]
	private UISprite[] 	elementIcon;
	/// <summary>
	/// 5属性の横のラベル
	/// </summary>
	[SerializeField]
	private UILabel[] 	elementLabel;
	/// <summary>
	/// 属性の表示順番
	/// </summary>
	[SerializeField]
	private GameEnum.Element[] 	elementOrder;

	/// <summary>
	/// アイコンをセットしていないときの色
	/// </summary>
	[SerializeField]
	private Color elementIconDisableColor; 

	/// <summary>
	/// 新しくインスタンスを生成する
	/// </summary>
	/// <param name="parent">インスタンスを登録する親の GameObject</param>
	/// <param name="boss">表示するボスの情報</param>
	public static void create( GameObject parent, Boss boss ) {
		GameObject o = PrefabFactory.create("Prefabs/UI/UI_BossEnemyInfoItem", "UI_BossEnemyInfoItem", parent, true);
		UI_BossEnemyInfoItem uinst = o.GetComponent<UI_BossEnemyInfoItem>();

		//スペシャルクエストは別データ欠対応
		if( UniqueComponent<gv>.Instance.SelectedRunningRaidData == null && UniqueComponent<gv>.Instance.SelectedRescueRaidData == null ) {
			// With neither raid selected, the boss's own name and HP are used; a running raid
			// takes precedence over a rescue raid when both are set, and the name then combines
			// the raid name and its level.
			uinst.name.text = Localization.Get( boss.Name );
			uinst.hp.text = boss.Hp.ToString();
		}
		else if( UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ){
			uinst.name.text = 
				string.Format( Localization.Get( "Label_Menu_Mission_Raid_BossNameLevel" ), 
				               Localization.Get( UniqueComponent<gv>.Instance.SelectedRunningRaidData.Name ), 
				               UniqueComponent<gv>.Instance.SelectedRunningRaidData.Level );
			uinst.hp.text = UniqueComponent<gv>.Instance.SelectedRunningRaidData.NowHp.ToString();
		} else if( UniqueComponent<gv>.Instance.SelectedRescueRaidData != null ){
			uinst.name.text = 
				string.Format( Localization.Get( "Label_Menu_Mission_Raid_BossNameLevel" ), 
				               Localization.Get( UniqueComponent<gv>.Instance.SelectedRescueRaidData.Name ), 
				               UniqueComponent<gv>.Instance.SelectedRescueRaidData.Level );
			uinst.hp.text = UniqueComponent<gv>.Instance.SelectedRescueRaidData.NowHp.ToString();
		}

		uinst.defence.text = boss.DefencePower.ToString();
		AssetBundleHelper.Instance.loadIconL( uinst.icon, boss );

		// Every slot first gets its element sprite, the disabled colour and an empty label, so an
		// element without a listed reaction stays greyed out.
		for( int i = 0; i < uinst.elementOrder.Length; i++ ) {
			uinst.elementIcon[ i ].spriteName = MenuHelper.getElementTypeSpriteName( uinst.elementOrder[ i ] );
			uinst.elementIcon[ i ].color = uinst.elementIconDisableColor;
			uinst.elementLabel[ i ].text = string.Empty;
		}

		// A position in ElementAttribute is read as an Element value, and elementOrder maps that
		// element to a display slot; e.g. if ElementAttribute[2] is Weak, the slot j where
		// elementOrder[j] == (Element)2 turns white and shows the weak text.
		for( int i = 0; i < boss.ElementAttribute.Length; i++ ) {
			string attributeName = string.Empty;
			// Values other than these four leave attributeName empty, so their slot keeps the
			// disabled look.
			switch( boss.ElementAttribute[ i ] ) {
				case ElementAttribute.Weak:			attributeName = Localization.Get( "UI_EnemyInfoItem_WeakAttribute" );			break;
				case ElementAttribute.Strong:		attributeName = Localization.Get( "UI_EnemyInfoItem_StringAttribute" );			break;
				case ElementAttribute.Invalid:		attributeName = Localization.Get( "UI_EnemyInfoItem_InvalidAttribute" );		break;
				case ElementAttribute.Absorption:	attributeName = Localization.Get( "UI_EnemyInfoItem_AbsorptionAttribute" );	break;
			}

			if( !string.IsNullOrEmpty( attributeName ) ) {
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
