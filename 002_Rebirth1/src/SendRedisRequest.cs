/*
 * Sends a /send_redis request with no fields, not even a session id. It dispatches through
 * DefaultHttpRequest.send rather than CipherHttpRequest.send, which the other requests here use.
 */
using UnityEngine;
using Rebirth1.Network;

public class SendRedisRequest : UnityLibs.Network.ContainerHttpRequest
{
    public SendRedisRequest()
        : base(GameConfig.Game_Server_Url + "/send_redis")
    {
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target)
    {
        DefaultHttpRequest.send(new SendRedisRequest(), target);
    }

    #endregion 

}
