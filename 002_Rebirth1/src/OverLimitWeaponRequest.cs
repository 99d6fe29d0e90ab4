/*
 * Builds the over_limit_weapon call naming the weapon to take past its limit and the material
 * weapon, and sends it through CipherHttpRequest.send.
 */
using UnityEngine;

public class OverLimitWeaponRequest : UnityLibs.Network.ContainerHttpRequest {
	public OverLimitWeaponRequest(string overLimitWeaponId, string materialWeaponId, Rebirth1.Model.Item ticket)
		: base(GameConfig.Game_Server_Url + "/over_limit_weapon")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["over_limit_weapon_id"] = overLimitWeaponId;
		Data["material_weapon_id"] = materialWeaponId;
		// With no ticket, is_use_ticket is false and ticket_type falls back to General.
		Data["is_use_ticket"] = !(null == ticket);
		Data["ticket_type"] = (int)((ticket == null) ? GameEnum.MaterialType.General : ticket.TicketType);
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string overLimitWeaponId, string materialWeaponId, Rebirth1.Model.Item ticket)
	{
		Rebirth1.Network.CipherHttpRequest.send(new OverLimitWeaponRequest(overLimitWeaponId, materialWeaponId, ticket), target);
	}
}
