/*
 * Builds a change_nationality request with the session id and sends it through
 * CipherHttpRequest.send. The nationality id is sent as the given string, not parsed.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeNationalityRequest : ContainerHttpRequest
{
	public ChangeNationalityRequest( string nationalityId) :
		base(GameConfig.Game_Server_Url + "/change_nationality")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["nationality_id"] = nationalityId;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string nationalityId)
	{
		CipherHttpRequest.send(new ChangeNationalityRequest(nationalityId), target);
	}
}
