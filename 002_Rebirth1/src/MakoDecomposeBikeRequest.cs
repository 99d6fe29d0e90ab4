/*
 * Builds the mako_decompose_bike call naming the bike, its mako entry to remove and the release
 * item, and sends it through CipherHttpRequest.send; all three ids are sent unchanged.
 */
using UnityEngine;

public class MakoDecomposeBikeRequest : UnityLibs.Network.ContainerHttpRequest {
	public MakoDecomposeBikeRequest(Rebirth1.Model.Bike bike, string userBikeMakoId, string userReleaseItemId)
		: base(GameConfig.Game_Server_Url + "/mako_decompose_bike")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["user_bike_id"] = bike.Id;
		Data["user_bike_mako_id"] = userBikeMakoId;
		Data["user_release_item_id"] = userReleaseItemId;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.Bike bike, string userBikeMakoId, string userReleaseItemId)
	{
		Rebirth1.Network.CipherHttpRequest.send(new MakoDecomposeBikeRequest(bike, userBikeMakoId, userReleaseItemId), target);
	}
}
