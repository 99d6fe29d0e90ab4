/*
 * Builds the get_assistant call, whose only field is the session id in Body, and sends it through
 * CipherHttpRequest.send to the given listener.
 */
using UnityEngine;

public class GetAssistantRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetAssistantRequest()
		: base(GameConfig.Game_Server_Url + "/get_assistant")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetAssistantRequest(), target);
	}
}
