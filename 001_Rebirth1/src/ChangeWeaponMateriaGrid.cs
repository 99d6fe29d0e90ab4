public partial class ChangeWeaponMateriaGrid : GridBase
{
	public interface IMateria
	{
		Rebirth1.Model.Materia MateriaData { get; }
	}

	public bool favoritePrior;

	/// <summary>
	/// Reads each entry's materia through IMateria; every child must carry such a component, since
	/// the result is dereferenced unchecked.
	/// </summary>
	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IMateria l = lhs.GetComponent (typeof(IMateria)) as IMateria;
		IMateria r = rhs.GetComponent (typeof(IMateria)) as IMateria;
		return customSort(l.MateriaData, r.MateriaData);
	}

	/// <summary>
	/// Ranking order: protected first when favoritePrior is set, then evolvable first under the
	/// IsEvolve filter, then the primary SortInfoData key, then the secondary key on a tie.
	/// </summary>
	public int customSort(Rebirth1.Model.Materia lhs, Rebirth1.Model.Materia rhs)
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
		switch (MateriaFilter)
		{
			case GridBase.MateriaFilterType.IsEvolve:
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
				break;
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
	/// Same keys as MateriaGrid: attack-element keys first rank gems with the attack effect type
	/// ahead; an unknown key orders by Id.
	/// </summary>
	private int compare(GridBase.SortType type, Rebirth1.Model.Materia l, Rebirth1.Model.Materia r, GridBase.OrderType order)
	{
		// AttackElementFire through AttackElementNone form a contiguous enum range.
		// AttackElementPhysical lies just below it, so it reaches the switch and its default Id
		// order.
		bool isAttackElement = type >= GridBase.SortType.AttackElementFire && type <= GridBase.SortType.AttackElementNone;
		// This check runs before the Descending swap, so gems with the attack effect type stay
		// ahead whichever order is chosen.
		if (isAttackElement && l.isAttackEffectType() != r.isAttackEffectType())
		{
			return l.isAttackEffectType() ? -1 : 1;
		}
		// Swapping the operands once lets every branch below be written in ascending form.
		if (order == GridBase.OrderType.Descending)
		{
			Rebirth1.Model.Materia t = l;
			l = r;
			r = t;
		}
		if (isAttackElement)
		{
			// The offset from AttackElementPhysical maps Fire to slot 1 up to Holy at slot 9; None
			// is special-cased to slot 0, matching the weapon grid's slot layout.
			int index = (type == GridBase.SortType.AttackElementNone) ? 0 : type - GridBase.SortType.AttackElementPhysical;
			return (int)(l.AttackElement[index] - r.AttackElement[index]);
		}
		switch (type)
		{
			case GridBase.SortType.Sort:
				return string.Compare(l.Sort, r.Sort);
			case GridBase.SortType.Rarity:
				return (int)l.Rarity - (int)r.Rarity;
			case GridBase.SortType.Level:
				return (int)(l.Level - r.Level);
			case GridBase.SortType.MaxLevel:
				return (int)(l.MaxLevel - r.MaxLevel);
			case GridBase.SortType.Name:
				return string.Compare(l.Name, r.Name);
			case GridBase.SortType.Category:
				return (int)l.EffectType - (int)r.EffectType;
			case GridBase.SortType.Element:
				return (int)l.Element - (int)r.Element;
			case GridBase.SortType.EffectValue:
				return (int)(l.EffectValue - r.EffectValue);
			case GridBase.SortType.Charge:
				return (int)(l.RecoveryTime - r.RecoveryTime);
			case GridBase.SortType.Price:
				return (int)(l.SellPrice - r.SellPrice);
			default:
				return (int)(long.Parse(l.Id) - long.Parse(r.Id));
		}
	}

	/// <summary>
	/// Always returns false, so nothing is hidden; the entry's mark is refreshed instead.
	/// </summary>
	protected override bool customFilter (UnityEngine.Transform obj)
	{
		IMateria n = obj.GetComponent (typeof(IMateria)) as IMateria;
		ListItemBase listItem = obj.GetComponent<ListItemBase> ();
		setEnableFilter(n.MateriaData, listItem);
		return false;
	}

	/// <summary>
	/// The flag is true for an unprotected materia when favoritePrior is set, or for a
	/// non-evolvable one under the IsEvolve filter.
	/// </summary>
	public void setEnableFilter(Rebirth1.Model.Materia data, ListItemBase listItem)
	{
		bool enableFilter = false;
		if (favoritePrior) {
			if (!data.Protected)
			{
				enableFilter = true;
			}
		}
		switch (MateriaFilter)
		{
			case GridBase.MateriaFilterType.IsEvolve:
				if (!data.IsEvolve)
				{
					enableFilter = true;
				}
				break;
		}
		listItem.enableFilter (enableFilter);
	}
}
