/*
 * Builds a request to the add_raid_roulette_reward endpoint and sends it through
 * CipherHttpRequest.send. The constructor reads the rescuer from gv.Instance, not from its
 * arguments. It turns four ArrayLists of AddRewardRequest.Item into lists of dictionaries, one per
 * item.
 */
using Rebirth1.Network;
using System.Collections;
using UnityLibs.Network;

public class AddRaidRouletteRewardRequest : ContainerHttpRequest
{
	public AddRaidRouletteRewardRequest( string userRaidId, ArrayList rewards, ArrayList itemBonus, ArrayList rareDrops, ArrayList definiteRareDrops, string serverTime) :
		base(GameConfig.Game_Server_Url + "/add_raid_roulette_reward")
	{
		Body["session_id"] = gv.Instance.SessionId;
		// The caller's server time goes into Body next to the session id, not into Data.
		Body["server_time"] = serverTime;

		Data["user_raid_id"] = userRaidId;
		// rescue_user_id is added only while a rescue raid is selected in gv.Instance.
		if (gv.Instance.SelectedRescueRaidData != null)
		{
			Data["rescue_user_id"] = long.Parse(gv.Instance.SelectedRescueRaidData.UserId);
		}
		
		ArrayList rewardList              = new ArrayList();
		ArrayList itemBonusList           = new ArrayList();
		ArrayList rareDropList            = new ArrayList();
		ArrayList definiteRareDropList    = new ArrayList();
		// rewards and itemBonus are enumerated without a null check, so both must be non-null. Any
		// element that is not an AddRewardRequest.Item throws an InvalidCastException.
		foreach (AddRewardRequest.Item r in rewards)
		{
			rewardList.Add(r.serialize());
		}
		foreach (AddRewardRequest.Item r in itemBonus)
		{
			itemBonusList.Add(r.serialize());
		}
		// A null rareDrops or definiteRareDrops is sent as an empty list, not left out.
		if (rareDrops != null)
		{
			foreach (AddRewardRequest.Item r in rareDrops)
			{
				rareDropList.Add(r.serialize());
			}
		}
		if (definiteRareDrops != null)
		{
			foreach (AddRewardRequest.Item r in definiteRareDrops)
			{
				definiteRareDropList.Add(r.serialize());
			}
		}
		// All four keys are always set, so empty inputs still send four empty lists.
		Data["select_pockets"]            = rewardList;
		Data["item_bonus"]                = itemBonusList;
		Data["rare_drop"]                 = rareDropList;
		Data["definite_rare_drop"]        = definiteRareDropList;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId, ArrayList rewards, ArrayList itemBonus, ArrayList rareDrops, ArrayList definiteRareDrops, string serverTime)
	{
		CipherHttpRequest.send(new AddRaidRouletteRewardRequest(userRaidId, rewards, itemBonus, rareDrops, definiteRareDrops, serverTime), target);
	}
}
