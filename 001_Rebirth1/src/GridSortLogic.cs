/*
 * Sorts and flags list rows for several inventory grids, each a GridBase subclass tied to one
 * model: materia, material items, weapons for strengthening, supporters and unlockable bikes. In
 * each grid, the Transform-based customSort override reads the model from the row through a nested
 * interface and passes it to a public model-level customSort. That overload first applies any
 * priority rule tied to the active filter, then compares by SortInfoData.Type1 and, on a tie, by
 * Type2, each with its own order. The sort keys, orders and filter selections are inherited
 * members, so they must be set before sorting. MaterialGrid returns true from customFilter for
 * rows that fail its filters; the materia, weapon and bike grids always return false and instead
 * pass a flag to each row's ListItemBase through setEnableFilter.
 */
using UnityEngine;
using System;
using GameEnum;

//  汎用を素材・装備などに特定化

public class MateriaGrid : GridBase
{
	public MateriaGrid()
	{

	}
	/// <summary>
	/// When true, protected materia sort ahead of unprotected ones, and setEnableFilter flags
	/// unprotected rows; as an auto-property it starts false.
	/// </summary>
	public bool FavoritePrior
	{
		get; set;
	}

	/// <summary>
	/// Both rows must carry a component implementing IMateria; otherwise the as-cast yields null
	/// and reading MateriaData throws NullReferenceException.
	/// </summary>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		IMateria lhw = lhs.GetComponent(typeof(IMateria)) as IMateria;
		IMateria rhw = rhs.GetComponent(typeof(IMateria)) as IMateria;

