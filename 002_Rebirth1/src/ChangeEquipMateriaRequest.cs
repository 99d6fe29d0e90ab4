/*
 * Builds a change_equip_materia request for one weapon and sends it through
 * CipherHttpRequest.send. Each materia gets a slot number taken from its place in the list.
 */
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class ChangeEquipMateriaRequest : ContainerHttpRequest
{
	public ChangeEquipMateriaRequest( string weaponId, List<Materia> equipMateriaList) :
		base(GameConfig.Game_Server_Url + "/change_equip_materia")
	{
		Body["session_id"] = gv.Instance.SessionId;
		
		List<Dictionary<string, long>> materias = new List<Dictionary<string, long>>();
		
		// Slots count from 1 in list order, so three materias get slots 1, 2 and 3.
		int pockerNo = 1;
		foreach (Materia m in equipMateriaList)
		{
			materias.Add(new Dictionary<string, long> { { "slot_number", pockerNo }, { "materia_id", long.Parse(m.Id)}});
			pockerNo++;
		}
		
		Data["weapon_id"] =		long.Parse(weaponId);
		// An empty list sends an empty array. Any non-numeric materia or weapon id makes
		// long.Parse throw first.
		Data["equip_materia_list"] =	materias.ToArray();
	}

	public static void send(DefaultHttpRequest.IEventListener target, string weaponId, List<Materia> equipMateriaList)
	{
		CipherHttpRequest.send(new ChangeEquipMateriaRequest(weaponId, equipMateriaList), target);
	}
}
