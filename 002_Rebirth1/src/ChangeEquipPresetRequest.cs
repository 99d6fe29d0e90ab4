/*
 * Builds a change_equip_preset request with the chosen preset number and the session id, and sends
 * it through CipherHttpRequest.send.
 */
using Rebirth1.Network;
using Rebirth1.Model;
using UnityLibs.Network;

public class ChangeEquipPresetRequest : ContainerHttpRequest
{
	public ChangeEquipPresetRequest( int selectPreset) :
		base(GameConfig.Game_Server_Url + "/change_equip_preset")
	{
		Body["session_id"] = gv.Instance.SessionId;

		Data["preset_num"] = selectPreset;
	}

	public static void send(DefaultHttpRequest.IEventListener target, int selectPreset)
	{
		CipherHttpRequest.send(new ChangeEquipPresetRequest(selectPreset), target);
	}
}
