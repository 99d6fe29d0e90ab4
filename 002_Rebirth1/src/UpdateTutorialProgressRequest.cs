/*
 * Sends an /update_tutorial_progress request reporting one tutorial type.
 */
using UnityEngine;
using Rebirth1.Network;

public class UpdateTutorialProgressRequest : UnityLibs.Network.ContainerHttpRequest
{
    public UpdateTutorialProgressRequest(GameEnum.TutorialType tutorialType)
        : base(GameConfig.Game_Server_Url + "/update_tutorial_progress")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // The enum is sent as its int value, so renumbering GameEnum.TutorialType members changes
        // what the server receives.
        this.Data["tutorial_type"] = (int)tutorialType;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, GameEnum.TutorialType tutorialType)
    {
        CipherHttpRequest.send(new UpdateTutorialProgressRequest(tutorialType), target);
    }

    #endregion 

}