		return customSort(lhw.MateriaData, rhw.MateriaData);
	}
	/// <summary>
	/// Rules apply in this precedence: the favourite split, the evolvable split, then the two
	/// configured keys; a negative result places lhs first. Example with FavoritePrior on: lhs
	/// protected and rhs not returns -1, so lhs comes first whatever the sort keys say.
	/// </summary>
	public int customSort(Rebirth1.Model.Materia lhs, Rebirth1.Model.Materia rhs)
	{
		//  お気に入りプライオリティで非お気に入りは、ソート後背面へ
		if (FavoritePrior && lhs.Protected != rhs.Protected)
		{
			if (lhs.Protected)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		// Under the IsEvolve filter, evolvable materia rank ahead of non-evolvable ones before any
		// sort key is consulted.
		if (MateriaFilter == MateriaFilterType.IsEvolve)
		{
			if (lhs.IsEvolve != rhs.IsEvolve)
			{
				if (lhs.IsEvolve)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}
		// Type2 only breaks ties left by Type1; if both return 0 the pair counts as equal.
		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}

		return result;
	}
	/// <summary>
	/// Compares one key; descending swaps the operands instead of negating the result. Numeric keys
	/// return the difference cast to int, e.g. Rarity 5 against 3 in ascending order gives 2,
	/// placing the rarer materia second.
	/// </summary>
	private int compare(SortType type,
						Rebirth1.Model.Materia l, Rebirth1.Model.Materia r, OrderType order)
	{
		// 可変ソート
		switch (type)
		{
		default:
			break;
		case SortType.AttackElementFire:
		case SortType.AttackElementThunder:
		case SortType.AttackElementFreeze:
		case SortType.AttackElementWater:
		case SortType.AttackElementAir:
		case SortType.AttackElementEarth:
		case SortType.AttackElementGravity:
		case SortType.AttackElementPoison:
		case SortType.AttackElementHoly:
		case SortType.AttackElementNone:

			// For any attack-element key, materia whose isAttackEffectType is true come first
			// whatever the order; only when both agree does the second switch compare the element
			// value.
			if (l.isAttackEffectType() != r.isAttackEffectType())
			{
				if (l.isAttackEffectType())
				{
					return -1;
				}
				return 1;
			}
			break;
		}
		switch (type)
		{
		default:
		// Sort types without their own case land here and compare by Id, which must parse as a
		// long or long.Parse throws. Example: Ids 105 and 103 in ascending order give 2, so the
		// smaller Id comes first.
		case SortType.GetTiming:
			// デフォルト 直近に生成した装備ID順
			if (order == OrderType.Ascending)
			{
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
			}
			else
			{
				return (int)(long.Parse (r.Id) - long.Parse (l.Id));
			}
		case SortType.Sort:
			if (order == OrderType.Ascending)
			{
				// string.Compare ranks null below any string, so a materia with a null Sort comes
				// first in ascending order.
				return string.Compare(l.Sort, r.Sort);
			}
			else
			{
				return string.Compare(r.Sort, l.Sort);
			}
		case SortType.Rarity:
			if (order == OrderType.Ascending)
			{
				return (int)l.Rarity - (int)r.Rarity;
			}
			else
			{
				return (int)r.Rarity - (int)l.Rarity;
			}
		case SortType.Level:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Level - r.Level);
			}
			else
			{
				return (int)(r.Level - l.Level);
			}
		case SortType.MaxLevel:
			if (order == OrderType.Ascending)
			{
				return (int)(l.MaxLevel - r.MaxLevel);
			}
			else
			{
				return (int)(r.MaxLevel - l.MaxLevel);
			}
		case SortType.Name:
			if (order == OrderType.Ascending)
			{
				// Compares the stored Name directly, using culture-sensitive string.Compare.
				return string.Compare(l.Name, r.Name);
			}
			else
			{
				return string.Compare(r.Name, l.Name);
			}
		case SortType.Category:
			if (order == OrderType.Ascending)
			{
				// Category orders by the underlying integer of EffectType.
				return (int)l.EffectType - (int)r.EffectType;
			}
			else
			{
				return (int)r.EffectType - (int)l.EffectType;
			}
		case SortType.Element:
			if (order == OrderType.Ascending)
			{
				return (int)l.Element - (int)r.Element;
			}
			else
			{
				return (int)r.Element - (int)l.Element;
			}
		case SortType.EffectValue:
			if (order == OrderType.Ascending)
			{
				return (int)(l.EffectValue - r.EffectValue);
			}
			else
			{
				return (int)(r.EffectValue - l.EffectValue);
			}
		case SortType.Charge:
			if (order == OrderType.Ascending)
			{
				return (int)(l.RecoveryTime - r.RecoveryTime);
			}
			else
			{
				return (int)(r.RecoveryTime - l.RecoveryTime);
			}
		case SortType.Price:
			if (order == OrderType.Ascending)
			{
				return (int)(l.SellPrice - r.SellPrice);
			}
			else
			{
				return (int)(r.SellPrice - l.SellPrice);
			}
		case SortType.AttackElementFire:
			if (order == OrderType.Ascending)
			{
				// AttackElement holds one value per element: Fire at 1 through Holy at 9, with the
				// AttackElementNone value at 0.
				return (int)(l.AttackElement[1] - r.AttackElement[1]);
			}
			else
			{
				return (int)(r.AttackElement[1] - l.AttackElement[1]);
			}
		case SortType.AttackElementThunder:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[2] - r.AttackElement[2]);
			}
			else
			{
				return (int)(r.AttackElement[2] - l.AttackElement[2]);
			}
		case SortType.AttackElementFreeze:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[3] - r.AttackElement[3]);
			}
			else
			{
				return (int)(r.AttackElement[3] - l.AttackElement[3]);
			}
		case SortType.AttackElementWater:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[4] - r.AttackElement[4]);
			}
			else
			{
				return (int)(r.AttackElement[4] - l.AttackElement[4]);
			}
		case SortType.AttackElementAir:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[5] - r.AttackElement[5]);
			}
			else
			{
				return (int)(r.AttackElement[5] - l.AttackElement[5]);
			}
		case SortType.AttackElementEarth:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[6] - r.AttackElement[6]);
			}
			else
			{
				return (int)(r.AttackElement[6] - l.AttackElement[6]);
			}
		case SortType.AttackElementGravity:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[7] - r.AttackElement[7]);
			}
			else
			{
				return (int)(r.AttackElement[7] - l.AttackElement[7]);
			}
		case SortType.AttackElementPoison:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[8] - r.AttackElement[8]);
			}
			else
			{
				return (int)(r.AttackElement[8] - l.AttackElement[8]);
			}
		case SortType.AttackElementHoly:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[9] - r.AttackElement[9]);
			}
			else
			{
				return (int)(r.AttackElement[9] - l.AttackElement[9]);
			}
		case SortType.AttackElementNone:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[0] - r.AttackElement[0]);
			}
			else
			{
				return (int)(r.AttackElement[0] - l.AttackElement[0]);
			}
		}

	}
	/// <summary>
	/// Never hides a row itself; it routes the row's flag through setEnableFilter. A missing
	/// ListItemBase is tolerated there, but the IMateria component must exist.
	/// </summary>
	protected override bool customFilter(Transform obj)
	{
		IMateria lhw = obj.GetComponent(typeof(IMateria)) as IMateria;
		ListItemBase listItem = obj.GetComponent<ListItemBase>();
		setEnableFilter(lhw.MateriaData, listItem);

		return false;
	}

	/// <summary>
	/// The flag is the OR of the active conditions. It is set when favourites take priority and the
	/// materia is unprotected, or when the IsEvolve filter is on and the materia cannot evolve.
	/// Example: FavoritePrior on, a protected materia that cannot evolve, IsEvolve filter on gives
	/// true.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.Materia data, ListItemBase listItem)
	{
		bool enableFilter = false;

		if (FavoritePrior && data.Protected != true)
		{
			enableFilter = true;
		}
		if (MateriaFilter == MateriaFilterType.IsEvolve)
		{
			if (data.IsEvolve != true)
			{
				enableFilter = true;
			}
		}
		if (listItem != null)
		{
			listItem.enableFilter(enableFilter);
		}
	}
	/// <summary>
	/// Implemented by row components so the grid can reach the materia model behind each Transform.
	/// </summary>
	public interface IMateria
	{
		Rebirth1.Model.Materia MateriaData { get; }
	}
}

