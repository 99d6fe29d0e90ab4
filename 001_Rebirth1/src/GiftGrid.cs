/*
 * Sorts and filters gift entries, each of which exposes either a Gift or a ReceivedGift through
 * IGift. Ordering uses the single Type key rather than SortInfoData: Rarity runs highest first,
 * while Count, ItemType, LimitedTime and the Id fallback run lowest first. Filtering returns true
 * for entries to hide, keeping only those whose item type matches ItemFilter.
 */
using System;
using Rebirth1.Model;

public class GiftGrid : GridBase
{
	/// <summary>
	/// Comparisons read whichever of the two members both sides hold. customFilter falls back to
	/// ReceivedGiftData when GiftData is null, so one of them must be set.
	/// </summary>
	public interface IGift
	{
		Gift GiftData { get; }
		ReceivedGift ReceivedGiftData { get; }
	}

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IGift l = lhs.GetComponent (typeof(IGift)) as IGift;
		IGift r = rhs.GetComponent (typeof(IGift)) as IGift;
		switch (Type)
		{
			case GridBase.SortType.Rarity:
				// GiftData is preferred when both sides have it, then ReceivedGiftData; a pair
				// holding one of each falls through to break and compares as 0.
				if (l.GiftData != null && r.GiftData != null)
				{
					// Reversed operands put the higher rarity first: rarities 2 (l) and 5 (r) give
					// 5 - 2 = 3, so the rarity-5 gift comes first.
					return (int)r.GiftData.Rarity - (int)l.GiftData.Rarity;
				}
				if (l.ReceivedGiftData != null && r.ReceivedGiftData != null)
				{
					return (int)r.ReceivedGiftData.Rarity - (int)l.ReceivedGiftData.Rarity;
				}
				break;
			case GridBase.SortType.Count:
				if (l.GiftData != null && r.GiftData != null)
				{
					return (int)(l.GiftData.Count - r.GiftData.Count);
				}
				if (l.ReceivedGiftData != null && r.ReceivedGiftData != null)
				{
					return (int)(l.ReceivedGiftData.Count - r.ReceivedGiftData.Count);
				}
				break;
			case GridBase.SortType.ItemType:
				if (l.GiftData != null && r.GiftData != null)
				{
					return (int)l.GiftData.ItemType - (int)r.GiftData.ItemType;
				}
				if (l.ReceivedGiftData != null && r.ReceivedGiftData != null)
				{
					return (int)l.ReceivedGiftData.ItemType - (int)r.ReceivedGiftData.ItemType;
				}
				break;
			case GridBase.SortType.LimitedTime:
				if (l.GiftData != null && r.GiftData != null)
				{
					// Only whole seconds count, so deadlines less than a second apart tie.
					return (int)((l.GiftData.LimitedTime - r.GiftData.LimitedTime).TotalSeconds);
				}
				if (l.ReceivedGiftData != null && r.ReceivedGiftData != null)
				{
					return (int)((l.ReceivedGiftData.LimitedTime - r.ReceivedGiftData.LimitedTime).TotalSeconds);
				}
				break;
			default:
				// Type None and unlisted keys order by numeric Id; an Id that is not a 64-bit
				// integer makes Int64.Parse throw.
				if (l.GiftData != null && r.GiftData != null)
				{
					return (int)(Int64.Parse(l.GiftData.Id) - Int64.Parse(r.GiftData.Id));
				}
				if (l.ReceivedGiftData != null && r.ReceivedGiftData != null)
				{
					return (int)(Int64.Parse(l.ReceivedGiftData.Id) - Int64.Parse(r.ReceivedGiftData.Id));
				}
				break;
		}
		return 0;
	}

	protected override bool customFilter (UnityEngine.Transform obj)
	{
		IGift n = obj.GetComponent (typeof(IGift)) as IGift;
		// Example: with the Gil filter, a Crystal gift gives !(false) = true and is hidden, while
		// a Gil gift gives false and stays visible. ItemFilter None matches no case and hides
		// nothing.
		switch (ItemFilter)
		{
			case GridBase.ItemFilterType.Gil:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Gil);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Gil);
				}
			case GridBase.ItemFilterType.Crystal:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Crystal);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Crystal);
				}
			case GridBase.ItemFilterType.Costume:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Costume);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Costume);
				}
			case GridBase.ItemFilterType.Materia:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Materia);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Materia);
				}
			case GridBase.ItemFilterType.Bike:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Bike);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Bike);
				}
			case GridBase.ItemFilterType.Weapon:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Weapon);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Weapon);
				}
			case GridBase.ItemFilterType.Consume:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Consume);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Consume);
				}
			case GridBase.ItemFilterType.Icon:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Icon);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Icon);
				}
			case GridBase.ItemFilterType.Material:
				if (n.GiftData != null)
				{
					// The Material filter keeps both Material and Consume items, hiding only
					// entries that are neither.
					return !(n.GiftData.ItemType == GameEnum.Item.Material) && !(n.GiftData.ItemType == GameEnum.Item.Consume);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Material) && !(n.ReceivedGiftData.ItemType == GameEnum.Item.Consume);
				}
			case GridBase.ItemFilterType.Supporter:
				if (n.GiftData != null)
				{
					return !(n.GiftData.ItemType == GameEnum.Item.Supporter);
				}
				else
				{
					return !(n.ReceivedGiftData.ItemType == GameEnum.Item.Supporter);
				}
		}
		return false;
	}
}
