/*
 * Draws an item icon. Each public setData overload takes one model type, works out its rarity and
 * its new, equipped and protected flags, and forwards them to the private setData. That method
 * loads the icon, sets the rarity frame and rarity icons, and toggles the three marks. The Costume
 * overload leaves the icon unchanged.
 */
using UnityEngine;
using Rebirth1.Model;

//! UI_Icon
public partial class UI_Icon : MonoBehaviour {

	//Object
	[SerializeField]
	private UISprite frame;

	[SerializeField]
	private GameObject icon;

	[SerializeField]
	private GameObject newIcon;

	[SerializeField]
	private GameObject equipIcon;

    [SerializeField]
    private GameObject protectIcon;

	[SerializeField]
	private GameObject[] rarityIcon;

    //! 装備のデータを設定
    public void setData (Weapon weapon)
	{
		// Weapons and bikes count as equipped when their Id matches the equip id stored on
		// gv.Instance.My; materia use their own IsEquipped flag instead.
		setData (weapon, weapon.Rarity, weapon.IsNew, weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId, weapon.Protected);
    }

	//! パーツのデータを設定
	public void setData (Bike bike)
	{
		setData (bike, bike.Rarity, bike.IsNew, bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId, bike.Protected);
    }

	//! コスチュームのデータを設定
	public void setData (Costume costume)
	{
	}

	//! マテリアのデータを設定
	public void setData (Materia materia)
	{
        setData(materia, materia.Rarity, materia.IsNew, materia.IsEquipped, materia.Protected);
    }

    //! 素材のデータを設定
    public void setData (Rebirth1.Model.Material material)
	{
		// Materials are always shown as neither equipped nor protected.
		setData (material, material.Rarity, material.IsNew, false, false);
    }

	//! 共通: アイコン・枠・レアリティ・各マーク
	private void setData (IAssetBundleIcon model, GameEnum.Rarity rarity, bool isNew, bool isEquip, bool isProtect)
	{
		AssetBundleHelper.Instance.loadIcon (icon, model);
		frame.spriteName = MenuHelper.getIconBgSpriteName (rarity);
		MenuHelper.setRarity (rarityIcon, rarity);
		newIcon.SetActive (isNew);
		equipIcon.SetActive (isEquip);
		protectIcon.SetActive (isProtect);
	}
}
