// The local mission table (generated part, not in the source): every mission one plain entry on the stage data that ships (mission001, map m001003, goal BOSS); missions 2 and 3 open with a skit.
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

public partial class cMissionTable
{
	static cMissionTable()
	{
		m_NormalTheme = Themes(19, 5);
		m_ChallengeTheme = Themes(1, 677);
		m_RaidTheme = new cMissionThemeInformation[0];
		m_VersusTheme = new cMissionThemeInformation[0];
		m_MissionCategory = new cMissionCategoryInformation[] {
			new cMissionCategoryInformation(eMissionCategory.NORMAL, eDayOfWeek.WEEK_NONE, m_NormalTheme, true),
			new cMissionCategoryInformation(eMissionCategory.RAID, eDayOfWeek.WEEK_NONE, m_RaidTheme, true),
			new cMissionCategoryInformation(eMissionCategory.CHALLENGE, eDayOfWeek.WEEK_NONE, m_ChallengeTheme, true),
			new cMissionCategoryInformation(eMissionCategory.VERSUS, eDayOfWeek.WEEK_NONE, m_VersusTheme, true),
		};
		// the story missions that open with a skit (the skits cSkitUtility lists): the two after the prologue
		getLocalMission(2).m_SkitID = 999001;
		getLocalMission(3).m_SkitID = 999002;
	}

	private static cMissionThemeInformation[] Themes(int themes, int missions)
	{
		cMissionThemeInformation[] ret = new cMissionThemeInformation[themes];
		for (int i = 0; i < themes; i++) {
			cMissionInformation[] list = new cMissionInformation[missions];
			for (int j = 0; j < missions; j++) {
				list[j] = new cMissionInformation("", "", 0, 1, "boss", 1000, 1000, new byte[cMissionInformation.WEAK_POINT_TOTAL],
					eMissionGoal.BOSS, new int[0], "mission001", eMap.m001003, eMissionDemoFlag.None, 0);
			}
			ret[i] = new cMissionThemeInformation(eMissionTheme.MIDGAR, "", list, true);
		}
		return ret;
	}
}
