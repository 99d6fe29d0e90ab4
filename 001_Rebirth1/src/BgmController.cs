/*
 * Picks a background track for a menu screen name and plays it through Rebirth1.Sys.cBgm.
 * Mission-select screens use the fixed mission-select track unless EventInfoData is set. Event and
 * ranking screens always use the numeric BgmId cast to eBgmId. The roulette screen has its own
 * track, and every other name plays the home track, including the Custom screens listed
 * explicitly.
 */
using System.Collections.Generic;

/// <summary>
/// Controller of background sound.
/// </summary>
public class BgmController : UniqueComponent<BgmController>
{
	private static Dictionary<string, int> bff;

	/// <summary>
	/// Set the specified backgound sound by the menuName.
	/// メニュー名に応じたBGMを設定する
	/// </summary>
	/// <param name="menuName"></param>
	public void setBgm(string menuName)
	{
		// A null menuName matches no case label and ends in default, so it also plays the home
		// track. Example: Menu_Mission_SupportSelect with EventInfoData null plays
		// BGM_MISSION_SELECT; with it set, a BgmId of n plays (eBgmId)n.
		switch(menuName)
		{
		case "Menu_Mission": //バトルリストからのみ遷移。演出後にステージを戻す。
			Rebirth1.Sys.cBgm.Play(Rebirth1.Sys.eBgmId.BGM_MISSION_SELECT);
			break;
		case "Menu_MissionSelect":
		case "Menu_Mission_EnemyInfo":
		case "Menu_Mission_ClearInfo":
		case "Menu_Mission_SupportSelect":
			// こっちから切り替えてもどる可能性。クエストしかないらしいが、もしものために確認してる。
			if (UniqueComponent<gv>.Instance.EventInfoData == null) {
				Rebirth1.Sys.cBgm.Play(Rebirth1.Sys.eBgmId.BGM_MISSION_SELECT);
			}
			else {
				// BgmId is cast to the enum without a range check, so it must hold a value that
				// eBgmId defines for Play to receive a named track id.
				Rebirth1.Sys.cBgm.Play((Rebirth1.Sys.eBgmId)UniqueComponent<gv>.Instance.BgmId);
			}
			break;
		case "Menu_Home_BossEventDetail":
		case "Menu_Home_EventDetail":
		case "Menu_Mission_EventMissionList":
		case "Menu_Mission_EventMissionSelect":
		case "Menu_Mission_EventMissionReward":
		case "Menu_Home_EventDetailRanking":
		case "Menu_Home_RankingEventDetail":
		case "Menu_Home_RankingEventFinalDetail":
		case "Menu_Mission_RankingEventRankingList":
		case "Menu_Mission_RankingEventReward":
		case "Menu_Mission_RaidHistory":
			// Unlike the mission-select group above, these screens never fall back when
			// EventInfoData is null; they use BgmId as it stands.
			Rebirth1.Sys.cBgm.Play((Rebirth1.Sys.eBgmId)UniqueComponent<gv>.Instance.BgmId);
			break;
		case "Menu_Roulette":
			Rebirth1.Sys.cBgm.Play(Rebirth1.Sys.eBgmId.BGM_ROULETTE);
			break;
		case "Menu_Custom_TopMateria":
		case "Menu_Custom_Materia_Selected":
		case "Menu_Custom_Materia_Evolve":
		case "Menu_Custom_Materia_EvolveMaterial":
		case "Menu_Custom_Materia_ResultEvolve":
		case "Menu_Custom_Materia_Strengthen":
		case "Menu_Custom_Materia_StrengthenMaterial":
		case "Menu_Custom_Materia_ResultStrengthen":
		case "Menu_Custom_Materia_SellList":
		case "Menu_Custom_Materia_SellCheck":
		case "Menu_Custom_Material_Selected":
		case "Menu_Custom_Material_WayOfTaken":
		case "Menu_Custom_Material_Sell":
		case "Menu_Custom_Material_SellList":
		case "Menu_Custom_ChangeEquip":
		case "Menu_Custom_TopWeapon":
		case "Menu_Custom_TopBike":
		case "Menu_Custom_Weapon_Selected":
		case "Menu_Custom_Weapon_Create":
		case "Menu_Custom_Weapon_CreateList":
		case "Menu_Custom_Weapon_ResultCreate":
		case "Menu_Custom_Weapon_Strengthen":
		case "Menu_Custom_Weapon_ResultStrengthen":
		case "Menu_Custom_Weapon_Decomposition":
		case "Menu_Custom_Weapon_ResultDecomposition":
		case "Menu_Custom_Weapon_OverLimit":
		case "Menu_Custom_Weapon_OverLimitWeaponMaterial":
		case "Menu_Custom_Weapon_ResultOverLimit":
		case "Menu_Custom_Weapon_ChangeMateria":
		case "Menu_Custom_Weapon_View":
		case "Menu_Custom_Weapon_MakoCompose":
		case "Menu_Custom_Weapon_MakoComposeSupportItem":
		case "Menu_Custom_Weapon_MakoComposeResult":
		case "Menu_Custom_ChangeEquip_Weapon":
		case "Menu_Custom_ChangeEquip_Bike":
		case "Menu_Custom_Bike_Selected":
		case "Menu_Custom_Bike_Create":
		case "Menu_Custom_Bike_CreateList":
		case "Menu_Custom_Bike_ResultCreate":
		case "Menu_Custom_Bike_Strengthen":
		case "Menu_Custom_Bike_ResultStrengthen":
		case "Menu_Custom_Bike_Decomposition":
		case "Menu_Custom_Bike_ResultDecomposition":
		case "Menu_Custom_Bike_OverLimit":
		case "Menu_Custom_Bike_OverLimitBikeMaterial":
		case "Menu_Custom_Bike_ResultOverLimit":
		case "Menu_Custom_Bike_View":
		case "Menu_Custom_Bike_MakoCompose":
		case "Menu_Custom_Bike_MakoComposeSupportItem":
		case "Menu_Custom_Bike_MakoComposeResult":
		case "Menu_Custom_MakoCompose_SelectMateria":
		case "Menu_Custom_MakoCompose_SelectMakoStone":
		case "Menu_Custom_MakoDecompose":
		case "Menu_Custom_MakoCompose_Campaign":
		// The Custom case labels above share this default body, so they play the home track
		// exactly as an unlisted name would; removing them changes nothing at run time.
		default:
			Rebirth1.Sys.cBgm.Play(Rebirth1.Sys.eBgmId.BGM_HOME);
			break;
		}
	}

}
