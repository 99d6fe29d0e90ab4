/*
 * Builds a change_favorite_friend request with the session id and sends it through
 * CipherHttpRequest.send. The friend id is sent as the given string, not parsed.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeFavoriteFriendRequest : ContainerHttpRequest
{
	public ChangeFavoriteFriendRequest( string targetFriendId) :
		base(GameConfig.Game_Server_Url + "/change_favorite_friend")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["user_friend_id"] = targetFriendId;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string targetFriendId)
	{
		CipherHttpRequest.send(new ChangeFavoriteFriendRequest(targetFriendId), target);
	}
}
