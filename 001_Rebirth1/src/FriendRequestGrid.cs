/// <summary>
/// Sorts incoming friend-request entries by the SortInfoData primary key and, on a tie, the
/// secondary key, using only Level and login time; any other key ties. Its filter hides nothing,
/// and setEnableFilter always passes false to a non-null list item.
/// </summary>
public class FriendRequestGrid : GridBase
{
	public interface IFriendReceiveUser
	{
		Rebirth1.Model.FriendRequest FriendRequestData { get; }
	}

	public bool FavoritePrior { get; set; }

	public FriendRequestGrid()
	{

	}

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IFriendReceiveUser l = lhs.GetComponent (typeof(IFriendReceiveUser)) as IFriendReceiveUser;
		IFriendReceiveUser r = rhs.GetComponent (typeof(IFriendReceiveUser)) as IFriendReceiveUser;
		return customSort(l.FriendRequestData, r.FriendRequestData);
	}

	protected override bool customFilter (UnityEngine.Transform obj)
	{
		return false;
	}

	/// <summary>
	/// With a fresh SortInfo both keys are None, and compare returns 0 for both, so every pair
	/// compares equal.
	/// </summary>
	public int customSort(Rebirth1.Model.FriendRequest lhs, Rebirth1.Model.FriendRequest rhs)
	{
		int result = 0;
		result = compare (SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		return result;
	}

	private int compare(GridBase.SortType type, Rebirth1.Model.FriendRequest l, Rebirth1.Model.FriendRequest r, GridBase.OrderType order)
	{
		switch (type)
		{
			case GridBase.SortType.Level:
				if (order == GridBase.OrderType.Ascending)
				{
					return (int)(l.Level - r.Level);
				}
				return (int)(r.Level - l.Level);
			case GridBase.SortType.Login:
				if (order == GridBase.OrderType.Ascending)
				{
					// Login gaps are truncated to whole seconds; in Ascending order a later login
					// sorts after an earlier one.
					return (int)((l.LoginDate - r.LoginDate).TotalSeconds);
				}
				return (int)((r.LoginDate - l.LoginDate).TotalSeconds);
			}
		return 0;
	}


	public void setEnableFilter(Rebirth1.Model.FriendRequest data, ListItemBase listitem)
	{
		bool enableFilter = false;
		if (listitem != null)
		{
			listitem.enableFilter (enableFilter);
		}
	}
}
