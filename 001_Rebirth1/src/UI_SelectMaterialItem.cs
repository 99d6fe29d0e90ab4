/*
 * A material list row built lazily: create gives a placeholder unless isDummy is false, and the
 * placeholder's Update replaces itself with a filled row once it is inside the world y band.
 * Unlike the materia rows, create returns the GameObject, and a replacement is not reported to
 * Target. A click plays a sound, stores the material in gv and switches to
 * Menu_Custom_Material_Selected.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Sys;

public class UI_SelectMaterialItem : ListItemBase, MaterialGrid.IMaterial
{
	[SerializeField]
	UISprite iconBg;
	[SerializeField]
	UISprite icon;
	[SerializeField]
	UILabel name;
	[SerializeField]
	UILabel materialType;
	[SerializeField]
	UILabel count;
	[SerializeField]
	GameObject newObject;
	[SerializeField]
	UIButton button;
	[SerializeField]
	UISprite rarity;
	[SerializeField]
	AudioClip audioClipTapGeneral;

	GameObject Target;

	GameObject Parent { get; set; }
	public Item MaterialData { get; private set; }
	public int Index { get; private set; }
	public bool IsCreated { get; set; }
	bool UpdateDelay { get; set; }

	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	public static GameObject create (GameObject parent, GameObject target, Item material, int index, bool isDummy = true)
	{
		GameObject obj;
		UI_SelectMaterialItem comp;
		if (!isDummy) {
			obj = PrefabFactory.create("Prefabs/UI/UI_SelectMaterialItem", string.Format("{0:D3}", index) + "_" + material.Id.ToString(), parent, true);
			comp = obj.GetComponent<UI_SelectMaterialItem>();
			comp.setMaterialData( material );
			comp.IsCreated = true;
		} else {
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + material.Id.ToString(), parent, true);
			obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			// The script added to the placeholder has no serialized references, so only the fields
			// assigned below are set.
			comp = obj.AddComponent<UI_SelectMaterialItem>();
			comp.IsCreated = false;
		}

		comp.Target       = target;
		comp.Parent       = parent;
		comp.MaterialData = material;
		comp.Index        = index;
		comp.UpdateDelay  = false;
		return obj;
	}

	void Update ()
	{
		// The first Update arms UpdateDelay. From the second on, a placeholder strictly between
		// -1.125 and 1.125 in world y is swapped for a real row at the same local position.
		if(!IsCreated) {
			if(UpdateDelay) {
				if(this.gameObject.transform.position.y < ENABLE_TOP) {
					if(this.gameObject.transform.position.y > ENABLE_BOTTOM) {
						GameObject target = UI_SelectMaterialItem.create(Parent, Target, this.MaterialData, this.Index, false);
						target.transform.localPosition = this.gameObject.transform.localPosition;
						DelayedDestroy.destroy(this.gameObject);
					}
				}
			}
			else {
				UpdateDelay = true;
			}
		}
	}

	private void setMaterialData (Item material)
	{	
		Logger.info("Material Asset: " + material.AssetName);
		
		iconBg.spriteName    = MenuHelper.getIconBgSpriteName (GameEnum.Item.Material,
			material.Rarity, material.IconBackground);
		rarity.spriteName    = MenuHelper.getRaritySpriteName(material.Rarity);
		
		AssetBundleHelper.Instance.loadIcon(icon.gameObject, material);
		
		name.text         = Localization.Get(material.Name);
		materialType.text = MenuHelper.getEnumString(material.UseType);
		count.text        = material.Count.ToString();
		
		newObject.SetActive(material.IsNew);
		// Zero or negative stock only swaps the default colour for the disabled one; the button
		// stays enabled.
		if(material.Count <= 0) {
			button.defaultColor = button.disabledColor;
		}
	}

	public void onClick_SelectMaterialItem ()
	{
		Logger.info("Click => Custom_TopMaterial_ItemClick");

		cSe.PlayOneShot (audioClipTapGeneral);
		// Stored on the shared gv component before the menu switch.
		UniqueComponent<gv>.Instance.CustomSelectedMaterial = this.MaterialData;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected", true);
	}
}
