/*
 * Holds one mission theme's name, missions and release flag; the clear flag always starts false.
 */
using Rebirth1.GM;

public class cMissionThemeInformation
{
	public eMissionTheme m_Theme;
	public string m_Name;
	public cMissionInformation[] m_Mission;
	public bool m_Clear;
	public bool m_Release;

	public cMissionThemeInformation(eMissionTheme _theme, string _name, cMissionInformation[] _mission, bool _release)
	{
		this.m_Theme = _theme;
		this.m_Name = _name;
		this.m_Mission = _mission;
		this.m_Clear = false;
		this.m_Release = _release;
	}
}