// 素材
public class MaterialGrid : GridBase
{
	public MaterialGrid()
	{

	}

	/// <summary>
	/// Each row needs an IMaterial component, or reading MaterialData throws.
	/// </summary>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		IMaterial lhw = lhs.GetComponent(typeof(IMaterial)) as IMaterial;
		IMaterial rhw = rhs.GetComponent(typeof(IMaterial)) as IMaterial;

		return customSort(lhw.MaterialData, rhw.MaterialData);
	}
	/// <summary>
	/// Under the InPossession filter, items with a nonzero Count sort ahead of items with Count 0.
	/// The test is an exclusive-or of the two zero checks, so two held or two unheld items go on to
	/// the sort keys.
	/// </summary>
	public int customSort(Rebirth1.Model.Item lhs, Rebirth1.Model.Item rhs)
	{
		if (MaterialAllFilter == MaterialAllFilterType.InPossession)
		{
			if (lhs.Count == 0 && rhs.Count != 0 ||
			    lhs.Count != 0 && rhs.Count == 0)
			{
				if (lhs.Count != 0)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}
		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}

		return result;
	}
	/// <summary>
	/// Uses the same operand swap for descending order, limited to the keys items have; GetTiming
	/// and any unlisted type compare numeric Ids.
	/// </summary>
	private int compare(SortType type,
	                    Rebirth1.Model.Item l, Rebirth1.Model.Item r, OrderType order)
	{
		switch (type)
		{
		default:
		case SortType.GetTiming:
			// デフォルト 直近に生成した装備ID順
			if (order == OrderType.Ascending)
			{
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
			}
			else
			{
				return (int)(long.Parse(r.Id) - long.Parse(l.Id));
			}
		case SortType.Rarity:
			if (order == OrderType.Ascending)
			{
				return (int)l.Rarity - (int)r.Rarity;
			}
			else
			{
				return (int)r.Rarity - (int)l.Rarity;
			}
		case SortType.Name:
			if (order == OrderType.Ascending)
			{
				// Names are compared by what Localization.Get returns for each Name, so the order
				// follows the looked-up text rather than the stored value.
				return string.Compare(Localization.Get(l.Name), Localization.Get(r.Name));
			}
			else
			{
				return string.Compare(Localization.Get(r.Name), Localization.Get(l.Name));
			}
		case SortType.Count:
			if (order == OrderType.Ascending)
			{
				// Example: Counts 3 and 10 in descending order give 7, so the larger stack comes
				// first.
				return (int)(l.Count - r.Count);
			}
			else
			{
				return (int)(r.Count - l.Count);
			}
		case SortType.Category:
			if (order == OrderType.Ascending)
			{
				// Category orders by the underlying integer of UseType.
				return (int)l.UseType - (int)r.UseType;
			}
			else
			{
				return (int)r.UseType - (int)l.UseType;
			}
		case SortType.Price:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Price - r.Price);
			}
			else
			{
				return (int)(r.Price - l.Price);
			}
		}
	}
	/// <summary>
	/// Returns true for a row that fails an active filter: its UseType differs from the chosen
	/// material category, or InPossession is on and its Count is zero or less. Filter values
	/// without a case in either switch add no condition.
	/// </summary>
	protected override bool customFilter(Transform obj)
	{
		IMaterial lhw = obj.GetComponent(typeof(IMaterial)) as IMaterial;

		bool result = false;

		switch (MaterialFilter)
		{
		default:
			break;
		case MaterialFilterType.General:
			if (lhw.MaterialData.UseType != ItemUseType.MaterialGeneral)
			{
				result = true;
			}
			break;
		case MaterialFilterType.Weapon:
			if (lhw.MaterialData.UseType != ItemUseType.MaterialWeapon)
			{
				result = true;
			}
			break;
		case MaterialFilterType.Bike:
			if (lhw.MaterialData.UseType != ItemUseType.MaterialBike)
			{
				result = true;
			}
			break;
		}
		// Runs after the category switch and can only set result, so the two filters combine as an
		// OR.
		switch (MaterialAllFilter)
		{
		default:
			break;
		case MaterialAllFilterType.InPossession:
			if (lhw.MaterialData.Count <= 0)
			{
				result = true;
			}
			break;
		}

		return result;
	}
	
	/// <summary>
	/// Passes false to the row's enableFilter whenever a row is given.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.Item data, ListItemBase listItem)
	{
		bool enableFilter = false;
		
		if (listItem != null)
		{
			listItem.enableFilter(enableFilter);
		}
	}
	public interface IMaterial
	{
		Rebirth1.Model.Item MaterialData { get; }
	}
}


