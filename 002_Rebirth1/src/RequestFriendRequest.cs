/*
 * Sends a /request_friend request naming the user to ask, with the session id in Body.
 */
using UnityEngine;
using Rebirth1.Network;

public class RequestFriendRequest : UnityLibs.Network.ContainerHttpRequest
{
	public RequestFriendRequest (string requestUserId)
		: base(GameConfig.Game_Server_Url + "/request_friend")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// The user id string is parsed to long, so "1024" is sent as 1024 and a non-numeric value
		// throws.
		this.Data ["request_user_id"] = long.Parse (requestUserId);
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string requestUserId)
	{       
		CipherHttpRequest.send (new RequestFriendRequest(requestUserId), target);
	}

	#endregion 

}
