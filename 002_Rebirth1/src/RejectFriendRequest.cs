/*
 * Sends a /reject_friend request for the given friend id, logging the id before building Data.
 */
using UnityEngine;
using Rebirth1.Network;

public class RejectFriendRequest : UnityLibs.Network.ContainerHttpRequest
{
	public RejectFriendRequest (string friendId)
		: base(GameConfig.Game_Server_Url + "/reject_friend")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;

		Logger.info("friend id : " + friendId);
		// friend_id is sent as a long, and a null or non-numeric friendId throws from long.Parse
		// inside the constructor, so send never dispatches.
		this.Data ["friend_id"] = long.Parse(friendId);
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string friendId)
	{       
		CipherHttpRequest.send (new RejectFriendRequest(friendId), target);
	}

	#endregion 

}
