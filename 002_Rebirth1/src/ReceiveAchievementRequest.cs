/*
 * Sends a /receive_achievement request for one achievement, with the session id in Body and the
 * achievement's Id in Data.
 */
using UnityEngine;
using Rebirth1.Network;

public class ReceiveAchievementRequest : UnityLibs.Network.ContainerHttpRequest
{
    public ReceiveAchievementRequest(Rebirth1.Model.Achievement achievement)
        : base(GameConfig.Game_Server_Url + "/receive_achievement")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // A null achievement throws a NullReferenceException here, so nothing is dispatched.
        this.Data["id"] = achievement.Id;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, Rebirth1.Model.Achievement achievement)
    {
        CipherHttpRequest.send(new ReceiveAchievementRequest(achievement), target);
    }

    #endregion 

}
