/*
 * Orders and dims Bike list items in a grid built on GridBase. The Transform overloads of
 * customSort and customFilter get the Bike from each item's IBike component and pass it to the
 * public Bike overloads. Sorting puts protected bikes first when FavoritePrior is set, then
 * strengthenable bikes first under the IsStrengthen filter, then applies the two keys in
 * SortInfoData. Filtering marks each ListItemBase through enableFilter, using the same two
 * conditions.
 */
using System;
using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// グリッドBike用クラス
/// </summary>
public class BikeGrid : GridBase
{
	/// <summary>
	/// When true, customSort puts protected bikes ahead of unprotected ones and setEnableFilter
	/// marks unprotected bikes as filtered.
	/// </summary>
	public bool FavoritePrior { get; set; }

	// ***************************************************
	// interface
	// ***************************************************
	public interface IBike
	{
		/// <summary>
		/// Each grid item needs a component implementing this; the Transform overloads cast
		/// GetComponent's result with as, so an item without one yields null before BikeData is
		/// read.
		/// </summary>
		Bike BikeData { get; }
	}

	/// <summary>
	/// 優先の比較
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	protected override int customSort(Transform lhs, Transform rhs)
	{
		IBike l = lhs.GetComponent (typeof(IBike)) as IBike;
		IBike r = rhs.GetComponent (typeof(IBike)) as IBike;
		return customSort (l.BikeData, r.BikeData);
	}

