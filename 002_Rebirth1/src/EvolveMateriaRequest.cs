/*
 * Builds the evolve_materia call, with the session id in Body and, in Data, the materia to evolve,
 * an optional material materia and an optional ticket, then passes it to CipherHttpRequest.send.
 */
using UnityEngine;

public class EvolveMateriaRequest : UnityLibs.Network.ContainerHttpRequest {
	public EvolveMateriaRequest(Rebirth1.Model.Materia materia1, Rebirth1.Model.Materia materia2, Rebirth1.Model.Item ticket)
		: base(GameConfig.Game_Server_Url + "/evolve_materia")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["materia_id"] = long.Parse(materia1.Id);
		// With no second materia its id is sent as 0, and with no ticket is_use_ticket is false
		// and ticket_type falls back to General.
		Data["material_materia_id"] = (null == materia2) ? 0 : long.Parse(materia2.Id);
		Data["is_use_ticket"] = !(null == ticket);
		Data["ticket_type"] = (int)((ticket == null) ? GameEnum.MaterialType.General : ticket.TicketType);
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, Rebirth1.Model.Materia materia1, Rebirth1.Model.Materia materia2, Rebirth1.Model.Item ticket)
	{
		Rebirth1.Network.CipherHttpRequest.send(new EvolveMateriaRequest(materia1, materia2, ticket), target);
	}
}