// 強化武器
public class StrengthenWeaponGrid : GridBase
{
	public StrengthenWeaponGrid()
	{

	}
	/// <summary>
	/// A plain public field here; when true, protected weapons sort first and unprotected ones are
	/// flagged in setEnableFilter.
	/// </summary>
	public bool FavoritePrior;


	/// <summary>
	/// Each row needs an IWeapon component, or reading WeaponData throws.
	/// </summary>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		IWeapon lhw = lhs.GetComponent(typeof(IWeapon)) as IWeapon;
		IWeapon rhw = rhs.GetComponent(typeof(IWeapon)) as IWeapon;

		return customSort(lhw.WeaponData, rhw.WeaponData);
	}
	/// <summary>
	/// Rules apply in precedence: protection when FavoritePrior is set, strengthenability under the
	/// EnableStrengthen filter, then the two configured keys.
	/// </summary>
	public int customSort(Rebirth1.Model.Weapon lhs, Rebirth1.Model.Weapon rhs)
	{
		// お気に入りプライオリティで非お気に入りは、ソート後背面へ
		if (FavoritePrior && lhs.Protected != rhs.Protected)
		{
			if (lhs.Protected)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		// フィルターが強化可能のみの場合は、強化可能なものが上に来る様に並び替え
		if (WeaponFilter == WeaponFilterType.EnableStrengthen)
		{
			if (lhs.EnableStrengthen != rhs.EnableStrengthen)
			{
				if (lhs.EnableStrengthen)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}
		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}

		return result;
	}
	/// <summary>
	/// Compares one weapon key, swapping operands for descending order; unlisted types fall to the
	/// Id comparison, which needs numeric Ids.
	/// </summary>
	private int compare(SortType type,
	                    Rebirth1.Model.Weapon l, Rebirth1.Model.Weapon r, OrderType order)
	{
		switch (type)
		{
		default:
		case SortType.GetTiming:
			// デフォルト 直近に生成した装備ID順
			if (order == OrderType.Ascending)
			{
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
			}
			else
			{
				return (int)(long.Parse(r.Id) - long.Parse(l.Id));
			}
		case SortType.Sort:
			if (order == OrderType.Ascending)
			{
				return string.Compare(l.Sort, r.Sort);
			}
			else
			{
				return string.Compare(r.Sort, l.Sort);
			}
		case SortType.Rarity:
			if (order == OrderType.Ascending)
			{
				return (int)l.Rarity - (int)r.Rarity;
			}
			else
			{
				return (int)r.Rarity - (int)l.Rarity;
			}
		case SortType.Level:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Level - r.Level);
			}
			else
			{
				return (int)(r.Level - l.Level);
			}
		case SortType.MaxLevel:
			if (order == OrderType.Ascending)
			{
				// The MaxLevel key sorts weapons by CurrentLimitLevel.
				return (int)(l.CurrentLimitLevel - r.CurrentLimitLevel);
			}
			else
			{
				return (int)(r.CurrentLimitLevel - l.CurrentLimitLevel);
			}
		case SortType.Name:
			if (order == OrderType.Ascending)
			{
				return string.Compare(l.Name, r.Name);
			}
			else
			{
				return string.Compare(r.Name, l.Name);
			}
		case SortType.AttackPower:
		// The physical attack-element key reads AttackPower, so it orders exactly like the
		// AttackPower key.
		case SortType.AttackElementPhysical:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackPower - r.AttackPower);
			}
			else
			{
				return (int)(r.AttackPower - l.AttackPower);
			}
		case SortType.AttackingSpeed:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackingSpeed - r.AttackingSpeed);
			}
			else
			{
				return (int)(r.AttackingSpeed - l.AttackingSpeed);
			}
		case SortType.NowMateriaSlot:
			if (order == OrderType.Ascending)
			{
				// Slot counts come from methods and are subtracted without a cast.
				return l.getNowMateriaSlot() - r.getNowMateriaSlot();
			}
			else
			{
				return r.getNowMateriaSlot() - l.getNowMateriaSlot();
			}
		case SortType.MaxMateriaSlot:
			if (order == OrderType.Ascending)
			{
				return l.getMaxMateriaSlot() - r.getMaxMateriaSlot();
			}
			else
			{
				return r.getMaxMateriaSlot() - l.getMaxMateriaSlot();
			}
		case SortType.AttackingCount:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackingCount - r.AttackingCount);
			}
			else
			{
				return (int)(r.AttackingCount - l.AttackingCount);
			}
		case SortType.TotalAttackPower:
			if (order == OrderType.Ascending)
			{
				// Total attack power is computed through getTotalAttackPower for each weapon at
				// every comparison.
				return (int)(l.getTotalAttackPower() - r.getTotalAttackPower());
			}
			else
			{
				return (int)(r.getTotalAttackPower() - l.getTotalAttackPower());
			}
		case SortType.AttackElementFire:
			if (order == OrderType.Ascending)
			{
				// AttackElement uses the same layout as for materia: Fire at 1 through Holy at 9,
				// no element at 0.
				return (int)(l.AttackElement[1] - r.AttackElement[1]);
			}
			else
			{
				return (int)(r.AttackElement[1] - l.AttackElement[1]);
			}
		case SortType.AttackElementThunder:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[2] - r.AttackElement[2]);
			}
			else
			{
				return (int)(r.AttackElement[2] - l.AttackElement[2]);
			}
		case SortType.AttackElementFreeze:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[3] - r.AttackElement[3]);
			}
			else
			{
				return (int)(r.AttackElement[3] - l.AttackElement[3]);
			}
		case SortType.AttackElementWater:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[4] - r.AttackElement[4]);
			}
			else
			{
				return (int)(r.AttackElement[4] - l.AttackElement[4]);
			}
		case SortType.AttackElementAir:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[5] - r.AttackElement[5]);
			}
			else
			{
				return (int)(r.AttackElement[5] - l.AttackElement[5]);
			}
		case SortType.AttackElementEarth:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[6] - r.AttackElement[6]);
			}
			else
			{
				return (int)(r.AttackElement[6] - l.AttackElement[6]);
			}
		case SortType.AttackElementGravity:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[7] - r.AttackElement[7]);
			}
			else
			{
				return (int)(r.AttackElement[7] - l.AttackElement[7]);
			}
		case SortType.AttackElementPoison:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[8] - r.AttackElement[8]);
			}
			else
			{
				return (int)(r.AttackElement[8] - l.AttackElement[8]);
			}
		case SortType.AttackElementHoly:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[9] - r.AttackElement[9]);
			}
			else
			{
				return (int)(r.AttackElement[9] - l.AttackElement[9]);
			}
		case SortType.AttackElementNone:
			if (order == OrderType.Ascending)
			{
				return (int)(l.AttackElement[0] - r.AttackElement[0]);
			}
			else
			{
				return (int)(r.AttackElement[0] - l.AttackElement[0]);
			}
		}

	}
	/// <summary>
	/// Never hides a row; the flag goes to the row through setEnableFilter, and the IWeapon
	/// component must exist.
	/// </summary>
	protected override bool customFilter(UnityEngine.Transform obj)
	{
		IWeapon lhw = obj.GetComponent(typeof(IWeapon)) as IWeapon;
		ListItemBase listItem = obj.GetComponent<ListItemBase>();
		setEnableFilter(lhw.WeaponData, listItem);

		return false;
	}
	
	/// <summary>
	/// Sets the flag when favourites take priority and the weapon is unprotected, or when the
	/// EnableStrengthen filter is on and the weapon cannot be strengthened.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.Weapon data, ListItemBase listItem)
	{
		bool enableFilter = false;
		
		if (FavoritePrior && data.Protected != true)
		{
			enableFilter = true;
		}
		if (WeaponFilter == WeaponFilterType.EnableStrengthen)
		{
			if (data.EnableStrengthen != true)
			{
				enableFilter = true;
			}
		}
		if (listItem != null)
		{
			listItem.enableFilter(enableFilter);
		}
	}
	public interface IWeapon
	{
		Rebirth1.Model.Weapon WeaponData { get; }
	}
}


