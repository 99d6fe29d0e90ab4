/*
 * Builds a change_protected_materia request with the session id and sends it through
 * CipherHttpRequest.send. The materia id is sent as the given string, not parsed.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class ChangeProtectedMateriaRequest : ContainerHttpRequest
{
	public ChangeProtectedMateriaRequest( string targetMateriaId) :
		base(GameConfig.Game_Server_Url + "/change_protected_materia")
	{
		Body["session_id"] = gv.Instance.SessionId;
		Data["user_materia_id"] = targetMateriaId;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string targetMateriaId)
	{
		CipherHttpRequest.send(new ChangeProtectedMateriaRequest(targetMateriaId), target);
	}
}
