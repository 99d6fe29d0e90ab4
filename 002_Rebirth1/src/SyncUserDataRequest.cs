/*
 * Sends a /sync_user_data request with the session id and a server time value.
 */
using UnityEngine;
using Rebirth1.Network;

public class SyncUserDataRequest : UnityLibs.Network.ContainerHttpRequest
{
    public SyncUserDataRequest(string serverTime = "")
        : base(GameConfig.Game_Server_Url + "/sync_user_data")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // server_time goes into Body beside the session id rather than into Data. When the caller
        // passes nothing, the parameter's default is still written under that key.
        this.Body["server_time"] = serverTime;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, string serverTime = "")
    {
        CipherHttpRequest.send(new SyncUserDataRequest(serverTime), target);
    }

    #endregion 

}
