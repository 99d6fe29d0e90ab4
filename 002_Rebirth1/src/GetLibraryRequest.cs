/*
 * Builds the get_library call, which carries only the session id in Body, and sends it through
 * CipherHttpRequest.send.
 */
using UnityEngine;
public class GetLibraryRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetLibraryRequest()
		: base(GameConfig.Game_Server_Url + "/get_library")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetLibraryRequest(), target);
	}
}
