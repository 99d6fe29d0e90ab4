/*
 * Sends a /recovery_supporter request for one user supporter, optionally naming an item to use for
 * it.
 */
using UnityEngine;
using Rebirth1.Network;

public class RecoverySupporterRequest : UnityLibs.Network.ContainerHttpRequest
{
    public RecoverySupporterRequest(string userSupporterId, Rebirth1.Model.Item ticket)
        : base(GameConfig.Game_Server_Url + "/recovery_supporter")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // The supporter id is sent as the string given, without parsing.
        this.Data["user_supporter_id"] = userSupporterId;
        // With a null ticket the item_id key is left out entirely rather than sent as null or
        // empty.
        if (ticket != null)
        {
            this.Data["item_id"] = ticket.ItemId;
        }
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, string userSupporterId, Rebirth1.Model.Item ticket)
    {
        CipherHttpRequest.send(new RecoverySupporterRequest(userSupporterId, ticket), target);
    }

    #endregion 

}
