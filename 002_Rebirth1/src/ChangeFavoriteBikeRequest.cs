/*
 * Builds a change_favorite_bike request with the session id and sends it through
 * CipherHttpRequest.send. The bike id is sent as the given string, not parsed.
 */
using Rebirth1.Network;
using UnityLibs.Network;


public class ChangeFavoriteBikeRequest : ContainerHttpRequest
{
	public ChangeFavoriteBikeRequest( string targetBikeId) :
		base(GameConfig.Game_Server_Url + "/change_favorite_bike")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["user_bike_id"] = targetBikeId;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string targetBikeId)
	{
		CipherHttpRequest.send(new ChangeFavoriteBikeRequest(targetBikeId), target);
	}
}
