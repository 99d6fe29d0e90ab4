/*
 * Builds a request to the accept_friend endpoint and hands it to CipherHttpRequest.send, with the
 * session id in Body and the request id in Data.
 */
using Rebirth1.Network;
using UnityEngine;
using UnityLibs.Network;

public class AcceptFriendRequest : ContainerHttpRequest
{
	public AcceptFriendRequest( string requestId ) :
		base(GameConfig.Game_Server_Url + "/accept_friend")
	{
		Body["session_id"] = gv.Instance.SessionId;
		// long.Parse throws on a null or non-numeric id, so nothing is sent.
		Data["request_id"] = long.Parse(requestId);
	}

	public static void send( DefaultHttpRequest.IEventListener target, string requestId )
	{
		CipherHttpRequest.send(new AcceptFriendRequest(requestId), target);
	}
}
