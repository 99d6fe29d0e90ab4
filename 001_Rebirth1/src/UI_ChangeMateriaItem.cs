/*
 * List entry for a materia on the materia change screen, built lazily. create first spawns a
 * lightweight dummy placeholder, and Update swaps in the full UI_ChangeMateriaItem prefab once the
 * placeholder's world y position falls inside the visible band, after which the placeholder
 * destroys itself. The full item fills its labels and sprites from a Materia and can show a cover
 * when the materia may not be equipped twice and a materia of the same kind is already equipped.
 * Taps and presses become click and long-press messages sent to Target with the item's Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
using UnityEngine;

/// <summary>
/// マテリアを変更する画面の、装備するマテリアのアイテム
/// </summary>
public class UI_ChangeMateriaItem : ListItemBase, ChangeWeaponMateriaGrid.IMateria {
	// アイコンの表示/非表示を行う所定位置
	private const float ENABLE_TOP    =  1.125f;
	/// <summary>
	/// Placeholders strictly between these world y values are replaced by full items; a dummy at y
	/// 0.5 is swapped on its second Update, while one at y 2.0 keeps waiting.
	/// </summary>
	private const float ENABLE_BOTTOM = -1.125f;

	/// <summary>
	/// アイコンの背景
	/// </summary>
	[SerializeField]
	private UISprite iconBg;
	
	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField]
	private UISprite icon;

	/// <summary>
	/// アイコンのフレームレアリティ
	/// </summary>
	[SerializeField]
	private UISprite rarity;
	
	/// <summary>
	/// 装備中
	/// </summary>
	[SerializeField]
	private GameObject isEquip;
	
	/// <summary>
	/// プロテクト中
	/// </summary>
	[SerializeField]
	private GameObject isProtect;

	/// <summary>
	/// New
	/// </summary>
	[SerializeField]
	private GameObject isNew;
	
	/// <summary>
	/// マテリア名
	/// </summary>
	[SerializeField]
	private UILabel name;
	
	/// <summary>
	/// 効果タイプ
	/// </summary>
	[SerializeField]
	private UILabel effectType;
	
	/// <summary>
	/// 効果値
	/// </summary>
	[SerializeField]
	private UILabel effectValue;
	
	/// <summary>
	/// レベル
	/// </summary>
	[SerializeField]
	private UILabel level;
	
	/// <summary>
	/// フィルターするかどうか
	/// </summary>
	[SerializeField]
	public GameObject filter;

	/// <summary>
	/// 制御すべき設定
	/// </summary>

	private GameObject Target { get; set; }
	private GameObject Parent { get; set; }
	public Materia MateriaData { get; private set;}
	public bool IsCreated { get; set;}
	// 初回のUpdate通過済みフラグ
	private bool UpdateDelay { get; set; }

	// ロングタップ
	private bool IsTap { get; set; }
	/// <summary>
	/// Start time of the current press, compared in Update against ExecutePressTime in
	/// milliseconds.
	/// </summary>
	private DateTime LastTap { get; set; }
	public int Order;

	// ロングタップ用時間(幾つか数を増やさないと間に合わない事が判明。ミリ秒)
	[SerializeField]
	private float ExecutePressTime;
	// ロングタップを中止する移動距離
	[SerializeField]
	private float TapCheckDistance;
	/// <summary>
	/// World position at the start of the press; moving further than TapCheckDistance, for example
	/// by scrolling, cancels the long press.
	/// </summary>
	private Vector3 TapStartPosition { get; set; }
	
	// 装備サウンド
	[SerializeField]
	private AudioClip audioClipMateriaEquiment;

	/// <summary>
	/// Always returns a component. With isDummy it adds UI_ChangeMateriaItem to a dummy prefab and
	/// leaves IsCreated false so Update swaps it later; otherwise it builds the full prefab and
	/// fills it at once.
	/// </summary>
	public static UI_ChangeMateriaItem
	create(GameObject target, GameObject parent, Materia materia, int order, bool isEnableImpossiblePluralEquipFilter = false, bool isDummy = true, UI_ChangeMateriaItem item = null) {
		GameObject obj;
		UI_ChangeMateriaItem component;
		// Objects are named with the order padded to three digits plus the materia Id; for
		// example, order 7 and Id 120 give 007_120.
		if (isDummy) {
			// 見た目だけ
			obj = PrefabFactory.create ("Prefabs/UI/UI_DummyItem", String.Format ("{0:D3}", order) + "_" + materia.Id.ToString (), parent, true);
			obj.GetComponent<UI_DummyItem> ().setSpriteSize (parent);
			component = obj.AddComponent<UI_ChangeMateriaItem> ();
			// IsCreated false marks this as a placeholder for Update.
			component.IsCreated = false;
		} else {
			// UI_ChangeMateriaItem
			obj = PrefabFactory.create ("Prefabs/UI/UI_ChangeMateriaItem", String.Format ("{0:D3}", order) + "_" + materia.Id.ToString (), parent, true);

			component = obj.GetComponent<UI_ChangeMateriaItem> ();
			// The flag is set before setMateriaData, whose filter update keeps this value when no
			// equipped list is passed.
			component.IsEnableImpossiblePluralEquipFilter = isEnableImpossiblePluralEquipFilter;
			component.IsCreated = true;
			component.setMateriaData (materia);
		}

		component.Target = target;
		component.Order = order;
		// MateriaData is also set on placeholders, which never call setMateriaData, so Update can
		// hand it on.
		component.MateriaData = materia;
		component.Parent = parent;
		// Resets the one-frame wait so a new placeholder skips its first position check.
		component.UpdateDelay = false;

		if (item != null) {
			// Carries IsTutorialFilter over from the placeholder being replaced.
			component.IsTutorialFilter = item.IsTutorialFilter;
		}

		return component;
	}

	/// <summary>マテリアデータをセットし表示を更新する</summary>
	public void
	setMateriaData(Materia materia) {
		this.MateriaData = materia;

		// アイコンを取得して表示する.
		AssetBundleHelper.Instance.loadIcon (this.icon.gameObject, materia);
		
		// アイコンの背景を設定する
		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
		
		// レアリティを設定する
		this.rarity.spriteName = MenuHelper.getRaritySpriteName (materia.Rarity);
		
		// 装備中かどうか設定する
		this.isEquip.SetActive (false);
		
		// プロテクト中かどうか
		this.isProtect.SetActive (materia.Protected);
		
		this.isNew.SetActive (materia.IsNew);

		// マテリア――名前
		this.name.text = Localization.Get (materia.Name);

		// 効果タイプ
		this.effectType.text = MenuHelper.getEnumString(materia.EffectType);

		// 効果値
		this.effectValue.text = materia.EffectValue.ToString();

		// レベル
		this.level.text = String.Format(Localization.Get("Label_UI_ChangeWeaponMateriaItem_Level"), materia.Level, materia.MaxLevel);
		
		// 被り解消フィルターかを判別
		this.updateImpossiblePluralEquipFilter();
	}
	/// <summary>
	/// Without a list, the existing flag is kept unless the materia allows plural equips. With a
	/// list, the flag becomes true only if some equipped materia is of the same kind, so an empty
	/// list clears it.
	/// </summary>
	public void
	updateImpossiblePluralEquipFilter(List<Materia> equipMaterias = null) {
		if (this.MateriaData.IsImpossiblePluralEquip == false) {
			this.IsEnableImpossiblePluralEquipFilter = false;
		} else if(equipMaterias != null) {
			// equipMateriasの中にソートの対象となるマテリアの中で同じ種類のものがあればISの対象
			this.IsEnableImpossiblePluralEquipFilter = false;
			foreach (Materia equipMateria in equipMaterias) {
				bool isCheck = this.MateriaData.isSameKindMateria (equipMateria);
				if (isCheck) {
					this.IsEnableImpossiblePluralEquipFilter = true;
					break;
				}
			}
		}

		// 被り解消フィルターをやってみる
		if (this.IsCreated && this.impossiblePluralEquipFilter != null) {
			// The cover is touched only on full items that have the object assigned.
			this.impossiblePluralEquipFilter.SetActive (this.IsEnableImpossiblePluralEquipFilter);
		}
	}
	private bool IsEnableImpossiblePluralEquipFilter { get; set; }
	[SerializeField]
	private GameObject impossiblePluralEquipFilter; // 被り解消

	/// <summary>
	/// リスナー向け - マテリア選択
	/// </summary>
	public void
	onClick_ChangeMateriaItem()
	{
		Logger.info ("Click => MateriaItem");
		// Target receives the Order given at creation rather than the materia itself.
		this.Target.SendMessage ("onClick_ChangeMateriaItem", this.Order);
	}
	
	/// <summary>
	/// リスナー向け - マテリア押下
	/// </summary>
	public void
	onPress_ChangeMateriaItem()
	{
		Logger.info ("Press => MateriaItem");
		// ロングタップの計測開始をする
		IsTap = true;
		// Marks the press start for the long-press timer in Update.
		LastTap = DateTime.Now;
		TapStartPosition = this.gameObject.transform.position;
	}
	
	public void
	onRelease_ChangeMateriaItem()
	{
		Logger.info ("Release => MateriaItem");
		// ロングタップの計測終了をする
		IsTap = false;
	}

	/// <summary>更新処理（１フレーム毎に呼ばれる）</summary>
	private void Update() {
		// チュートリアル中はロングタップを無視する
		if (!UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria) {
			// ロングタップ検知
			if (this.IsTap) {
				// The long press fires once after the item is held for ExecutePressTime
				// milliseconds; IsTap is cleared first so it does not repeat on every frame.
				if ((DateTime.Now - this.LastTap).TotalMilliseconds >= this.ExecutePressTime) {
					Logger.info ("LongPress => MateriaItem");
					IsTap = false;
					this.Target.SendMessage ("onLongPress_ChangeMateriaItem", this.Order);
				} else if (Vector3.Distance(this.gameObject.transform.position, TapStartPosition) > TapCheckDistance) {
					// 動かしたため、ロングタップ(連続装備検知処理)を中止
					IsTap = false;
				}
			}
		}

		// マテリアを新規生成する。
		if (!this.IsCreated) {
			// The first Update only sets UpdateDelay, so the position check starts from the second
			// frame.
			if (this.UpdateDelay) {
				var pos = this.gameObject.transform.position.y;
				if (pos < ENABLE_TOP && pos > ENABLE_BOTTOM) {
					// Passes this placeholder so its tutorial filter state carries over; the new
					// item then takes the placeholder's local position.
					var item = create(this.Target, this.Parent, this.MateriaData, this.Order, this.IsEnableImpossiblePluralEquipFilter, false, this);
					item.transform.localPosition = this.gameObject.transform.localPosition;

					// 画面外から戻ったイベント
					if (this.Target != null) {
						// Lets the target run its per-item setup on the new full item.
						this.Target.SendMessage("onCreate_Item", item);
					}

					// The placeholder removes itself with zero delay once replaced.
					DelayedDestroy.destroy(this.gameObject, 0);
				}
			} else {
				this.UpdateDelay = true;
			}
		}
	}
}
