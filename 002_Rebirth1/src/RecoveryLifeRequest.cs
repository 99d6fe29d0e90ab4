/*
 * Sends a /recovery_life request carrying only the session id in Body; the static send builds and
 * dispatches it in one step.
 */
using UnityEngine;
using Rebirth1.Network;

public class RecoveryLifeRequest : UnityLibs.Network.ContainerHttpRequest
{
    public RecoveryLifeRequest()
        : base(GameConfig.Game_Server_Url + "/recovery_life")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target)
    {
        CipherHttpRequest.send(new RecoveryLifeRequest(), target);
    }

    #endregion 

}
