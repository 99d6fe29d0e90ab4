/*
 * A materia row for picking items to sell, using the same placeholder-then-real loading as the
 * other lazily built rows. SetMateriaData decides sellability from the protected flag, and
 * protected rows get a cover filter and ignore clicks. A click on a sellable row asks Target to
 * add or remove it depending on SelectNumber. setSelectNumber shows or hides the number badge.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Sys;

public class UI_SellMateriaItem : ListItemBase, MateriaGrid.IMateria
{
	[SerializeField]
	UIButton button;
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
	UILabel level;
	[SerializeField]
	UILabel sellMoney;
	[SerializeField]
	GameObject protectFilter;
	[SerializeField]
	GameObject selectFilter;
	[SerializeField]
	UISprite selectNumberSprite;
	[SerializeField]
	AudioClip audioClipMateriaSelect;
	[SerializeField]
	AudioClip audioClipMateriaRelease;

	GameObject Target { get; set; }
	GameObject Parent { get; set; }
	public Materia MateriaData { get; set; }
	/// <summary>
	/// Badge number, where 0 means not picked; only setSelectNumber and SetMateriaData change it.
	/// </summary>
	int SelectNumber { get; set; }
	/// <summary>
	/// False on placeholders, because SetMateriaData never runs on them, so a click on one does
	/// nothing.
	/// </summary>
	bool IsSell { get; set; }

	#region Create

	public int Index { get; private set; }

	public bool IsCreated { get; set; }
	bool UpdateDelay { get; set; }

	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	public static UI_SellMateriaItem create (GameObject parent, GameObject target, Materia materia, int index, bool isDummy = true)
	{
		GameObject obj;
		UI_SellMateriaItem comp;
		if (!isDummy) {
			obj = PrefabFactory.create("Prefabs/UI/UI_SellMateriaItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
			comp = obj.GetComponent<UI_SellMateriaItem>();
			comp.SetMateriaData(materia);
			comp.IsCreated = true;
		} else {
			// The placeholder takes the same three-digit index name, for example index 12 and Id
			// 305 give "012_305".
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
			obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			comp = obj.AddComponent<UI_SellMateriaItem>();
			comp.IsCreated = false;
		}

		comp.Target       = target;
		comp.MateriaData  = materia;
		comp.Parent       = parent;
		comp.Index        = index;
		comp.UpdateDelay = false;
		return comp;
	}

	void Update ()
	{
		// Same lazy swap as the other rows: one frame of delay, then replacement inside the y
		// band, with the new row passed to Target as onCreate_Item before this placeholder is
		// destroyed.
		if(!IsCreated) {
			if(UpdateDelay) {
				if(this.gameObject.transform.position.y < ENABLE_TOP) {
					if(this.gameObject.transform.position.y > ENABLE_BOTTOM) {
						UI_SellMateriaItem item = UI_SellMateriaItem.create(Parent, Target, this.MateriaData, this.Index, false);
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
		IsSell = !materia.Protected;
		// Protected materia cannot be sold, so the button is disabled and protectFilter shown.
		button.enabled = IsSell;

		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, materia);
		
		isEquip.SetActive (materia.IsEquipped);
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null) {
			MenuHelper.setPresetEquip (isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria (materia.Id));
		}
		
		isProtect.SetActive(materia.Protected);
		isNew.SetActive(materia.IsNew);
		
		rarity.spriteName    = MenuHelper.getRaritySpriteName(materia.Rarity);
		
		name.text            = Localization.Get(materia.Name);
		level.text           = string.Format(Localization.Get("Label_Menu_Coustom_Materia_SellList_Level"), materia.Level, materia.MaxLevel);
		sellMoney.text       = MenuHelper.getGilString(materia.SellPrice);

		protectFilter.SetActive(!IsSell);

		// A fresh row starts unpicked.
		SelectNumber = 0;
	}
	
	public void onClick_SelectMateriaItem ()
	{
		Logger.info("Click => Custom_TopMateria_ItemClick");
		
		if (IsSell) {
			// The click itself leaves SelectNumber unchanged, so the row switches between add and
			// remove only after setSelectNumber is called. Example: after setSelectNumber(2), the
			// next click sends removeSelectMateriaItem.
			if(SelectNumber <= 0) {
				cSe.PlayOneShot(audioClipMateriaSelect);
				Target.SendMessage("setSelectMateriaItem", this);
			}
			else {
				cSe.PlayOneShot(audioClipMateriaRelease);
				Target.SendMessage("removeSelectMateriaItem", this);
			}
		}
	}

	public void setSelectNumber (int number)
	{
		SelectNumber = number;
		// A positive number shows the filter and a badge sprite chosen by that number; zero or
		// less hides both.
		if(number > 0) {
			selectFilter.SetActive(true);
			selectNumberSprite.gameObject.SetActive(true);
			selectNumberSprite.spriteName = MenuHelper.getItemSelectSpriteName(number);
		}
		else {
			selectFilter.SetActive(false);
			selectNumberSprite.gameObject.SetActive(false);
		}
	}
}
