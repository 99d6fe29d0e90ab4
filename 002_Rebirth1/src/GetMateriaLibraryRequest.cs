/*
 * Builds the get_materia_library call with just the session id in Body and passes it to
 * CipherHttpRequest.send with the listener.
 */
using UnityEngine;
public class GetMateriaLibraryRequest : UnityLibs.Network.ContainerHttpRequest {
	public GetMateriaLibraryRequest()
		: base(GameConfig.Game_Server_Url + "/get_materia_library")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}
	
	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetMateriaLibraryRequest(), target);
	}
}
