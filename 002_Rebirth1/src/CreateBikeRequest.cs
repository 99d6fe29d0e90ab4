/*
 * Builds a create_bike request from the unlock entry's Id and sends it through
 * CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class CreateBikeRequest : ContainerHttpRequest
{
	public CreateBikeRequest( UnlockBike bike ) :
		base(GameConfig.Game_Server_Url + "/create_bike")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["unlock_bike_id"] = bike.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, UnlockBike bike)
	{
		CipherHttpRequest.send(new CreateBikeRequest(bike), target);
	}
}
