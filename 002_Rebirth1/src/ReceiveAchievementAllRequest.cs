/*
 * Sends a /receive_achievement_all request whose only field is the session id, read from
 * UniqueComponent<gv>.Instance at construction; the outcome goes to the listener passed to send.
 */
using UnityEngine;
using Rebirth1.Network;

public class ReceiveAchievementAllRequest : UnityLibs.Network.ContainerHttpRequest
{
    public ReceiveAchievementAllRequest()
        : base(GameConfig.Game_Server_Url + "/receive_achievement_all")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target)
    {
        CipherHttpRequest.send(new ReceiveAchievementAllRequest(), target);
    }

    #endregion 

}
