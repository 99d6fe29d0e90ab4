/*
 * Sends a /request_reject_friend request that turns down an incoming FriendRequest, identified by
 * its Id.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class RequestRejectFriendRequest : UnityLibs.Network.ContainerHttpRequest
{
	public RequestRejectFriendRequest (FriendRequest rejectRequest)
		: base(GameConfig.Game_Server_Url + "/request_reject_friend")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// The key here is request_id, while the cancel request uses cancel_request_id. The Id is
		// parsed to long and must be numeric.
		this.Data ["request_id"] = long.Parse (rejectRequest.Id);
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , FriendRequest rejectRequest)
	{       
		CipherHttpRequest.send (new RequestRejectFriendRequest(rejectRequest), target);
	}

	#endregion 

}
