/*
 * Builds the over_limit_bike call naming the bike to take past its limit and the material bike,
 * and sends it through CipherHttpRequest.send.
 */
using UnityEngine;

public class OverLimitBikeRequest : UnityLibs.Network.ContainerHttpRequest {
	public OverLimitBikeRequest(string overLimitBikeId, string materialBikeId, Rebirth1.Model.Item ticket)
		: base(GameConfig.Game_Server_Url + "/over_limit_bike")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["over_limit_bike_id"] = overLimitBikeId;
		Data["material_bike_id"] = materialBikeId;
		// A null ticket sends is_use_ticket as false and ticket_type as General.
		Data["is_use_ticket"] = !(null == ticket);
		Data["ticket_type"] = (int)((ticket == null) ? GameEnum.MaterialType.General : ticket.TicketType);
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string overLimitBikeId, string materialBikeId, Rebirth1.Model.Item ticket)
	{
		Rebirth1.Network.CipherHttpRequest.send(new OverLimitBikeRequest(overLimitBikeId, materialBikeId, ticket), target);
	}
}
