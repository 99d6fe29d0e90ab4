/*
 * Builds the input_serial_code call, passing the entered code unchanged in Data and the session id
 * in Body, and sends it through CipherHttpRequest.send.
 */
using UnityLibs.Network;
using Rebirth1.Network;
using UnityEngine;

public class InputSerialCodeRequest : ContainerHttpRequest {
	public InputSerialCodeRequest(string inputCode)
		: base(GameConfig.Game_Server_Url + "/input_serial_code")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["input_code"] = inputCode;
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string inputCode)
	{
		CipherHttpRequest.send(new InputSerialCodeRequest(inputCode), target);
	}
}
