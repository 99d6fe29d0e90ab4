/*
 * A materia list row that starts as a light placeholder and turns itself into the full row once it
 * comes near the view. create builds either the placeholder or the filled row with the same index,
 * data and target. The placeholder's Update swaps itself for a real row at its position, reports
 * that row to Target and destroys itself. Clicks pass the materia to Target.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_SelectMateriaItem : ListItemBase, MateriaGrid.IMateria
{
	[SerializeField]
	UISprite iconBg;
	[SerializeField]
	GameObject icon;
	[SerializeField]
	GameObject isEquip;
	[SerializeField]
	GameObject isProtect;
	[SerializeField]
	GameObject isNew;
	[SerializeField]
	UISprite rarity;
	[SerializeField]
	UILabel name;
	[SerializeField]
	UILabel effectType;
	[SerializeField]
	UILabel effectValue;
	[SerializeField]
	UILabel level;
	[SerializeField]
	UILabel maxLevel;

	#region Create

	GameObject Target { get; set; }
	GameObject Parent { get; set; }

	public Materia MateriaData { get; set; }

	public int Index { get; private set; }

	public bool IsCreated { get; set; }
	bool UpdateDelay { get; set; }

	/// <summary>
	/// World-space y band, exclusive at both ends, in which a placeholder is replaced by a real
	/// row.
	/// </summary>
	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	public static UI_SelectMateriaItem create (GameObject parent, GameObject target, Materia materia, int index, bool isDummy = true)
	{
		GameObject obj;
		UI_SelectMateriaItem comp;
		if (!isDummy) {
			// The name is the index padded to three digits plus the Id, for example index 7 and Id
			// 1200 give "007_1200", so names sort in index order up to 999.
			obj = PrefabFactory.create("Prefabs/UI/UI_SelectMateriaItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
			comp = obj.GetComponent<UI_SelectMateriaItem>();
			comp.SetMateriaData(materia);
			comp.IsCreated = true;
		} else {
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
			obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			// The placeholder gets this script added at runtime, so its serialized UI fields are
			// unset and SetMateriaData is never called on it.
			comp = obj.AddComponent<UI_SelectMateriaItem>();
			comp.IsCreated = false;
		}

		comp.Target         = target;
		comp.MateriaData   = materia;
		comp.Parent        = parent;
		comp.Index         = index;
		comp.UpdateDelay   = false;
		
		// Applies to placeholders and to the real rows that replace them, because replacement goes
		// through create; during the tutorial only index 0 stays unfiltered.
		if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial () && index >= 1) {
			comp.IsTutorialFilter = true;
		}

		return comp;
	}

	void Update ()
	{
		// The first Update only sets UpdateDelay, so the position test starts one frame after
		// creation; real rows have IsCreated true and skip all of this.
		if(!IsCreated) {
			if(UpdateDelay) {
				if(this.gameObject.transform.position.y < ENABLE_TOP) {
					if(this.gameObject.transform.position.y > ENABLE_BOTTOM) {
						UI_SelectMateriaItem item = UI_SelectMateriaItem.create(Parent, Target, this.MateriaData, this.Index, false);
						item.transform.localPosition = this.gameObject.transform.localPosition;
						if(Target != null) {
							Target.SendMessage("onCreate_Item", item);
						}
						DelayedDestroy.destroy(this.gameObject);
					}
				}
			}
			else {
				UpdateDelay = true;
			}
		}
	}

	#endregion

	private void SetMateriaData (Materia materia)
	{
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, materia);

		isEquip.SetActive (materia.IsEquipped);
		// isEquip is first set from the materia's own flag, then MenuHelper.setPresetEquip gets
		// true when the current weapon does not hold this materia.
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null) {
			MenuHelper.setPresetEquip (isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria (materia.Id));
		}
		
		isProtect.SetActive (materia.Protected);
		isNew.SetActive (materia.IsNew);
		
		rarity.spriteName    = MenuHelper.getRaritySpriteName(materia.Rarity);

		name.text            = Localization.Get(materia.Name);
		effectType.text      = MenuHelper.getEnumString(materia.EffectType);
		effectValue.text     = materia.EffectValue.ToString();
		level.text           = materia.Level.ToString();
		maxLevel.text        = materia.MaxLevel.ToString();
	}

	public void onClick_SelectMateriaItem ()
	{
		Logger.info("Click => Custom_TopMateria_ItemClick");
		
		Target.SendMessage ("onClick_SelectMateriaItem", MateriaData);
	}
}
