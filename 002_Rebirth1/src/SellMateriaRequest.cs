/*
 * Sends a /sell_materia request for a list of materia, sending their ids as numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class SellMateriaRequest : UnityLibs.Network.ContainerHttpRequest
{
	public SellMateriaRequest (List<Materia> sellMateriaList)
		: base(GameConfig.Game_Server_Url + "/sell_materia")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		List<long> ids = new List<long> ();
		// Ids are parsed in list order and sent as a long[] rather than a List, so Ids "3" and "9"
		// give [3, 9]. One non-numeric Id throws before sending.
		foreach (Materia materia in sellMateriaList) {
			ids.Add (long.Parse (materia.Id));
		}
		this.Data ["user_materia_ids"] = ids.ToArray ();
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , List<Materia> sellMateriaList)
	{       
		CipherHttpRequest.send (new SellMateriaRequest(sellMateriaList), target);
	}

	#endregion 

}
