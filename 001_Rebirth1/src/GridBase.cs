/*
 * Holds the sort and filter state shared by the grid subclasses and drives their show, hide and
 * layout cycle. Reposition reactivates every child, hides those for which the subclass's
 * customFilter returns true, then runs the base UIGrid layout. That layout's Custom sorting mode
 * sends ordering through Sort and the subclass's customSort. Awake resets every filter to None and
 * builds a fresh SortInfo, so comparers that read SortInfoData depend on Awake having run first.
 */
using System;
using System.Collections.Generic;

public abstract class GridBase : UIGrid
{
	public enum SortType
	{
		Sort,
		Rarity,
		Count,
		ItemType,
		LimitedTime,
		Login,
		Entry,
		Name,
		Level,
		MaxLevel,
		GetTiming,
		AttackPower,
		AttackingSpeed,
		CharacteristicValue,
		Category,
		WaitTime,
		RecentlyUsed,
		HitPoint,
		Handling,
		Acceleration,
		Defence,
		Price,
		EffectValue,
		Element,
		Charge,
		NowMateriaSlot,
		MaxMateriaSlot,
		AttackingCount,
		TotalAttackPower,
		AttackElementPhysical,
		AttackElementFire,
		AttackElementThunder,
		AttackElementFreeze,
		AttackElementWater,
		AttackElementAir,
		AttackElementEarth,
		AttackElementGravity,
		AttackElementPoison,
		AttackElementHoly,
		AttackElementNone,
		DefenceElementPhysical,
		DefenceElementFire,
		DefenceElementThunder,
		DefenceElementFreeze,
		DefenceElementWater,
		DefenceElementAir,
		DefenceElementEarth,
		DefenceElementGravity,
		DefenceElementPoison,
		DefenceElementHoly,
		DefenceElementNone,

		/// <summary>
		/// These alias existing members. Because ElementEnd equals DefenceElementNone, None takes
		/// DefenceElementNone + 1 and Dummy the next value, so neither collides.
		/// </summary>
		ElementStart = SortType.AttackElementPhysical,
		ElementEnd = SortType.DefenceElementNone,

		None,
		Dummy
	};

	public enum RarityFilterType
	{
		Rarity_N,
		Rarity_Np,
		Rarity_R,
		Rarity_Rp,
		Rarity_Sr,
		Rarity_Srp,
		Rarity_Ssr,
		Rarity_Ssrp,
		None,
	}

	public enum ItemFilterType
	{
		Gil,
		Crystal,
		Costume,
		Materia,
		Bike,
		Weapon,
		Consume,
		Icon,
		Material,
		Supporter,
		None,
	}

	public enum BikeFilterType
	{
		All,
		IsStrengthen,
		IsCreate,
		None,
	}

	public enum WeaponFilterType
	{
		EnableStrengthen,
		All,
		None,
	}

	public enum MaterialFilterType
	{
		All,
		General,
		Weapon,
		Bike,
		None,
	}

	public enum MaterialAllFilterType
	{
		All,
		InPossession,
		None,
	}

	public enum MateriaFilterType
	{
		All,
		IsEvolve,
		None,
	}

	public enum OrderType
	{
		Ascending,
		Descending,
	}

	public class SortInfo
	{
		/// <summary>
		/// Defaults are both keys None and both orders Ascending; the weapon and materia comparers
		/// turn None into ascending Id order.
		/// </summary>
		public SortInfo()
		{
			Type1 = SortType.None;
			Type2 = SortType.None;
			OrderType1 = OrderType.Ascending;
			OrderType2 = OrderType.Ascending;
		}

		public SortType Type1
		{
			get;
			set;
		}

		public SortType Type2
		{
			get;
			set;
		}

		public OrderType OrderType1
		{
			get;
			set;
		}

		public OrderType OrderType2
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Single sort key used by grids that do not read SortInfoData, such as the gift grid.
	/// </summary>
	public GridBase.SortType Type
	{
		get;
		set;
	}

	public SortInfo SortInfoData
	{
		get;
		set;
	}

	public RarityFilterType RarityFilter
	{
		get;
		set;
	}

	public ItemFilterType ItemFilter
	{
		get;
		set;
	}

	public WeaponFilterType WeaponFilter
	{
		get;
		set;
	}

	public MaterialFilterType MaterialFilter
	{
		get;
		set;
	}

	public MaterialAllFilterType MaterialAllFilter
	{
		get;
		set;
	}

	public MateriaFilterType MateriaFilter
	{
		get;
		set;
	}

	public BikeFilterType BikeFilter
	{
		get;
		set;
	}

	private void Awake()
	{
		Type = SortType.None;
		SortInfoData = new SortInfo();
		RarityFilter = RarityFilterType.None;
		ItemFilter = ItemFilterType.None;
		WeaponFilter = WeaponFilterType.None;
		MaterialFilter = MaterialFilterType.None;
		MaterialAllFilter = MaterialAllFilterType.None;
		MateriaFilter = MateriaFilterType.None;
		BikeFilter = BikeFilterType.None;

		// Custom is chosen so the base UIGrid orders children through the Sort override below.
		sorting = UIGrid.Sorting.Custom;
	}

	protected override void Sort(BetterList<UnityEngine.Transform> list)
	{
		list.Sort(customSort);
	}

	protected abstract int customSort(UnityEngine.Transform lhs, UnityEngine.Transform rhs);

	public override void Reposition ()
	{
		List<UnityEngine.Transform> activeList = new List<UnityEngine.Transform>();
		foreach (UnityEngine.Transform obj in gameObject.transform)
		{
			activeList.Add(obj);
			// Every child is reactivated first, so that one hidden on an earlier pass reappears
			// once the filter no longer matches it.
			if (!obj.gameObject.activeSelf)
			{
				obj.gameObject.SetActive(true);
			}
		}
		activeFilter(activeList.FindAll(customFilter));
		base.Reposition();
	}

	/// <summary>
	/// Lays out without the reactivate-and-filter pass, keeping each child's current active state.
	/// </summary>
	public void RepositionBase()
	{
		base.Reposition ();
	}
	protected abstract bool customFilter(UnityEngine.Transform obj);

	protected void activeFilter(List<UnityEngine.Transform> filterList)
	{
		foreach (UnityEngine.Transform obj in filterList)
		{
			obj.gameObject.SetActive(false);
		}
	}
}
