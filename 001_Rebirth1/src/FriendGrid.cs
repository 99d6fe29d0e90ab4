/// <summary>
/// Sorts friend entries, putting protected friends first when FavoritePrior is set and then
/// applying the SortInfoData primary key and, on a tie, the secondary key. customFilter hides
/// nothing and does not call setEnableFilter, so unprotected friends are marked only when
/// setEnableFilter is called directly.
/// </summary>
public class FriendGrid : GridBase
{
	public interface IFriend
	{
		Rebirth1.Model.Friend FriendData { get; }
	}

	public bool FavoritePrior { get; set; }

	public FriendGrid()
	{
		FavoritePrior = false;
	}

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		IFriend l = lhs.GetComponent (typeof(IFriend)) as IFriend;
		IFriend r = rhs.GetComponent (typeof(IFriend)) as IFriend;
		return customSort(l.FriendData, r.FriendData);
	}

	protected override bool customFilter (UnityEngine.Transform obj)
	{
		return false;
	}

	public int customSort(Rebirth1.Model.Friend lhs, Rebirth1.Model.Friend rhs)
	{
		if (FavoritePrior) {
			if (lhs.IsProtected != rhs.IsProtected)
			{
				if (lhs.IsProtected)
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
		result = compare (SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1);
		if (result == 0)
		{
			result = compare(SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2);
		}
		return result;
	}

	private int compare(GridBase.SortType type, Rebirth1.Model.Friend l, Rebirth1.Model.Friend r, GridBase.OrderType order)
	{
		// Only Level and Login are ordered; every other key, including the default None, returns 0
		// and leaves the pair tied.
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
					// The gap is truncated to whole seconds, so logins 1.5 seconds apart give 1,
					// and sub-second gaps tie at 0.
					return (int)((l.LoginDate - r.LoginDate).TotalSeconds);
				}
				return (int)((r.LoginDate - l.LoginDate).TotalSeconds);
		}
		return 0;
	}


	public void setEnableFilter(Rebirth1.Model.Friend data, ListItemBase listitem)
	{
		bool enableFilter = false;
		if (FavoritePrior)
		{
			if (!data.IsProtected)
			{
				enableFilter = true;
			}
		}
		if (listitem != null)
		{
			listitem.enableFilter (enableFilter);
		}
	}
}
