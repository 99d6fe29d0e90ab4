/*
 * Sends a /set_birthday request with year and month as ints in Data and the session id in Body.
 * Both values are sent exactly as passed, with no checks in this class.
 */
using UnityEngine;
using Rebirth1.Network;

public class SetBirthdayRequest : UnityLibs.Network.ContainerHttpRequest
{
    public SetBirthdayRequest(int year, int month)
        : base(GameConfig.Game_Server_Url + "/set_birthday")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data ["year"] = year;
		this.Data ["month"] = month;
    }

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , int year, int month)
	{       
		CipherHttpRequest.send (new SetBirthdayRequest(year, month), target);
	}

	#endregion 

}
