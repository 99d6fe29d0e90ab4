/*
 * Sends a /draw_roulette request for the given roulette id, optionally spending a ticket.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class RouletteRequest : UnityLibs.Network.ContainerHttpRequest
{
    public RouletteRequest(string rouletteId, Item ticket)
        : base(GameConfig.Game_Server_Url + "/draw_roulette")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        this.Data["roulette_id"] = rouletteId;
        // Both ticket fields are always present. With a null ticket, is_use_ticket is false and
        // ticket_type falls back to GameEnum.MaterialType.General cast to int.
        this.Data["is_use_ticket"] = ticket != null;
        this.Data["ticket_type"] = (int)(ticket != null ? ticket.TicketType : GameEnum.MaterialType.General);
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, string rouletteId, Item ticket)
    {
        CipherHttpRequest.send(new RouletteRequest(rouletteId, ticket), target);
    }

    #endregion 

}
