/*
 * Builds a decompose_bike request from the bike's Id and sends it through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class DecomposeBikeRequest : ContainerHttpRequest
{
	public DecomposeBikeRequest( Bike bike ) :
		base(GameConfig.Game_Server_Url + "/decompose_bike")
	{
		Body["session_id"] = gv.Instance.SessionId;

		Data["user_bike_id"] = bike.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, Bike bike)
	{
		CipherHttpRequest.send(new DecomposeBikeRequest(bike), target);
	}
}
