/*
 * Sends a /talk_supporter request for one supporter, with the session id in Body.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class TalkSupporterRequest : UnityLibs.Network.ContainerHttpRequest
{
    public TalkSupporterRequest(Supporter supporter)
        : base(GameConfig.Game_Server_Url + "/talk_supporter")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // supporter.Id is sent as a string, while StartMissionRequest parses supporter ids to
        // long. A null supporter throws here.
        this.Data["user_supporter_id"] = supporter.Id;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, Supporter supporter)
    {
        CipherHttpRequest.send(new TalkSupporterRequest(supporter), target);
    }

    #endregion 

}
