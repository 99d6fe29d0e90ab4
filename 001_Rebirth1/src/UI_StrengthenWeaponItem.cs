/*
 * Shows one weapon in a strengthen list. Entries start as lightweight placeholders and become full
 * items once they scroll into a vertical band. create builds either the placeholder prefab with
 * this component added, or the full prefab filled by setWeaponData, and records the target,
 * weapon, parent and index on both. A placeholder's Update waits one frame, then swaps itself for
 * a full item when its world y is inside the band. Clicks forward the weapon to the target.
 */
using UnityEngine;

using Rebirth1.Model;

public class UI_StrengthenWeaponItem: ListItemBase, StrengthenWeaponGrid.IWeapon
{
	[SerializeField]
	private GameObject icon;

	[SerializeField]
	private UILabel name;

    [SerializeField]
    private UILabel limitedEffect;

	[SerializeField]
	private UILabel limitedEffectTime;

    [SerializeField]
    private GameObject newObject;

    [SerializeField]
    private GameObject equipObject;

    [SerializeField]
	private GameObject favoriteObject;

	[SerializeField]
	private GameObject[] rarity;

	[SerializeField]
	private UISprite iconBackground;

	/// <summary>
	/// World-space y band, exclusive at both ends, inside which a placeholder becomes a full item.
	/// </summary>
	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	private GameObject	Target;
	private GameObject	Parent { get; set; }
	public Weapon		WeaponData { get; private set; }
	public int			Index  { get; private set; }
	public bool			IsCreated { get; set; }
	private bool		UpdateDelay { get; set; }

	public static UI_StrengthenWeaponItem create(GameObject parent, GameObject target, Weapon weapon, int index, bool isDummy = true)
	{
		GameObject obj;
		UI_StrengthenWeaponItem component;

		if(!isDummy)
		{
			// The object name is the zero-padded index plus the weapon id, so index 7 with id 42
			// gives "007_42".
			obj = PrefabFactory.create("Prefabs/UI/UI_StrengthenWeaponItem", string.Format("{0:D3}", index) + "_" + weapon.Id.ToString(), parent, true);
			component = obj.GetComponent<UI_StrengthenWeaponItem>();
			component.setWeaponData(weapon);
			component.IsCreated = true;
		}
		else
		{
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + weapon.Id.ToString(), parent, true);

			UI_DummyItem dummyItem = obj.GetComponent<UI_DummyItem>();
			dummyItem.setSpriteSize(parent);

			// The placeholder prefab gets this component at runtime so its Update can later do the
			// swap.
			component = obj.AddComponent<UI_StrengthenWeaponItem>();
			component.IsCreated = false;
		}

		component.Target		= target;
		component.WeaponData	= weapon;
		component.Parent		= parent;
		component.Index			= index;
		component.UpdateDelay	= false;
		return component;
	}

	private void Update()
	{
		if(!IsCreated)
		{
			// The first Update only sets the flag, so the position check starts on the second
			// frame.
			if(UpdateDelay)
			{
				// At exactly y = 1.125 or -1.125 the entry stays a placeholder.
				if(gameObject.transform.position.y < ENABLE_TOP)
				{
					if(gameObject.transform.position.y > ENABLE_BOTTOM)
					{
						UI_StrengthenWeaponItem uisweapon =	create(Parent, Target, WeaponData, Index, false);

						// The full item takes the placeholder's local position so the list layout
						// is kept.
						uisweapon.transform.localPosition = gameObject.transform.localPosition;

						if(Target != null)
						{
							Target.SendMessage("onCreate_Item", uisweapon);
						}

						DelayedDestroy.destroy(gameObject, 0.0f);
					}
				}
			}
			else
			{
				UpdateDelay = true;
			}
		}
	}

	public void setWeaponData(Weapon weapon)
	{
		WeaponData = weapon;

		Logger.info("Weapon Asset: " + weapon.AssetName);

		MenuHelper.setRarity(rarity, weapon.Rarity);

		iconBackground.spriteName = MenuHelper.getIconBgSpriteName(weapon.Rarity);

		// アイコン表示
		AssetBundleHelper.Instance.loadIcon(icon, WeaponData);

		// 武器名
		name.text = Localization.Get(weapon.Name);

        // 制限効果
        limitedEffect.text = weapon.AntiEnemyDescription;

        // 制限効果期限
        limitedEffectTime.text = MenuHelper.getTimeLimitString(weapon.AntiEnemyEndDate, System.DateTime.Now);

        // These markers are only switched on here, never off, apart from the new marker below.
        if (weapon.Id == gv.Instance.My.EquipWeaponId)
        {
            equipObject.gameObject.SetActive(true);
        }

        if (weapon.IsNew)
        {
            newObject.gameObject.SetActive(true);
        }

        // A protected weapon shows the favorite marker in place of the new marker, even if it is
        // new.
        if (weapon.Protected)
        {
            newObject.gameObject.SetActive(false);
            favoriteObject.gameObject.SetActive(true);
        }

	}

	public void onClick_StrengthenWeaponItem()
	{
		Logger.info("Click => Custom_TopWeapon_ItemClick");
		Target.SendMessage("onClick_StrengthenWeaponItem", WeaponData);
	}
}
