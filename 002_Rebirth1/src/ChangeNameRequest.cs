/*
 * Builds a change_name request carrying the new name unchanged and the session id, and sends it
 * through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeNameRequest : ContainerHttpRequest
{
	public ChangeNameRequest( string name) :
		base(GameConfig.Game_Server_Url + "/change_name")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["name"] = name;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string name)
	{
		CipherHttpRequest.send(new ChangeNameRequest(name), target);
	}
}
