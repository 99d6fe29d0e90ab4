/*
 * Sends a /receive_gift request for a batch of gifts, converting their string ids to numbers
 * before they go into Data.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class ReceiveGiftRequest : UnityLibs.Network.ContainerHttpRequest
{
    public ReceiveGiftRequest(List<string> giftIds)
        : base(GameConfig.Game_Server_Url + "/receive_gift")
    {
        List<long> ids = new List<long>();
        // Each id goes through long.Parse, so ["12","7"] becomes [12, 7], one non-numeric id
        // throws before sending, and an empty list sends an empty gift_ids.
        foreach (string id in giftIds)
        {
            ids.Add(long.Parse(id));
        }
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        this.Data["gift_ids"] = ids;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, List<string> giftIds)
    {
        CipherHttpRequest.send(new ReceiveGiftRequest(giftIds), target);
    }

    #endregion 

}
