/*
 * Sends a /remove_all_equip_materia request for one user materia, with the session id in Body.
 */
using UnityEngine;
using Rebirth1.Network;

public class RemoveAllEquipMateriaRequest : UnityLibs.Network.ContainerHttpRequest
{
	public RemoveAllEquipMateriaRequest (string targetMateriaId)
		: base(GameConfig.Game_Server_Url + "/remove_all_equip_materia")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// The materia id is sent as the string it was given, not parsed to long as many other ids
		// in these requests are.
		this.Data ["user_materia_id"] = targetMateriaId;
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , string targetMateriaId)
	{       
		CipherHttpRequest.send (new RemoveAllEquipMateriaRequest(targetMateriaId), target);
	}

	#endregion 

}
