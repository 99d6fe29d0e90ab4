/*
 * Builds a change_introduction request carrying the introduction text unchanged, plus the session
 * id, and sends it through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeSelfIntroductionRequest : ContainerHttpRequest
{
	public ChangeSelfIntroductionRequest( string introduction) :
		base(GameConfig.Game_Server_Url + "/change_introduction")
	{
		Body["session_id"] = gv.Instance.SessionId;

		Data["introduction"] = introduction;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string introduction)
	{
		CipherHttpRequest.send(new ChangeSelfIntroductionRequest(introduction), target);
	}
}