// サポーター
public class SupporterGrid : GridBase
{
	public SupporterGrid()
	{
		
	}
	
	/// <summary>
	/// Each row needs an ISupporter component, or reading SupporterData throws.
	/// </summary>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		ISupporter lhw = lhs.GetComponent(typeof(ISupporter)) as ISupporter;
		ISupporter rhw = rhs.GetComponent(typeof(ISupporter)) as ISupporter;
		
		return customSort(lhw.SupporterData, rhw.SupporterData);
	}
	/// <summary>
	/// Supporters have no filter-based priority; only the two configured keys decide the order.
	/// </summary>
	public int customSort(Rebirth1.Model.Supporter lhs, Rebirth1.Model.Supporter rhs)
	{

		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		
		return result;
	}
	/// <summary>
	/// Only Level, Name, RecentlyUsed and WaitTime have cases; every other key, GetTiming included,
	/// falls to WaitTime. Time differences become whole seconds truncated toward zero, so
	/// supporters less than a second apart compare as equal.
	/// </summary>
	private int compare(SortType type,
	                    Rebirth1.Model.Supporter l, Rebirth1.Model.Supporter r, OrderType order)
	{
		switch (type)
		{
		case SortType.Level:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Level - r.Level);
			}
			else
			{
				return (int)(r.Level - l.Level);
			}
		case SortType.Name:
			if (order == OrderType.Ascending)
			{
				return string.Compare(Localization.Get(l.Name), Localization.Get(r.Name));
			}
			else
			{
				return string.Compare(Localization.Get(r.Name), Localization.Get(l.Name));
			}
		case SortType.RecentlyUsed:
			if (order == OrderType.Ascending)
			{
				// Each side is its SortieTime minus its SortieRecoverySpan, and ascending order
				// subtracts l from r. Example: l adjusts to 10:00:00 and r to 10:05:00, giving
				// +300, so r comes first; the later adjusted time leads in ascending order.
				System.TimeSpan span = ((r.SortieTime-r.SortieRecoverySpan) - (l.SortieTime-l.SortieRecoverySpan));
				return (int)span.TotalSeconds;
			}
			else
			{
				System.TimeSpan span = ((l.SortieTime - l.SortieRecoverySpan) - (r.SortieTime - r.SortieRecoverySpan));
				return (int)span.TotalSeconds;
			}
		default:
		case SortType.WaitTime:
			if (order == OrderType.Ascending)
			{
				// Ascending puts the earlier SortieTime first, e.g. l 30 seconds before r gives
				// -30.
				return (int)(l.SortieTime - r.SortieTime).TotalSeconds;
			}
			else
			{
				return (int)(r.SortieTime - l.SortieTime).TotalSeconds;
			}
		}
		
	}
	/// <summary>
	/// Never hides a supporter row and sets no row flag.
	/// </summary>
	protected override bool customFilter(UnityEngine.Transform obj)
	{
		return false;
	}
	
	/// <summary>
	/// Implemented by row components so the grid can reach the supporter model behind each
	/// Transform.
	/// </summary>
	public interface ISupporter
	{
		Rebirth1.Model.Supporter SupporterData { get; }
		string SupporterName { get; }
	}
}

