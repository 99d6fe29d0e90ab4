/*
 * Orders and marks weapon list entries in a grid. The Transform comparer pulls each entry's weapon
 * through its IWeapon component and hands it to the public weapon comparer. That comparer ranks
 * protected weapons first when favoritePrior is set, then strengthenable ones under the
 * EnableStrengthen filter, then by the SortInfoData primary key and, on a tie, the secondary key.
 * The private compare maps each SortType to one weapon field and falls back to numeric Id.
 * Filtering hides nothing; instead it computes a flag from the same two conditions and passes it
 * to the entry's ListItemBase.
 */
using System;

public class ChangeEquipWeaponGrid : GridBase
{
	/// <summary>
	/// Every child Transform that the grid sorts or filters must carry a component implementing
	/// this, because the lookups below dereference it without a null check.
	/// </summary>
	public interface IWeapon
	{
		Rebirth1.Model.Weapon WeaponData { get; }
	}

	/// <summary>
	/// When true, protected weapons sort ahead of unprotected ones, and setEnableFilter flags the
	/// unprotected ones.
	/// </summary>
	public bool favoritePrior;

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IWeapon l = lhs.GetComponent (typeof(IWeapon)) as IWeapon;
		IWeapon r = rhs.GetComponent (typeof(IWeapon)) as IWeapon;
		return customSort(l.WeaponData, r.WeaponData);
	}

	/// <summary>
	/// Returns a negative value when lhs goes first. Example with favoritePrior false, no filter
	/// and a fresh SortInfo (both keys None, Ascending): both keys fall to compare's default, so
	/// Ids "12" and "7" give 12 - 7 = 5, and "7" comes first.
	/// </summary>
	public int customSort(Rebirth1.Model.Weapon lhs, Rebirth1.Model.Weapon rhs)
	{
		if (favoritePrior)
		{
			if (lhs.Protected != rhs.Protected)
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
		}
		// Under the EnableStrengthen filter, weapons that can be strengthened lead; any other
		// filter value goes straight to the sort keys.
		switch (WeaponFilter)
		{
			case GridBase.WeaponFilterType.EnableStrengthen:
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
				break;
		}

		int result = 0;
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		// The secondary key only breaks ties left by the primary key; if both keys tie, the result
		// is 0.
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		return result;

	}

	private int compare(GridBase.SortType type, Rebirth1.Model.Weapon l, Rebirth1.Model.Weapon r, GridBase.OrderType order)
	{
		// Each case compares l against r for Ascending and r against l for Descending, so a
		// negative result places l first.
		switch (type)
		{
			case GridBase.SortType.Sort:
				if (order == GridBase.OrderType.Ascending)
				{
					return String.Compare(l.Sort, r.Sort);
				}
				return String.Compare(r.Sort, l.Sort);
			case GridBase.SortType.Rarity:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)l.Rarity - (int)r.Rarity;
				}
				return (int)r.Rarity - (int)l.Rarity;
			case GridBase.SortType.Level:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.Level - r.Level);
				}
				return (int)(r.Level - l.Level);
			case GridBase.SortType.MaxLevel:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.CurrentLimitLevel - r.CurrentLimitLevel);
				}
				return (int)(r.CurrentLimitLevel - l.CurrentLimitLevel);
			case GridBase.SortType.Name:
				if (order == GridBase.OrderType.Ascending)
				{
					return String.Compare(l.Name, r.Name);
				}
				return String.Compare(r.Name, l.Name);
			case GridBase.SortType.AttackPower:
			// Physical shares the AttackPower comparison instead of reading AttackElement.
			case GridBase.SortType.AttackElementPhysical:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackPower - r.AttackPower);
				}
				return (int)(r.AttackPower - l.AttackPower);
			case GridBase.SortType.AttackingSpeed:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackingSpeed - r.AttackingSpeed);
				}
				return (int)(r.AttackingSpeed - l.AttackingSpeed);
			case GridBase.SortType.NowMateriaSlot:
				if (order == GridBase.OrderType.Ascending)
				{
					return l.getNowMateriaSlot() - r.getNowMateriaSlot();
				}
				return r.getNowMateriaSlot() - l.getNowMateriaSlot();
			case GridBase.SortType.MaxMateriaSlot:
				if (order == GridBase.OrderType.Ascending)
				{
					return l.getMaxMateriaSlot() - r.getMaxMateriaSlot();
				}
				return r.getMaxMateriaSlot() - l.getMaxMateriaSlot();
			case GridBase.SortType.AttackingCount:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackingCount - r.AttackingCount);
				}
				return (int)(r.AttackingCount - l.AttackingCount);
			case GridBase.SortType.TotalAttackPower:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.getTotalAttackPower() - r.getTotalAttackPower());
				}
				return (int)(r.getTotalAttackPower() - l.getTotalAttackPower());
			// AttackElement slots read here are 0 for None and 1 through 9 for Fire, Thunder,
			// Freeze, Water, Air, Earth, Gravity, Poison and Holy in that order, so the array
			// needs at least ten entries.
			case GridBase.SortType.AttackElementFire:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[1] - r.AttackElement[1]);
				}
				return (int)(r.AttackElement[1] - l.AttackElement[1]);
			case GridBase.SortType.AttackElementThunder:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[2] - r.AttackElement[2]);
				}
				return (int)(r.AttackElement[2] - l.AttackElement[2]);
			case GridBase.SortType.AttackElementFreeze:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[3] - r.AttackElement[3]);
				}
				return (int)(r.AttackElement[3] - l.AttackElement[3]);
			case GridBase.SortType.AttackElementWater:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[4] - r.AttackElement[4]);
				}
				return (int)(r.AttackElement[4] - l.AttackElement[4]);
			case GridBase.SortType.AttackElementAir:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[5] - r.AttackElement[5]);
				}
				return (int)(r.AttackElement[5] - l.AttackElement[5]);
			case GridBase.SortType.AttackElementEarth:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[6] - r.AttackElement[6]);
				}
				return (int)(r.AttackElement[6] - l.AttackElement[6]);
			case GridBase.SortType.AttackElementGravity:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[7] - r.AttackElement[7]);
				}
				return (int)(r.AttackElement[7] - l.AttackElement[7]);
			case GridBase.SortType.AttackElementPoison:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[8] - r.AttackElement[8]);
				}
				return (int)(r.AttackElement[8] - l.AttackElement[8]);
			case GridBase.SortType.AttackElementHoly:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[9] - r.AttackElement[9]);
				}
				return (int)(r.AttackElement[9] - l.AttackElement[9]);
			case GridBase.SortType.AttackElementNone:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.AttackElement[0] - r.AttackElement[0]);
				}
				return (int)(r.AttackElement[0] - l.AttackElement[0]);
			// SortType.None and any key not listed, such as Count, land here; Id must parse as a
			// 64-bit integer or Int64.Parse throws.
			default:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(Int64.Parse(l.Id) - Int64.Parse(r.Id));
				}
				return (int)(Int64.Parse(r.Id) - Int64.Parse(l.Id));
		}
	}

	/// <summary>
	/// Always returns false, so no entry is hidden; it only refreshes the entry's filter mark.
	/// </summary>
	protected override bool customFilter (UnityEngine.Transform obj)
	{
		IWeapon n = obj.GetComponent (typeof(IWeapon)) as IWeapon;
		ListItemBase listItem = obj.GetComponent<ListItemBase> ();
		setEnableFilter(n.WeaponData, listItem);
		return false;
	}

	/// <summary>
	/// The flag turns true when favoritePrior is set and the weapon is unprotected, or when the
	/// EnableStrengthen filter is active and the weapon cannot be strengthened; a null listItem is
	/// skipped.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.Weapon data, ListItemBase listItem)
	{
		bool enableFilter = false;
		if (favoritePrior) {
			if (!data.Protected)
			{
				enableFilter = true;
			}
		}
		switch (WeaponFilter)
		{
			case GridBase.WeaponFilterType.EnableStrengthen:
				if (!data.EnableStrengthen)
				{
					enableFilter = true;
				}
				break;
		}
		if (listItem != null)
		{
			listItem.enableFilter (enableFilter);
		}
	}
}
