/*
 * Builds a change_equip_bike request from the bike's Id, with an optional preset, and sends it
 * through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class ChangeEquipBikeRequest : ContainerHttpRequest
{
	public ChangeEquipBikeRequest( Bike userBike, int selectPreset) :
		base(GameConfig.Game_Server_Url + "/change_equip_bike")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		Data["user_bike_id"] = userBike.Id;
		// -1 means no preset, so the key is left out. Any other value, including 0, is sent.
		if (selectPreset != -1)
		{
			Data["select_preset"] = selectPreset;
		}
	}

	public static void send(DefaultHttpRequest.IEventListener target, Bike userBike, int selectPreset)
	{
		CipherHttpRequest.send(new ChangeEquipBikeRequest(userBike, selectPreset), target);
	}
}
