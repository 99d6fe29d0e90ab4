/*
 * Sends a double_up request through CipherHttpRequest.send. It carries only the session id and no
 * Data fields.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class DoubleUpRequest : ContainerHttpRequest
{
	public DoubleUpRequest() :
		base(GameConfig.Game_Server_Url + "/double_up")
	{
		Body["session_id"] = gv.Instance.SessionId;
	}

	public static void send(DefaultHttpRequest.IEventListener target)
	{
		CipherHttpRequest.send(new DoubleUpRequest(), target);
	}
}
