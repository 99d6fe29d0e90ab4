public partial class ChangeWeaponMateriaGrid : GridBase
{
	public interface IMateria
	{
		Rebirth1.Model.Materia MateriaData { get; }
	}

	public bool favoritePrior;

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IMateria l = lhs.GetComponent (typeof(IMateria)) as IMateria;
		IMateria r = rhs.GetComponent (typeof(IMateria)) as IMateria;
		return customSort(l.MateriaData, r.MateriaData);
	}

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
		// The compare used here is not in this file, so its key coverage is whatever the rest of
		// the partial class provides.
		result = compare(SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		return result;
	}


	/// <summary>
	/// Never hides an entry; only refreshes greyed-out state. Children must carry IMateria.
	/// </summary>
	protected override bool customFilter (UnityEngine.Transform obj)
	{
		IMateria n = obj.GetComponent (typeof(IMateria)) as IMateria;
		ListItemBase listItem = obj.GetComponent<ListItemBase> ();
		setEnableFilter(n.MateriaData, listItem);
		return false;
	}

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
		// Unlike the weapon version, listItem must not be null here.
		listItem.enableFilter (enableFilter);
	}
}