	/// <summary>
	/// Bike同士の比較
	/// </summary>
	/// <param name="lhs">比較対象Bike1</param>
	/// <param name="rhs">比較対象Bike2</param>
	/// <returns></returns>
	public int customSort(Bike lhs, Bike rhs)
	{
		// Negative means lhs first. Example: FavoritePrior true, lhs protected and rhs not gives
		// -1, so lhs goes ahead whatever the sort keys say; equal Protected values fall through.
		if (FavoritePrior && lhs.Protected != rhs.Protected) {
			if (lhs.Protected) {
				return -1;
			}
			return 1;
		}
    
		if ( BikeFilter == BikeFilterType.IsStrengthen && lhs.EnableStrengthen != rhs.EnableStrengthen ) {
			if( lhs.EnableStrengthen ) {
				return -1;
			}
			return 1;
		}

		int ret = 0;
		// The second key is used only on a tie. Example: Type1 Rarity ascending with rarities 3
		// and 5 gives -2, so lhs comes first; with 4 and 4 the result is 0, so Type2 and
		// OrderType2 decide.
		ret = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (ret == 0) {
			ret = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		return ret;
	}

	/// <summary>
	/// Returns a three-way value for one key; descending swaps the operands instead of negating the
	/// result.
	/// </summary>
	private int compare(SortType type, Bike l, Bike r, OrderType order)
	{
		switch (type) {
		case SortType.Sort:
			if (order == OrderType.Ascending) {
				return string.Compare(l.Sort, r.Sort);
			} else {
				return string.Compare(r.Sort, l.Sort);
			}
		case SortType.Rarity:
			if (order == OrderType.Ascending) {
				return l.Rarity - r.Rarity;
			} else {
				return r.Rarity - l.Rarity;
			}
		case SortType.Level:
			if (order == OrderType.Ascending) {
				return (int)(l.Level - r.Level);
			} else {
				return (int)(r.Level - l.Level);
			}
		case SortType.MaxLevel:
			if (order == OrderType.Ascending) {
				return (int)(l.CurrentLimitLevel - r.CurrentLimitLevel);
			} else {
				return (int)(r.CurrentLimitLevel - l.CurrentLimitLevel);
			}
		case SortType.Name:
			if (order == OrderType.Ascending) {
				return string.Compare(l.Name, r.Name);
			} else {
				return string.Compare(r.Name, l.Name);
			}
		case SortType.HitPoint:
			if (order == OrderType.Ascending) {
				return (int)(l.HitPoint - r.HitPoint);
			} else {
				return (int)(r.HitPoint - l.HitPoint);
			}
		case SortType.Handling:
			if (order == OrderType.Ascending) {
				return (int)(l.Handling - r.Handling);
			} else {
				return (int)(r.Handling - l.Handling);
			}
		case SortType.Acceleration:
			if (order == OrderType.Ascending) {
				return (int)(l.Acceleration - r.Acceleration);
			} else {
				return (int)(r.Acceleration - l.Acceleration);
			}
		// DefenceElementPhysical uses the plain Defence value, not an entry of DefenceElement.
		case SortType.DefenceElementPhysical:
        case SortType.Defence:
			if (order == OrderType.Ascending) {
				return (int)(l.Defence - r.Defence);
			} else {
				return (int)(r.Defence - l.Defence);
			}
		// Element keys index DefenceElement: None 0, Fire 1, Thunder 2, Freeze 3, Water 4, Air 5,
		// Earth 6, Gravity 7, Poison 8 and Holy 9, so the array needs ten entries.
		case SortType.DefenceElementFire:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[1] - r.DefenceElement[1]);
			} else {
				return (int)(r.DefenceElement[1] - l.DefenceElement[1]);
			}
		case SortType.DefenceElementThunder:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[2] - r.DefenceElement[2]);
			} else {
				return (int)(r.DefenceElement[2] - l.DefenceElement[2]);
			}
		case SortType.DefenceElementFreeze:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[3] - r.DefenceElement[3]);
			} else {
				return (int)(r.DefenceElement[3] - l.DefenceElement[3]);
			}
		case SortType.DefenceElementWater:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[4] - r.DefenceElement[4]);
			} else {
				return (int)(r.DefenceElement[4] - l.DefenceElement[4]);
			}
		case SortType.DefenceElementAir:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[5] - r.DefenceElement[5]);
			} else {
				return (int)(r.DefenceElement[5] - l.DefenceElement[5]);
			}
		case SortType.DefenceElementEarth:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[6] - r.DefenceElement[6]);
			} else {
				return (int)(r.DefenceElement[6] - l.DefenceElement[6]);
			}

		case SortType.DefenceElementGravity:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[7] - r.DefenceElement[7]);
			} else {
				return (int)(r.DefenceElement[7] - l.DefenceElement[7]);
			}
		case SortType.DefenceElementPoison:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[8] - r.DefenceElement[8]);
			} else {
				return (int)(r.DefenceElement[8] - l.DefenceElement[8]);
			}
		case SortType.DefenceElementHoly:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[9] - r.DefenceElement[9]);
			} else {
				return (int)(r.DefenceElement[9] - l.DefenceElement[9]);
			}
		case SortType.DefenceElementNone:
			if (order == OrderType.Ascending) {
				return (int)(l.DefenceElement[0] - r.DefenceElement[0]);
			} else {
				return (int)(r.DefenceElement[0] - l.DefenceElement[0]);
			}
		// GetTiming and any unlisted SortType order by Id parsed as a long, so Id must be numeric
		// or long.Parse throws. Example: ascending with "120" and "45" gives 75, so "45" goes
		// first.
		case SortType.GetTiming:
		default:
			if (order == OrderType.Ascending) {
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
			} else {
				return (int)(long.Parse(r.Id) - long.Parse(l.Id));
			}
		}
	}

	/// <summary>
	/// Bikeのフィルタ
	/// </summary>
	/// <param name="obj">比較対象GameObject</param>
	/// <returns></returns>
	protected override bool customFilter(Transform obj)
	{
		// Returns false for every item; the filtered look is set through setEnableFilter.
		IBike i = obj.GetComponent (typeof(IBike)) as IBike;
		ListItemBase li = obj.GetComponent<ListItemBase> ();
		setEnableFilter (i.BikeData, li);
		return false;
	}

	public void setEnableFilter(Bike data, ListItemBase listItem)
	{
		// Either condition marks the item as filtered. A null listItem skips the update.
		bool ret = false;
		if (FavoritePrior && !data.Protected) {
			ret = true;
		}
		if ( BikeFilter == BikeFilterType.IsStrengthen && !data.EnableStrengthen) {
			ret = true;
		}
		if (listItem != null) {
			listItem.enableFilter (ret);
		}
	}
}