// アンロックバイク
public class UnlockBikeGrid : GridBase
{
	public UnlockBikeGrid()
	{

	}

	/// <summary>
	/// Each row needs an IUnlockBike component, or reading UnlockBikeData throws.
	/// </summary>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		IUnlockBike lhw = lhs.GetComponent(typeof(IUnlockBike)) as IUnlockBike;
		IUnlockBike rhw = rhs.GetComponent(typeof(IUnlockBike)) as IUnlockBike;

		return customSort(lhw.UnlockBikeData, rhw.UnlockBikeData);
	}
	/// <summary>
	/// The IsCreate split is the only priority rule and applies only under that filter; a created
	/// lhs against an uncreated rhs returns -1.
	/// </summary>
	public int customSort(Rebirth1.Model.UnlockBike lhs, Rebirth1.Model.UnlockBike rhs)
	{
		// 生成バイクを前へ
		if (BikeFilter == BikeFilterType.IsCreate)
		{
			if (lhs.IsCreate != rhs.IsCreate)
			{
				if (lhs.IsCreate)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}
		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}

		return result;
	}
	/// <summary>
	/// Compares one bike key, swapping operands for descending order; unlisted types compare
	/// numeric Ids.
	/// </summary>
	private int compare(SortType type,
	                    Rebirth1.Model.UnlockBike l, Rebirth1.Model.UnlockBike r, OrderType order)
	{
		switch (type)
		{
		default:
		case SortType.GetTiming:
			// デフォルト 直近に生成した装備ID順
			if (order == OrderType.Ascending)
			{
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
			}
			else
			{
				return (int)(long.Parse(r.Id) - long.Parse(l.Id));
			}
		case SortType.Sort:
			if (order == OrderType.Ascending)
			{
				return string.Compare(l.Sort, r.Sort);
			}
			else
			{
				return string.Compare(r.Sort, l.Sort);
			}
		case SortType.Rarity:
			if (order == OrderType.Ascending)
			{
				return (int)l.Rarity - (int)r.Rarity;
			}
			else
			{
				return (int)r.Rarity - (int)l.Rarity;
			}
		case SortType.Level:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Level - r.Level);
			}
			else
			{
				return (int)(r.Level - l.Level);
			}
		case SortType.MaxLevel:
			if (order == OrderType.Ascending)
			{
				return (int)(l.MaxLevel - r.MaxLevel);
			}
			else
			{
				return (int)(r.MaxLevel - l.MaxLevel);
			}
		case SortType.Name:
			if (order == OrderType.Ascending)
			{
				return string.Compare(l.Name, r.Name);
			}
			else
			{
				return string.Compare(r.Name, l.Name);
			}
		case SortType.HitPoint:
			if (order == OrderType.Ascending)
			{
				return (int)(l.HitPoint - r.HitPoint);
			}
			else
			{
				return (int)(r.HitPoint - l.HitPoint);
			}
		case SortType.Handling:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Handling - r.Handling);
			}
			else
			{
				return (int)(r.Handling - l.Handling);
			}
		case SortType.Acceleration:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Acceleration - r.Acceleration);
			}
			else
			{
				return (int)(r.Acceleration - l.Acceleration);
			}
		case SortType.Defence:
		// The physical defence-element key reads Defence, so it orders exactly like the Defence
		// key.
		case SortType.DefenceElementPhysical:
			if (order == OrderType.Ascending)
			{
				return (int)(l.Defence - r.Defence);
			}
			else
			{
				return (int)(r.Defence - l.Defence);
			}
		case SortType.DefenceElementFire:
			if (order == OrderType.Ascending)
			{
				// DefenceElement follows the same index layout as AttackElement: Fire at 1 through
				// Holy at 9, no element at 0.
				return (int)(l.DefenceElement[1] - r.DefenceElement[1]);
			}
			else
			{
				return (int)(r.DefenceElement[1] - l.DefenceElement[1]);
			}
		case SortType.DefenceElementThunder:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[2] - r.DefenceElement[2]);
			}
			else
			{
				return (int)(r.DefenceElement[2] - l.DefenceElement[2]);
			}
		case SortType.DefenceElementFreeze:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[3] - r.DefenceElement[3]);
			}
			else
			{
				return (int)(r.DefenceElement[3] - l.DefenceElement[3]);
			}
		case SortType.DefenceElementWater:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[4] - r.DefenceElement[4]);
			}
			else
			{
				return (int)(r.DefenceElement[4] - l.DefenceElement[4]);
			}
		case SortType.DefenceElementAir:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[5] - r.DefenceElement[5]);
			}
			else
			{
				return (int)(r.DefenceElement[5] - l.DefenceElement[5]);
			}
		case SortType.DefenceElementEarth:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[6] - r.DefenceElement[6]);
			}
			else
			{
				return (int)(r.DefenceElement[6] - l.DefenceElement[6]);
			}
		case SortType.DefenceElementGravity:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[7] - r.DefenceElement[7]);
			}
			else
			{
				return (int)(r.DefenceElement[7] - l.DefenceElement[7]);
			}
		case SortType.DefenceElementPoison:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[8] - r.DefenceElement[8]);
			}
			else
			{
				return (int)(r.DefenceElement[8] - l.DefenceElement[8]);
			}
		case SortType.DefenceElementHoly:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[9] - r.DefenceElement[9]);
			}
			else
			{
				return (int)(r.DefenceElement[9] - l.DefenceElement[9]);
			}
		case SortType.DefenceElementNone:
			if (order == OrderType.Ascending)
			{
				return (int)(l.DefenceElement[0] - r.DefenceElement[0]);
			}
			else
			{
				return (int)(r.DefenceElement[0] - l.DefenceElement[0]);
			}
		}
	}
	/// <summary>
	/// Never hides a row; the flag goes to the row through setEnableFilter, and the IUnlockBike
	/// component must exist.
	/// </summary>
	protected override bool customFilter(Transform obj)
	{
		IUnlockBike lhw = obj.GetComponent(typeof(IUnlockBike)) as IUnlockBike;
		ListItemBase listItem = obj.GetComponent<ListItemBase>();
		setEnableFilter(lhw.UnlockBikeData, listItem);

		return false;
	}

	/// <summary>
	/// The only condition: under the IsCreate filter, a bike not yet created is flagged; there is
	/// no favourite rule for bikes.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.UnlockBike data, ListItemBase listItem)
	{
		bool enableFilter = false;

		if (BikeFilter == BikeFilterType.IsCreate)
		{
			if (data.IsCreate != true)
			{
				enableFilter = true;
			}
		}
		if (listItem != null)
		{
			listItem.enableFilter(enableFilter);
		}
	}
	
	public interface IUnlockBike
	{
		Rebirth1.Model.UnlockBike UnlockBikeData { get; }
	}
}
