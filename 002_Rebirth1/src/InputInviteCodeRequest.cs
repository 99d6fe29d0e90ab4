/*
 * Builds the input_invite_code call, forwarding the code as typed in Data with the session id in
 * Body, and sends it through CipherHttpRequest.send.
 */
using UnityLibs.Network;
using Rebirth1.Network;
using UnityEngine;

public class InputInviteCodeRequest : ContainerHttpRequest {
	public InputInviteCodeRequest(string inputCode)
		: base(GameConfig.Game_Server_Url + "/input_invite_code")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["input_code"] = inputCode;
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string inputCode)
	{
		CipherHttpRequest.send(new InputInviteCodeRequest(inputCode), target);
	}
}
