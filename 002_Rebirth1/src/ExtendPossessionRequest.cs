/*
 * Builds the extend_possession call, which carries nothing but the session id in Body, and hands
 * it to CipherHttpRequest.send with the caller's listener.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Network;

public class ExtendPossessionRequest : ContainerHttpRequest
{
	public ExtendPossessionRequest()
		: base(GameConfig.Game_Server_Url + "/extend_possession")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
	}

	public static void send(DefaultHttpRequest.IEventListener target)
	{
		CipherHttpRequest.send(new ExtendPossessionRequest(), target);
	}
}
