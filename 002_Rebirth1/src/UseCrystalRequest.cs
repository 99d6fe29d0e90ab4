/*
 * Sends a /use_crystal request for a shop purpose, optionally with an item.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class UseCrystalRequest : UnityLibs.Network.ContainerHttpRequest
{
    public UseCrystalRequest(GameEnum.Shop purpose, Item ticket)
        : base(GameConfig.Game_Server_Url + "/use_crystal")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        this.Data["purpose"] = (int)purpose;
        this.Data["is_use_ticket"] = ticket != null;
        // With no ticket, item_id is sent as an empty string rather than omitted, unlike in
        // RecoverySupporterRequest.
        this.Data["item_id"] = ticket == null ? string.Empty : ticket.ItemId;
		// Only ContinueMission adds mission_id, taken from the LastStartedMissionId that
		// StartMissionRequest last set. After a raid start that value is 0.
		if (purpose == GameEnum.Shop.ContinueMission)
		{
			this.Data ["mission_id"] = UniqueComponent<gv>.Instance.LastStartedMissionId;
		}
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, GameEnum.Shop purpose, Item ticket)
    {
        CipherHttpRequest.send(new UseCrystalRequest(purpose, ticket), target);
    }

    #endregion 

}
