/*
 * Plain data holder pairing a mission category with its day of week, its theme list and a release
 * flag, all set once in the constructor.
 */
using UnityEngine;
using Rebirth1.GM;

public class cMissionCategoryInformation
{
	public eMissionCategory m_Category;
	public eDayOfWeek	m_Day;
	public cMissionThemeInformation[] m_Theme;
	public bool m_Release;

	public cMissionCategoryInformation(
	    eMissionCategory _category,
		eDayOfWeek _day,
		cMissionThemeInformation[] _theme,
		bool _release)
	{
		m_Category  = _category;
		m_Day		= _day;
		m_Theme		= _theme;
		m_Release   = _release;
	}
}
