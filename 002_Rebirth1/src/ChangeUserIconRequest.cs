/*
 * Builds a change_user_icon request from the icon's Id and the session id, and sends it through
 * CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class ChangeUserIconRequest : ContainerHttpRequest
{
	public ChangeUserIconRequest( UserIcon icon) :
		base(GameConfig.Game_Server_Url + "/change_user_icon")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		Data["user_icon_id"] = icon.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, UserIcon icon)
	{
		CipherHttpRequest.send(new ChangeUserIconRequest(icon), target);
	}
}
