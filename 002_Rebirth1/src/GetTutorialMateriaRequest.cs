/*
 * Builds the get_tutorial_materia call, whose only field is the session id in Body, and passes it
 * to CipherHttpRequest.send.
 */
using UnityEngine;
public class GetTutorialMateriaRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetTutorialMateriaRequest()
		: base(GameConfig.Game_Server_Url + "/get_tutorial_materia")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetTutorialMateriaRequest(), target);
	}
}
