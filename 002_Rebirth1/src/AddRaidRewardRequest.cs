/*
 * Builds a request to the add_raid_reward endpoint and sends it through CipherHttpRequest.send,
 * with the raid id and an optional rescuer id.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class AddRaidRewardRequest : ContainerHttpRequest
{
	public AddRaidRewardRequest( string userRaidId, string rescueUserId) :
		base(GameConfig.Game_Server_Url + "/add_raid_reward")
	{
		Body["session_id"] = gv.Instance.SessionId;

		Data["user_raid_id"] = userRaidId;
		// A null rescuer leaves rescue_user_id out of the payload, while a non-numeric id makes
		// long.Parse throw.
		if (rescueUserId != null)
		{
			Data["rescue_user_id"] = long.Parse(rescueUserId);
		}
		
	}

	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId, string rescueUserId)
	{
		CipherHttpRequest.send(new AddRaidRewardRequest(userRaidId, rescueUserId), target);
	}
}
