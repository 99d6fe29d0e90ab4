/*
 * Sends a /strengthen_materia request naming one target materia and the materia to consume into
 * it. All ids are parsed from strings to long.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class StrengthenMateriaRequest : UnityLibs.Network.ContainerHttpRequest
{
	public StrengthenMateriaRequest(Materia strengthenMateria, List<Materia> materias)
		: base(GameConfig.Game_Server_Url + "/strengthen_materia")
	{
		this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data["target_materia_id"] = long.Parse(strengthenMateria.Id);

		List<long> ids = new List<long>();
		// Consumed ids keep list order, and an empty list sends an empty materia_ids. Any
		// non-numeric Id throws before dispatch.
		foreach (Materia materia in materias) {
			ids.Add(long.Parse(materia.Id));
		}
		this.Data["materia_ids"] = ids;
	}

    #region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target, Materia strengthenMateria, List<Materia> materias)
    {
		CipherHttpRequest.send(new StrengthenMateriaRequest(strengthenMateria, materias), target);
    }

    #endregion 

}
