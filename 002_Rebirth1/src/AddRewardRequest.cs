/*
 * Builds a request to the add_reward endpoint for a mission and sends it through
 * CipherHttpRequest.send. The nested Item type holds one reward entry and flattens it into a
 * dictionary. The constructor turns each input list into a list of those dictionaries.
 */
using Rebirth1.Network;
using System.Collections;
using System.Collections.Generic;
using UnityLibs.Network;

public class AddRewardRequest : ContainerHttpRequest
{
	/// <summary>
	/// One reward entry. AddRaidRouletteRewardRequest also uses it and serializes it the same way.
	/// </summary>
	public class Item
	{
		public Item()
		{

		}
		public long				ItemId              {get; set;}
		public long				ItemCount           {get; set;}
		public long                Pocket              {get; set;}
		public GameEnum.Item       ItemType            {get; set;}
		
		
		
		/// <summary>
		/// Builds a new dictionary on each call with the four wire keys. For example, ItemId 5,
		/// ItemCount 2 and Pocket 1 give item_id 5, item_count 2 and pocket 1.
		/// </summary>
		public Dictionary<string, object> serialize()
		{
			
			Dictionary<string, object> dic = new Dictionary<string, object>();
			
			dic.Add("item_id",				ItemId);
			dic.Add("item_count",			ItemCount);
			dic.Add("pocket",				Pocket);
			// The enum is sent as its integer value, not its name.
			dic.Add("item_type",			(int)ItemType);
			
			return dic;
			
		}
	}

	public AddRewardRequest( string missionId, ArrayList rewards, ArrayList itemBonus, ArrayList rareDrops, ArrayList definiteRareDrops, string serverTime) :
		base(GameConfig.Game_Server_Url + "/add_reward")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Body["server_time"] = serverTime;

		Data["mission_id"] = missionId;

		ArrayList rewardList              = new ArrayList();
		ArrayList itemBonusList           = new ArrayList();
		ArrayList rareDropList            = new ArrayList();
		ArrayList definiteRareDropList    = new ArrayList();
		// rewards and itemBonus have no null check, so both must be non-null, and every element
		// must be an Item.
		foreach (Item r in rewards)
		{
			rewardList.Add(r.serialize());
		}
		foreach (Item r in itemBonus)
		{
			itemBonusList.Add(r.serialize());
		}
		// The two drop lists may be null and are then sent as empty lists.
		if (rareDrops != null)
		{
			foreach (Item r in rareDrops)
			{
				rareDropList.Add(r.serialize());
			}
		}
		if (definiteRareDrops != null)
		{
			foreach (Item r in definiteRareDrops)
			{
				definiteRareDropList.Add(r.serialize());
			}
		}
		// All four keys are always present in Data, whatever the inputs hold.
		Data["select_pockets"]            = rewardList;
		Data["item_bonus"]                = itemBonusList;
		Data["rare_drop"]                 = rareDropList;
		Data["definite_rare_drop"]        = definiteRareDropList;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string missionId, ArrayList rewards, ArrayList itemBonus, ArrayList rareDrops, ArrayList definiteRareDrops, string serverTime)
	{
		CipherHttpRequest.send(new AddRewardRequest(missionId, rewards, itemBonus, rareDrops, definiteRareDrops, serverTime), target);
	}
}
