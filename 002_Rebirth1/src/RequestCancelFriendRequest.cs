/*
 * Sends a /request_cancel_friend request that withdraws a FriendRequest, logging its Id and UserId
 * before filling Data.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class RequestCancelFriendRequest : UnityLibs.Network.ContainerHttpRequest
{
	public RequestCancelFriendRequest (FriendRequest cancelRequest)
		: base(GameConfig.Game_Server_Url + "/request_cancel_friend")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Logger.info (string.Format ("id:{0}",cancelRequest.Id));
		Logger.info (string.Format ("id:{0}, user_id:{1}", cancelRequest.Id, cancelRequest.UserId));
		// Only the request's Id is sent, parsed to long, while UserId appears in the log but not
		// in the payload. A non-numeric Id throws before dispatch.
		this.Data ["cancel_request_id"] = long.Parse (cancelRequest.Id);
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , FriendRequest cancelRequest)
	{       
		CipherHttpRequest.send (new RequestCancelFriendRequest(cancelRequest), target);
	}

	#endregion 

}
